/*
 * Summarizes a signed package in a user control: signing time, S/MIME object count, signature,
 * timestamp and other-file counts, plus an optional export action. One constructor reads these
 * values from a ZipPackage; the other takes values already computed. Both localize the labels
 * first. SetExportData must be called before the export button is used, because the click handler
 * invokes the stored callback with the stored file name and bytes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ViewerControls;

internal sealed partial class SignatureInfoControl : System.Windows.Controls.UserControl, ICaptioned
{
	/// <summary>
	/// Null until SetExportData runs.
	/// </summary>
	private Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback dataCallback;

	private string exportFileName;

	private byte[] exportData;

	/// <summary>
	/// Returned by GetSourceName; each constructor overwrites it with the given name.
	/// </summary>
	private string sourceName = string.Empty;

	internal SignatureInfoControl(Lorbenia.Beldebex.DViewerCore.Utils.ZipPackage package, string name)
	{
		InitializeComponent();
		Localize();
		sourceName = name;
		System.Windows.Controls.TextBlock timeBlock = signingTimeText;
		int smimeCount = 0;
		string dateText;
		// With no date in the package, a translated placeholder is shown. Otherwise the latest
		// date is converted to local time and formatted with a format string from the string
		// table.
		if (!package.GetLatestDate().HasValue)
		{
			dateText = Localizer.Translate(StringTable.Get(1964096729));
		}
		else
		{
			DateTime value = package.GetLatestDate().Value;
			value = value.ToLocalTime();
			dateText = value.ToString(StringTable.Get(1964082619));
		}
		timeBlock.Text = dateText;
		// Without a manifest, the S/MIME count stays zero.
		if (package.GetManifest() != null)
		{
			smimeCount = new Lorbenia.Beldebex.AuthorizationInfo.Utils.Cades.SMimeObjects(package.GetManifest()).GetSMimeObjects().Count;
		}
		// Zero is shown as a string-table text instead of the digit. The other constructor prints
		// 0 in that case.
		smimeCountText.Text = ((smimeCount == 0) ? StringTable.Get(1964122286) : smimeCount.ToString());
		signaturesText.Text = package.Signatures.Count.ToString();
		timestampsText.Text = package.GetTimestampSignatures().Count.ToString();
		// certificatesText receives the count of other files in the package.
		certificatesText.Text = package.GetOtherFiles().Count.ToString();
	}

	/// <summary>
	/// Takes counts already computed by the caller and shows each one as a plain number.
	/// </summary>
	internal SignatureInfoControl(DateTime? signingTime, int smimeCount, int signatureCount, int timestampCount, int otherFileCount, string name)
	{
		InitializeComponent();
		Localize();
		sourceName = name;
		System.Windows.Controls.TextBlock timeBlock = signingTimeText;
		string dateText;
		if (!signingTime.HasValue)
		{
			dateText = Localizer.Translate(StringTable.Get(1964096729));
		}
		else
		{
			DateTime value = signingTime.Value;
			value = value.ToLocalTime();
			dateText = value.ToString(StringTable.Get(1964082619));
		}
		timeBlock.Text = dateText;
		smimeCountText.Text = smimeCount.ToString();
		signaturesText.Text = signatureCount.ToString();
		timestampsText.Text = timestampCount.ToString();
		certificatesText.Text = otherFileCount.ToString();
	}

	public string GetSourceName()
	{
		return sourceName;
	}

	/// <summary>
	/// Null data hides both the warning grid and the export panel. Non-null data leaves their
	/// visibility as the markup set it.
	/// </summary>
	internal void SetExportData(Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback callback, string fileName, byte[] data)
	{
		dataCallback = callback;
		exportFileName = fileName;
		exportData = data;
		if (exportData == null)
		{
			warningGrid.Visibility = System.Windows.Visibility.Collapsed;
			exportPanel.Visibility = System.Windows.Visibility.Collapsed;
		}
	}

	private void ExportButton_Click(object sender, System.Windows.RoutedEventArgs e)
	{
		// Hands the stored file name and bytes to the callback, which performs the actual export.
		dataCallback.Invoke(exportFileName, exportData);
	}

	private void Localize()
	{
		signingTimeLabel.Text = Localizer.Translate(StringTable.Get(1964096649));
		signatureCountLabel.Text = Localizer.Translate(StringTable.Get(1964096689));
		issuerLabel.Text = Localizer.Translate(StringTable.Get(1964096893));
		signaturesLabel.Text = Localizer.Translate(StringTable.Get(1964096807));
		timestampsLabel.Text = Localizer.Translate(StringTable.Get(1964096992));
		detailsLabel.Text = Localizer.Translate(StringTable.Get(1964096938));
		exportButton.Content = Localizer.Translate(StringTable.Get(1964097112));
	}
}
