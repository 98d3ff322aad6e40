using System.Windows;
using System.Windows.Media;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
	// The steps of a mobile signing as the signer windows report them: each shows its text in the
	// message line and hides the QR code once the phone has answered.
	public partial class frmMobileSignProgress
	{
		/// <summary>
		/// Shows the QR code image; false when the window was already closed.
		/// </summary>
		public bool TrySetQrCode ( ImageSource qrCode )
		{
			if ( _closed || qrCode == null )
				return false;

			QrHeaderImage.Source = TryFindResource ( "Lorbenia.Beldebex.DSigner.Common.FormsWPF.MobileSignIcon.Header" + LanguageReader.CurrentLanguage.ToString ().ToLower () ) as ImageSource;
			QrImage.Source = qrCode;
			QrPanel.Visibility = Visibility.Visible;
			return true;
		}

		public void SetCertificate () => ShowStep ( "mobileAppKeyGeneration", false );

		public void CheckingCertificateVaidity () => ShowStep ( "signingSignXML", false );

		public void ShowSigningValidation () => ShowStep ( "mobileSignValidation", false );

		public void ShowSigningValidationError () => ShowStep ( "mobileSignValidationError", true );

		public void ShowSigningValidationDone () => ShowStep ( "mobileSignValidationDone", false );

		public void ShowSigningCancelled () => ShowStep ( "mobileSignCancelled", true );

		public void ShowTimeOutMessage () => ShowStep ( "mobileSignTimeOut", true );

		public void ShowProblem () => ShowStep ( "mobileSignProblem", true );

		public void NoApp () => ShowStep ( "mobileSignNoApp", true );

		private void ShowStep ( string textKey, bool isError )
		{
			HideQrCode ();
			ShowMessage ( LanguageReader.GetString ( textKey ), isError );
		}
	}
}
