/*
 * Shows a document's authorization details: name, subject, signing time, policy fields, policy
 * text and product list. When a TimestampHandler is given, a button becomes visible. Clicking it
 * loads the document data through the stored AuthorizationInfo, decodes it if it is Base64,
 * extracts the bytes to timestamp and passes them to the handler along with the displayed subject.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace ViewerControls
{
	internal sealed partial class DocumentAuthorizationView : UserControl, IComponentConnector, ICaptioned
	{
		/// <summary>
		/// Receives the document, the subject text shown by this view and the extracted bytes.
		/// </summary>
		public delegate void TimestampHandler(DocumentObject document, string subject, byte[] data);

		private AuthorizationInfo authorizationInfo;

		private DocumentObject documentObject;

		private TimestampHandler timestampHandler;

		private string tag = string.Empty;

		public string GetTag()
		{
			return tag;
		}

		public DocumentAuthorizationView(string name, string subject, DateTime signedAt, SignaturePolicyInfo policy, string policyText, List<ProductInfo> products, AuthorizationInfo info, DocumentObject document, TimestampHandler handler, string viewTag)
		{
			InitializeComponent();
			LocalizeLabels();
			tag = viewTag;
			NameText.Text = name;
			SubjectText.Text = subject;
			// DateTime.MinValue marks an unknown time, which is shown as an empty field rather
			// than a formatted date.
			SignedAtText.Text = (signedAt != DateTime.MinValue) ? signedAt.ToLocalTime().ToString(StringTable.frz(1964082619)) : string.Empty;
			IdentifierText.Text = policy.Identifier;
			DigestMethodText.Text = policy.DigestMethod;
			DigestValueText.Text = policy.DigestValue;
			PolicyText.Text = policyText;
			// Each product appends one formatted block built from its name, its version and three
			// line breaks. Two products give two blocks in list order, and an empty list leaves
			// the field empty.
			string text = string.Empty;
			foreach (ProductInfo item in products)
			{
				text += string.Format(StringTable.frz(1964062944), item.GetProductName(), Environment.NewLine, item.GetProductVersion(), Environment.NewLine, Environment.NewLine);
			}
			ProductsText.Text = text;
			// Without a handler the button panel stays collapsed, so the click handler cannot run.
			if (handler != null)
			{
				timestampHandler = handler;
				ActionPanel.Visibility = Visibility.Visible;
			}
			else
			{
				ActionPanel.Visibility = Visibility.Collapsed;
			}
			authorizationInfo = info;
			documentObject = document;
		}

		private void LocalizeLabels()
		{
			NameLabel.Text = Localizer.upb(StringTable.frz(1964062873));
			SubjectLabel.Text = Localizer.upb(StringTable.frz(1964063042));
			IdentifierLabel.Text = Localizer.upb(StringTable.frz(1964062987));
			SignedAtLabel.Text = Localizer.upb(StringTable.frz(1964063180));
			DigestMethodLabel.Text = Localizer.upb(StringTable.frz(1964063111));
			DigestValueLabel.Text = Localizer.upb(StringTable.frz(1964063321));
			PolicyLabel.Text = Localizer.upb(StringTable.frz(1964063237));
			TitleLabel.Text = Localizer.upb(StringTable.frz(1964063437));
			TimestampButton.Content = Localizer.upb(StringTable.frz(1964096617));
			StatusLabel.Text = Localizer.upb(StringTable.frz(1964082343));
		}

		private void OnTimestampButtonClick(object sender, RoutedEventArgs e)
		{
			DocumentObjectData documentObjectData = authorizationInfo.GetDocumentObjectData(documentObject);
			// Base64 content is decoded and read as UTF-8; content in any other encoding is used
			// as the string it already is.
			string text = ((documentObjectData.GetEncoding() == DocumentObjectData.DataEncoding.Base64) ? Encoding.UTF8.GetString(Convert.FromBase64String(documentObjectData.GetDocument())) : documentObjectData.GetDocument());
			byte[] array = null;
			// A data envelope needs its version to locate the XML node whose bytes are extracted;
			// all other document types go through ExtractDocumentBytes.
			if (documentObject.GetDocType() == DocumentType.DataEnvelope)
			{
				DataEnvelope dataEnvelope = documentObject as DataEnvelope;
				array = TimestampService.ExtractXmlNodeBytes(text, dataEnvelope.GetVersion());
			}
			else
			{
				array = TimestampService.ExtractDocumentBytes(text);
			}
			// The subject is read back from the text field, which holds the constructor's subject
			// argument.
			timestampHandler(documentObject, SubjectText.Text, array);
		}
	}
}
