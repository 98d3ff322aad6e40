/*
 * Shows progress while a mobile signature runs. The caller shows and hides a QR code, a waiting
 * indicator and a status message, and reads CancelToken to learn when the user cancels. The Cancel
 * button cancels the token source and closes the window. On load, the window routes network
 * credential requests to a prompt helper built on itself. ShowQrCode checks the _closed flag
 * before doing anything.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lorbenia.Commons.Configuration;


namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
	public partial class frmMobileSignProgress : Window
	{
		/// <summary>
		/// Created once in the constructor and exposed through CancelToken; the Cancel button
		/// handler is the only place that cancels it.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;

		
		public frmMobileSignProgress ()
		{
			InitializeComponent ();
			ApplyLanguage ();

			_cancellationTokenSource = new CancellationTokenSource ();
		}



		private void Window_Loaded ( object sender, RoutedEventArgs e )
		{
			// Replaces the credential request handler in NetworkSettings with a file prompt owned
			// by this window.
			NetworkSettings.RequestCredentials = new FilePromptHelper ( this ).PromptForFile;
			Thread.Sleep ( 200 );
		}

		public CancellationToken CancelToken => _cancellationTokenSource.Token;


		public void ShowQrCode ( byte [] qrCode )
		{
			if ( _closed )
				throw new Exception ( "Window was closed" );

			// Null or empty data returns quietly and leaves the panels as they are.
			if ( qrCode == null || qrCode.Length == 0 )
				return;

			// The resource key ends with the lower-cased current language name, so each language
			// needs its own header resource.
			QrHeaderImage.Source = FindResource ( "Lorbenia.Beldebex.DSigner.Common.FormsWPF.MobileSignIcon.Header" + LanguageReader.CurrentLanguage.ToString ().ToLower () ) as ImageSource;


			BitmapImage image = new BitmapImage ();

			using ( MemoryStream ms = new MemoryStream ( qrCode ) )
			{
				ms.Position = 0;

				image.BeginInit ();
				image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
				// OnLoad decodes the whole image during EndInit, so the stream can be disposed
				// when the using block ends.
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.UriSource = null;
				image.StreamSource = ms;
				image.EndInit ();
			}

			// Freezing makes the bitmap immutable, which lets it be used across threads.
			image.Freeze ();


			QrPanel.Visibility = Visibility.Visible;
			QrImage.Source = image;
		}


		public void HideQrCode ()
		{
			QrPanel.Visibility = Visibility.Collapsed;
		}


		public void ShowWaiting ()
		{
			WaitingPanel.Visibility = Visibility.Visible;
		}


		public void HideWaiting ()
		{
			WaitingPanel.Visibility = Visibility.Collapsed;
		}


		public void ShowMessage ( string message, bool isError )
		{
			MessageText.Visibility = Visibility.Visible;
			MessageText.Text = message;

			// The message also becomes the title and the automation name and help text, so
			// assistive tools report the current status.
			Title = message;
			AutomationProperties.SetName ( this, message );
			AutomationProperties.SetHelpText ( this, message );

			if ( isError )
				MessageText.Foreground = Brushes.Red;
			else
				MessageText.Foreground = Brushes.Gray;
		}


		public void HideMessage ()
		{
			// Hidden rather than Collapsed keeps the message's space reserved, so the layout does
			// not shift.
			MessageText.Visibility = Visibility.Hidden;
		}


		private bool _closed = false;



		private void Button_Cancel_Click ( object sender, RoutedEventArgs e )
		{
			// Cancelling before Close lets code watching the token see the cancellation.
			_cancellationTokenSource.Cancel ();
			Close ();
		}


		private void ApplyLanguage ()
		{
			this.Language = System.Windows.Markup.XmlLanguage.GetLanguage ( LanguageReader.GetCurrentIetfLanguageTag () );

			StatusText.Text = LanguageReader.GetString ( "Mobilný podpis" );

			Title = LanguageReader.GetString ( "Mobilný podpis" );
			AutomationProperties.SetName ( this, LanguageReader.GetString ( "Mobilný podpis" ) );
			AutomationProperties.SetHelpText ( this, LanguageReader.GetString ( "Mobilný podpis" ) );

			this.HintText.Text = LanguageReader.GetString ( "Naskenujte kód aplikáciou Mobilný doklad alebo potvrďte odkaz v aplikácii." );
			this.CancelButton.Content = LanguageReader.GetString ( "Zrušiť" );
		}
	}
}
