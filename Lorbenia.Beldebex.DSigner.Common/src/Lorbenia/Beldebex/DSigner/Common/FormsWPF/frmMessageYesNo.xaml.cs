/*
 * Shows a modal yes/no message dialog built from a message type, message and question texts,
 * button labels and optional detail text, with a collapsible details section. The constructor
 * applies localized defaults first. It then sets the title from the message type, lets a non-blank
 * caption replace it, hides empty rows and sets the button labels from the arguments. Last, it
 * calls ChangeExpand with the flag preset, so the details start collapsed. The constructor and the
 * toggle click share _stateExpanded, and each ChangeExpand call inverts it.
 */
using System.Windows;
using System.Windows.Media;


namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
	public partial class frmMessageYesNo : Window
	{
		/// <summary>
		/// True while the details panel is shown; ChangeExpand reads it to switch to the opposite
		/// state and then inverts it.
		/// </summary>
		private bool _stateExpanded;


		public frmMessageYesNo ( Tools.MessageType mt, string text, string question, string caption, string yesBtn, string noBtn, string detail )
		{
			InitializeComponent ();
			ApplyLanguage ();

			// Any other message type leaves the icon and title as they already are.
			switch ( mt )
			{
				case Tools.MessageType.Info: IconImage.Source = FindResource ( "Lorbenia.Beldebex.DSigner.Common.FormsWPF.MessageIcon.Information" ) as ImageSource; Title = LanguageReader.GetString ( "Informácia" ); break;
				case Tools.MessageType.Warning: IconImage.Source = FindResource ( "Lorbenia.Beldebex.DSigner.Common.FormsWPF.MessageIcon.Warning" ) as ImageSource; Title = LanguageReader.GetString ( "Upozornenie" ); break;
				case Tools.MessageType.Error: IconImage.Source = FindResource ( "Lorbenia.Beldebex.DSigner.Common.FormsWPF.MessageIcon.Critical" ) as ImageSource; Title = LanguageReader.GetString ( "Chyba" ); break;
			}

			if ( !string.IsNullOrWhiteSpace ( caption ) )
				Title = caption;

			if ( !string.IsNullOrWhiteSpace ( text ) )
			{
				MessageText.Text = text;
				MessageText.Visibility = Visibility.Visible;
			}
			else
			{
				MessageText.Visibility = Visibility.Collapsed;
				// Zeroing the minimum height lets the empty row shrink, so no blank gap remains.
				TextRow.MinHeight = 0;
			}

			if ( !string.IsNullOrWhiteSpace ( question ) )
			{
				QuestionText.Text = question;
				QuestionText.Visibility = Visibility.Visible;
			}
			else
			{
				QuestionText.Visibility = Visibility.Collapsed;
				QuestionRow.MinHeight = 0;
			}

			// The 8-unit spacer appears only when message text exists, so a question shown alone
			// has no gap above it.
			if ( string.IsNullOrWhiteSpace ( text ) )
				SpacerRow.Height = new GridLength ( 0f );
			else
				SpacerRow.Height = new GridLength ( 8f );

			// These assignments replace the localized labels set by ApplyLanguage, even when the
			// arguments are empty.
			YesButton.Content = yesBtn;
			NoButton.Content = noBtn;

			// Without detail text the whole grid is collapsed, so the toggle cannot be reached.
			if ( string.IsNullOrWhiteSpace ( detail ) )
			{
				DetailGrid.Visibility = Visibility.Collapsed;
			}
			else
			{
				DetailTextBox.Text = detail;
			}

			// Preset to true so that the following ChangeExpand collapses the panel and leaves the
			// flag false.
			_stateExpanded = true;

			ChangeExpand ();
		}




		private void hlExpand_Click ( object sender, RoutedEventArgs e )
		{
			ChangeExpand ();
		}


		private void ChangeExpand ()
		{
			if ( _stateExpanded )
			{
				// The arrow rotates about the point (6, 3.5): 0 degrees when collapsed and 180
				// when expanded.
				ArrowImage.RenderTransform = new RotateTransform ( 0, 6d, 3.5 );
				DetailsPanel.Visibility = Visibility.Collapsed;
				ToggleText.Text = LanguageReader.GetString ( "Zobraziť podrobnosti" );
			}
			else
			{
				ArrowImage.RenderTransform = new RotateTransform ( 180, 6d, 3.5 );
				DetailsPanel.Visibility = Visibility.Visible;
				ToggleText.Text = LanguageReader.GetString ( "Skryť podrobnosti" );
			}

			_stateExpanded = !_stateExpanded;
		}


		private void Button_OK_Click ( object sender, RoutedEventArgs e )
		{
			// Setting DialogResult closes a window opened with ShowDialog and makes that call
			// return true.
			DialogResult = true;
		}



		private void ApplyLanguage ()
		{
			// Sets the window's language from the current IETF tag, so culture-sensitive text and
			// formatting follow the chosen language.
			this.Language = System.Windows.Markup.XmlLanguage.GetLanguage ( LanguageReader.GetCurrentIetfLanguageTag () );

			YesButton.Content = LanguageReader.GetString ( "Áno" );
			NoButton.Content = LanguageReader.GetString ( "Nie" );

			ToggleText.Text = LanguageReader.GetString ( "Zobraziť podrobnosti" );
			ToggleText.ToolTip = LanguageReader.GetString ( "Kliknutím rozbalíte/zbalíte podrobnosti" );
		}
	}
}
