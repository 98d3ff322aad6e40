/*
 * Lets the user view and edit the PAdES signature settings held in ConfigReader.PadesSettings:
 * location, contact info, reason, and the visible signature's picture, picture position, text
 * source and text alignment. The constructor translates the labels, copies the stored values into
 * the controls and fills the three combo boxes, then sets mbInit so that later control events
 * enable the save button. The Loaded handler shows the stored picture and locks whatever the
 * configuration marks as fixed. Picture bytes stay in mImage until btAccept_Click writes every
 * control back into the settings, saves them and returns to the home view. Multi-line text is
 * stored with literal backslash-n separators through Escape and restored through Unescape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Lorbenia.Beldebex.DSigner.Common.Utils;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    [SuppressMessage("ReSharper", "RedundantBoolCompare")]
    internal sealed partial class frmPadesSetting : UserControl
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(frmPadesSetting).FullName);

        /// <summary>
        /// Stays false while the constructor fills the controls, so handlers run during that setup
        /// leave the save button as it is; after that, any user change enables saving.
        /// </summary>
        private bool mbInit;
        /// <summary>
        /// Raw bytes of the signature picture as read from the settings or from a chosen file; null
        /// means no picture. LoadImage renders it, and btAccept_Click writes it back unchanged.
        /// </summary>
        private byte[] mImage;
        
        internal frmPadesSetting()
        {
            this.InitializeComponent();
            // Labels are translated before any settings are read, so the texts are in place even
            // if the try block below fails partway.
            this.TraduceForm();

            try
            {
                this.locationTextBox.Text = ConfigReader.PadesSettings.Location;
                this.contactInfoTextBox.Text = ConfigReader.PadesSettings.ContactInfo;

                // A single ParametersFixed flag locks both boxes at once; the reason box is
                // handled separately because a signature policy takes precedence over it.
                this.locationTextBox.IsEnabled
                    = this.contactInfoTextBox.IsEnabled
                    = !ConfigReader.PadesSettings.ParametersFixed;

                // When a PAdES signature policy is configured, the reason is left blank and
                // locked; btAccept_Click mirrors this by not saving Reason while the policy
                // exists.
                if (ConfigReader.SigPolicyPades != null)
                {
                    this.reasonTextBox.Text = string.Empty;
                    this.reasonTextBox.IsEnabled = false;
                }
                else
                {
                    this.reasonTextBox.Text = ConfigReader.PadesSettings.Reason;
                    this.reasonTextBox.IsEnabled = !ConfigReader.PadesSettings.ParametersFixed;
                }

                // Cargamos la aparencia.
                this.mImage = ConfigReader.PadesSettings.VisualSignature.Picture;
                this.insertVisualSignatureCheckBox.IsChecked = ConfigReader.PadesSettings.InsertVisualSignature;
                // Called directly with null arguments to sync the panel's visibility with the
                // checkbox just set; mbInit is still false here, so the save button is not
                // touched.
                this.cbInsert_CheckedOrUnchecked(null, null);

                var textAlignments = new List<TextAlignmentItem>
                {
                    new TextAlignmentItem { Type = SignatureAppearance.TextAlignmentTypeInternal.Left, Name = LanguageReader.GetString("FrmPadesSetting_cbTextAlign_Left") },
                    new TextAlignmentItem { Type = SignatureAppearance.TextAlignmentTypeInternal.Center, Name = LanguageReader.GetString("FrmPadesSetting_cbTextAlign_Center") },
                    new TextAlignmentItem { Type = SignatureAppearance.TextAlignmentTypeInternal.Right, Name = LanguageReader.GetString("FrmPadesSetting_cbTextAlign_Right") },
                };

                // Each option is added in order, and the one whose Type equals the stored
                // alignment becomes selected; if none matches, nothing is selected.
                foreach (var tAlign in textAlignments)
                {
                    this.alignmentComboBox.Items.Add(tAlign);

                    if (tAlign.Type == ConfigReader.PadesSettings.VisualSignature.TextAlignment)
                    {
                        this.alignmentComboBox.SelectedItem = tAlign;
                    }
                }

                // Builds one item per known signature text, selecting the item whose Id equals the
                // stored SignatureTextId.
                foreach (var textType in SignatureTexts.SignatureTextList)
                {
                    var item = new SignatureTextItem
                    {
                        Name = textType.GetData().Name,
                        Id = textType.Id,
                        Value = textType.GetData().Value
                    };

                    this.signatureTextComboBox.Items.Add(item);

                    if (textType.Id == ConfigReader.PadesSettings.VisualSignature.SignatureTextId)
                    {
                        this.signatureTextComboBox.SelectedItem = item;
                    }
                }

                // A blank stored text overrides any match found above and selects the first item
                // in the list.
                if (string.IsNullOrWhiteSpace(ConfigReader.PadesSettings.VisualSignature.Text))
                {
                    this.signatureTextComboBox.SelectedItem = this.signatureTextComboBox.Items[0];
                }

                // If the stored Id matched nothing, falls back to the item with the decoded Id,
                // the same Id used by the editable-text branch of cbText_SelectionChanged;
                // FirstOrDefault leaves the selection null when no item has it.
                if (this.signatureTextComboBox.SelectedItem == null)
                {
                    this.signatureTextComboBox.SelectedItem = this.signatureTextComboBox.Items.Cast<SignatureTextItem>()
                        .Where(item => item.Id == StringDecoder.DecodeString(-467488454))
                        .FirstOrDefault();
                }

                var pictureAlignments = new List<PicturePositionItem>
                {
                    new PicturePositionItem { Type = SignatureAppearance.PicturePositionTypeInternal.Left, Name = LanguageReader.GetString("FrmPadesSetting_cbImage_Left") },
                    new PicturePositionItem { Type = SignatureAppearance.PicturePositionTypeInternal.Right, Name = LanguageReader.GetString("FrmPadesSetting_cbImage_Right") },
                };

                foreach (var pAlign in pictureAlignments)
                {
                    this.picturePositionComboBox.Items.Add(pAlign);

                    if (pAlign.Type == ConfigReader.PadesSettings.VisualSignature.PicturePosition)
                    {
                        this.picturePositionComboBox.SelectedItem = pAlign;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while filling the form is logged and shown to the user; the finally
                // block still sets mbInit, so the partly filled form stays usable.
                Logger.Error($"Error al mostrar el formulario de configuración PAdES", ex);
                Tools.ShowMessage(MainWindowSwitcher.Window, LanguageReader.GetString(StringDecoder.DecodeString(-467499320)),
                    StringDecoder.DecodeString(-467486295) + ex.ToString(), Tools.MessageType.Error);
            }
            finally
            {
                this.mbInit = true;
            }
        }

        /// <summary>
        /// Fills every label, run, button and checkbox caption from LanguageReader, and sets
        /// automation help texts on the control and on three of its children.
        /// </summary>
        private void TraduceForm()
        {
            this.titleBlock.Text = LanguageReader.GetString("FrmPadesSetting_tbInfo");
            AutomationProperties.SetHelpText(this, LanguageReader.GetString("FrmPadesSetting_tbInfo")); // AutomationProperty -> dirección de accesibilidad
            this.signatureLabel.Content = LanguageReader.GetString("FrmPadesSetting_lblParameters");

            this.locationLabel.Content = LanguageReader.GetString("FrmPadesSetting_lblContactInfo");
            this.locationRunOne.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467487831));
            this.locationRunTwo.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467487747));
            this.reasonRunOne.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467487794));
            this.reasonRunTwo.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467487968));
            this.contactRunOne.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467487885));
            this.contactRunTwo.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467487936));
            this.visualSignatureLabel.Content = LanguageReader.GetString("FrmPadesSetting_vcGroup");
            this.insertVisualSignatureCheckBox.Content = LanguageReader.GetString("FrmPadesSetting_cbInsert");

            this.pictureRunOne.Text = LanguageReader.GetString("FrmPadesSetting_btApplyLogo_FullText");
            this.pictureRunTwo.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467489669));
            this.browsePictureButton.Content = LanguageReader.GetString("FrmPadesSetting_btApplyLogo");
            AutomationProperties.SetHelpText(this.browsePictureButton, LanguageReader.GetString("FrmPadesSetting_btApplyLogo") + " " + LanguageReader.GetString("FrmPadesSetting_btApplyLogo_FullText")); // AutomationProperty -> dirección de accesibilidad
            this.removePictureButton.Content = LanguageReader.GetString("FrmPadesSetting_btDeleteLogo");
            AutomationProperties.SetHelpText(this.removePictureButton, LanguageReader.GetString("FrmPadesSetting_btDeleteLogo") + " " + LanguageReader.GetString("FrmPadesSetting_btApplyLogo_FullText")); // AutomationProperty -> dirección de accesibilidad
            this.picturePositionLabel.Content = LanguageReader.GetString("FrmPadesSetting_vcImagePosition");
            this.signatureTextRunOne.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467489476));
            this.signatureTextRunTwo.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467489526));
            this.alignmentLabel.Content = LanguageReader.GetString("FrmPadesSetting_lblTextAlign");
            this.shortcutCheckBoxOne.Content = LanguageReader.GetString("FrmPadesSetting_cbSignerName");
            this.shortcutCheckBoxTwo.Content = LanguageReader.GetString("FrmPadesSetting_cbIssuerName");
            this.shortcutCheckBoxThree.Content = LanguageReader.GetString("FrmPadesSetting_cbSerialNumber");
            this.shortcutCheckBoxFour.Content = LanguageReader.GetString("FrmPadesSetting_cbDateTime");
            this.shortcutCheckBoxFive.Content = LanguageReader.GetString("FrmPadesSetting_cbUserId");
            this.customTextBlock.Text = LanguageReader.GetString("FrmPadesSetting_vcOrderAndCaracters");
            this.helpBlock.Text = LanguageReader.GetString("FrmPadesSetting_hlExample");
            AutomationProperties.SetHelpText(this.alignmentComboBox, LanguageReader.GetString("FrmPadesSetting_lblTextAlign")); // AutomationProperty -> dirección de accesibilidad
            this.saveButton.Content = LanguageReader.GetString("FrmPadesSetting_btAccept");
        }

        /// <summary>
        /// Runs after construction: it first renders the stored picture, which re-enables the
        /// remove button and position combo, and only then applies the fixed-appearance locks;
        /// swapping these two steps would let LoadImage undo the locks.
        /// </summary>
        private void frmPadesSetting_Loaded(object sender, RoutedEventArgs e)
        {
            this.LoadImage();

            // A fixed appearance locks every appearance control, including the insert checkbox;
            // otherwise only the checkbox may be locked on its own.
            if (ConfigReader.PadesSettings.VisualSignature.AppearenceFixed)
            {
                // Todo es fijo, no permitimos modificar nada.
                this.browsePictureButton.IsEnabled = false;
                this.removePictureButton.IsEnabled = false;
                this.picturePositionComboBox.IsEnabled = false;
                this.signatureTextComboBox.IsEnabled = false;
                this.customTextBox.IsEnabled = false;
                this.alignmentComboBox.IsEnabled = false;
                this.insertVisualSignatureCheckBox.IsEnabled = false;
            }
            else if (ConfigReader.PadesSettings.InsertVisualSignatureFixed)
            {
                // Sólo es fijo el cuadro de insercción.
                this.insertVisualSignatureCheckBox.IsEnabled = false;
            }

            this.mbInit = true;
        }

        /// <summary>
        /// Shows the appearance panel unless the checkbox is explicitly unchecked; an indeterminate
        /// (null) state also counts as shown.
        /// </summary>
        private void cbInsert_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            if (this.insertVisualSignatureCheckBox.IsChecked == false)
            {
                this.visualSignaturePanel.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.visualSignaturePanel.Visibility = System.Windows.Visibility.Visible;
            }

            if (this.mbInit)
                this.saveButton.IsEnabled = true;
        }

        /// <summary>
        /// Moves the picture preview to the left or right edge to match the selected position; with
        /// no picture loaded or nothing selected it only updates the save button. Also called
        /// directly by btApplyLogo_Click and tbTextPreview_TextChanged.
        /// </summary>
        private void cbImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.mImage != null && this.picturePositionComboBox.SelectedItem != null)
            {
                switch (((PicturePositionItem)this.picturePositionComboBox.SelectedItem).Type)
                {
                    case SignatureAppearance.PicturePositionTypeInternal.Left:
                        this.picturePreview.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        break;
                    case SignatureAppearance.PicturePositionTypeInternal.Right:
                        this.picturePreview.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        break;
                }
            }

            if (this.mbInit)
                this.saveButton.IsEnabled = true;
        }

        private void cbTextAlign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Alignment is only applied when the text box has visible text; otherwise the previous
            // alignment stays.
            if (!string.IsNullOrWhiteSpace(this.customTextBox.Text) && this.alignmentComboBox.SelectedItem != null)
            {
                switch (((TextAlignmentItem)this.alignmentComboBox.SelectedItem).Type)
                {
                    case SignatureAppearance.TextAlignmentTypeInternal.Left:
                        this.customTextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                        break;
                    case SignatureAppearance.TextAlignmentTypeInternal.Center:
                        this.customTextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                        break;
                    case SignatureAppearance.TextAlignmentTypeInternal.Right:
                        this.customTextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                        break;
                }
            }

            if (this.mbInit)
                this.saveButton.IsEnabled = true;
        }

        /// <summary>
        /// Chooses one of four modes from the selected item's Id: no text, editable free text, text
        /// built from the shortcut checkboxes, or a preset read-only text taken from the item's
        /// Value.
        /// </summary>
        private void cbText_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.signatureTextComboBox.SelectedItem != null)
            {
                var item = this.signatureTextComboBox.SelectedItem as SignatureTextItem;
                var signatureTextId = item.Id;

                // In this mode the text box is emptied and disabled, and both the shortcut panel
                // and the custom text panel are hidden.
                if (signatureTextId == StringDecoder.DecodeString(-467488961))
                {
                    // Nos aseguramos de que el cuadro de texto no se habilite para poder escribir directamente
                    this.customTextBox.IsEnabled = false;
                    this.alignmentComboBox.IsEnabled = false;

                    // Escondemos el panel con los atajos, y el ejemplo, que no tiene
                    // sentido en este caso
                    this.shortcutsGrid.Visibility = System.Windows.Visibility.Collapsed;
                    this.customTextGrid.Visibility = System.Windows.Visibility.Collapsed;

                    this.customTextBox.Text = "";
                }
                // Escribir
                else if (signatureTextId == StringDecoder.DecodeString(-467488454))
                {
                    // Habilitamos el texto.
                    this.customTextBox.IsEnabled = true;
                    this.customTextBox.IsReadOnly = false;
                    this.customTextBox.IsReadOnlyCaretVisible = true;
                    this.alignmentComboBox.IsEnabled = true;

                    // Escondemos los atajos.
                    this.shortcutsGrid.Visibility = System.Windows.Visibility.Collapsed;
                    this.customTextGrid.Visibility = System.Windows.Visibility.Visible;

                    if (ConfigReader.PadesSettings.VisualSignature.SignatureTextId == StringDecoder.DecodeString(-467488454))
                    {
                        this.customTextBox.Text = Unescape(ConfigReader.PadesSettings.VisualSignature.Text);
                    }

                    // Focus is only moved once the form is initialised, so selecting this item
                    // during construction does not grab focus.
                    if (this.mbInit)
                    {
                        this.customTextBox.Focus();
                    }
                }
                // Personalizado
                else if (signatureTextId == StringDecoder.DecodeString(-467488973))
                {
                    this.customTextBox.IsEnabled = true;
                    this.customTextBox.IsReadOnly = true;
                    this.customTextBox.IsReadOnlyCaretVisible = false;
                    this.alignmentComboBox.IsEnabled = true;

                    this.shortcutsGrid.Visibility = System.Windows.Visibility.Visible;
                    this.customTextGrid.Visibility = System.Windows.Visibility.Collapsed;

                    this.LoadShortcutsAndCharacters();
                }
                // Cualquier otro
                else
                {
                    this.customTextBox.IsEnabled = true;
                    this.customTextBox.IsReadOnly = true;
                    this.customTextBox.IsReadOnlyCaretVisible = false;
                    this.alignmentComboBox.IsEnabled = true;

                    this.shortcutsGrid.Visibility = System.Windows.Visibility.Collapsed;
                    this.customTextGrid.Visibility = System.Windows.Visibility.Collapsed;

                    this.customTextBox.Text = Unescape(item.Value);
                }

                if (this.mbInit)
                    this.saveButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Turns each literal two-character sequence backslash-n back into Environment.NewLine;
        /// null, empty or whitespace-only input is returned unchanged. For example the stored text
        /// A\nB becomes two lines, A and B.
        /// </summary>
        private static string Unescape(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            return value.Replace(@"\n", Environment.NewLine);
        }

        /// <summary>
        /// Inverse of Unescape: first trims trailing CR and LF characters, then replaces each
        /// Environment.NewLine with a literal backslash-n. On Windows, "A\r\nB\r\n" becomes
        /// "A\r\nB" and then the single-line "A\nB".
        /// </summary>
        private static string Escape(string value)
        {
            value = value.TrimEnd(new char[] { '\r', '\n' });
            value = value.Replace(Environment.NewLine, @"\n");
            return value;
        }

        /// <summary>
        /// Saves only the groups the configuration allows: parameters unless ParametersFixed,
        /// appearance unless AppearenceFixed. Each saved group sets Changed before
        /// SavePadesSettings runs.
        /// </summary>
        private void btAccept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Si no obligan a no cambiar los parámetros...
                if (!ConfigReader.PadesSettings.ParametersFixed)
                {
                    if (ConfigReader.SigPolicyPades == null)
                    {
                        ConfigReader.PadesSettings.Reason = this.reasonTextBox.Text;
                    }
                    ConfigReader.PadesSettings.Location = this.locationTextBox.Text;
                    ConfigReader.PadesSettings.ContactInfo = this.contactInfoTextBox.Text;
                    ConfigReader.PadesSettings.Changed = true;
                }
                
                // Si no obligan a no cambiar la aparencia...
                if (!ConfigReader.PadesSettings.VisualSignature.AppearenceFixed)
                {
                    // The displayed text is stored escaped together with the chosen Id, so a later
                    // LoadShortcutsAndCharacters or Unescape can rebuild it line by line.
                    ConfigReader.PadesSettings.InsertVisualSignature = this.insertVisualSignatureCheckBox.IsChecked;
                    ConfigReader.PadesSettings.VisualSignature.Picture = this.mImage;

                    if (this.picturePositionComboBox.SelectedItem != null)
                    {
                        ConfigReader.PadesSettings.VisualSignature.PicturePosition = ((PicturePositionItem)this.picturePositionComboBox.SelectedItem).Type;
                    }

                    if (this.signatureTextComboBox.SelectedItem != null)
                    {
                        var item = this.signatureTextComboBox.SelectedItem as SignatureTextItem;
                        if (item != null)
                        {
                            ConfigReader.PadesSettings.VisualSignature.SignatureTextId = item.Id;
                            ConfigReader.PadesSettings.VisualSignature.Text = Escape(this.customTextBox.Text);
                        }
                    }

                    if (this.alignmentComboBox.SelectedItem != null)
                    {
                        ConfigReader.PadesSettings.VisualSignature.TextAlignment = ((TextAlignmentItem)this.alignmentComboBox.SelectedItem).Type;
                    }

                    ConfigReader.PadesSettings.Changed = true;
                }

                // A failed save is turned into an exception so that it takes the same log-and-show
                // path as any other error below; the home view is only reloaded after a successful
                // save.
                if (!ConfigReader.SavePadesSettings(out Exception ex))
                {
                    throw new Exception($"Error al guardar la configuración PAdES: {ex}");
                }

                MainWindowSwitcher.ReloadHome();
                MainWindowSwitcher.Home(false);
            }
            catch (Exception error)
            {
                Logger.Error($"Error guardando la configuración de PAdES", error);
                Tools.ShowMessage(MainWindowSwitcher.Window, LanguageReader.GetString(StringDecoder.DecodeString(-467499320)),
                    error.ToString(), Tools.MessageType.Error);
            }
        }

        /// <summary>
        /// Renders mImage into the preview and enables or disables the remove button and position
        /// combo to match. A null or empty array clears the preview; bytes that cannot be decoded
        /// clear the preview and report the error.
        /// </summary>
        private void LoadImage()
        {
            if (this.mImage != null && this.mImage.Length > 0)
            {
                try
                {
                    var meumImagen = new BitmapImage();
                    // CacheOption.OnLoad makes EndInit read the whole stream, so the image stays
                    // valid after the using block disposes the MemoryStream.
                    using (var bmpStream = new MemoryStream(this.mImage))
                    {
                        bmpStream.Position = 0;
                        meumImagen.BeginInit();
                        meumImagen.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        meumImagen.CacheOption = BitmapCacheOption.OnLoad;
                        meumImagen.UriSource = null;
                        meumImagen.StreamSource = bmpStream;
                        meumImagen.EndInit();
                    }
                    // Freezing makes the bitmap read-only, which lets WPF share it without
                    // tracking changes.
                    meumImagen.Freeze();

                    this.picturePreview.Source = meumImagen;

                    this.removePictureButton.IsEnabled = true;
                    this.picturePositionComboBox.IsEnabled = true;
                }
                catch (Exception ex)
                {
                    this.picturePreview.Source = null;
                    this.removePictureButton.IsEnabled = false;
                    Logger.Error(StringDecoder.DecodeString(-467488907), ex);
                    Tools.ShowMessage(MainWindowSwitcher.Window,
                        LanguageReader.GetString(StringDecoder.DecodeString(-467499320)),
                        ex.ToString(),
                        Tools.MessageType.Error);
                }
            }
            else
            {
                this.picturePreview.Source = null;
                this.removePictureButton.IsEnabled = false;
                this.picturePositionComboBox.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reads the whole chosen file into mImage, renders it, then reapplies the selected
        /// position to the new preview. Cancelling the dialog changes nothing.
        /// </summary>
        private void btApplyLogo_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog
            {
                Multiselect = false,
                Filter = LanguageReader.GetString("FrmPadesSetting_dlg_Filter")
            };

            if (dlg.ShowDialog() == true)
            {
                this.mImage = File.ReadAllBytes(dlg.FileName);

                this.LoadImage();
                this.cbImage_SelectionChanged(null, null);

                // Set without checking mbInit, because this only runs from a user action after
                // construction.
                this.saveButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Clearing mImage makes LoadImage take its empty branch, which blanks the preview and
        /// disables the remove button and position combo.
        /// </summary>
        private void btDeleteLogo_Click(object sender, RoutedEventArgs e)
        {
            this.mImage = null;

            this.LoadImage();

            this.saveButton.IsEnabled = true;
        }

        private void tbText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.mbInit)
                this.saveButton.IsEnabled = true;
        }

        /// <summary>
        /// With no text but a picture, the picture is centred in the preview; otherwise it goes
        /// back to the position chosen in the combo.
        /// </summary>
        private void tbTextPreview_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.customTextBox.Text) && this.mImage != null)
            {
                this.picturePreview.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            }
            else
            {
                this.cbImage_SelectionChanged(null, null);
            }

            if (this.mbInit)
                this.saveButton.IsEnabled = true;
        }

        /// <summary>
        /// Presets the five shortcut checkboxes from the stored text when shortcut mode is
        /// selected. Stored lines must match checkbox captions in checkbox order: j never moves
        /// back, so each line searches only the boxes after the previous match.
        /// </summary>
        private void LoadShortcutsAndCharacters()
        {
            if (this.signatureTextComboBox.SelectedItem == null)
                return;

            if ((this.signatureTextComboBox.SelectedItem as SignatureTextItem)?.Id == StringDecoder.DecodeString(-467488973))
            {
                var shortCuts = new List<CheckBox>
                {
                    this.shortcutCheckBoxOne,
                    this.shortcutCheckBoxTwo,
                    this.shortcutCheckBoxThree,
                    this.shortcutCheckBoxFour,
                    this.shortcutCheckBoxFive
                };

                // All boxes start unchecked, so only lines matched below end up checked.
                shortCuts.ForEach(cb => cb.IsChecked = false);

                int j = 0, counter = 0;
                // Splits on the literal backslash-n that Escape writes, not on real line breaks.
                var lines = ConfigReader.PadesSettings.VisualSignature.Text.Split(new[] { @"\n" },
                    StringSplitOptions.None);

                foreach (var line in lines)
                {
                    while (j < shortCuts.Count)
                    {
                        // Busco la descripción del atajo en curso y la paso a texto
                        var shortcutType = SignatureTexts.ShortcutList.Where(type => type.Id == shortCuts[j].Name)
                            .FirstOrDefault();
                        // Builds the same caption cShortcut_CheckedOrUnchecked writes, Description
                        // (Key), so a stored line can be compared with it directly.
                        var shortcut = shortcutType.Description[LanguageReader.CurrentLanguage] + " (" + shortcutType.Key + ")";

                        // Si existe la entrada entre la línea que tocaba en el código, entonces marco el check y avanzo a la siguente entrada
                        if (line == shortcut)
                        {
                            shortCuts[j].IsChecked = true;
                            counter++;
                            j++;
                            break;
                        }

                        j++;
                    }
                }

                // Si al final del bucle no han coincidido todas las lineas con los checbox, entonces no es la entrada por defecto y borro
                if (counter < lines.Length)
                {
                    shortCuts.ForEach(cb => cb.IsChecked = false);
                    this.customTextBox.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Rebuilds the text box from scratch, one line per checked box, in the fixed order given
        /// by GetShortcuts. Each checkbox's Name is looked up as a shortcut Id, and its description
        /// is taken in the current language.
        /// </summary>
        private void cShortcut_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            var shortCuts = this.GetShortcuts();

            this.customTextBox.Text = string.Empty;

            foreach (var cShortcut in shortCuts)
            {
                if (cShortcut.IsChecked.GetValueOrDefault())
                {
                    var shortcutType = SignatureTexts.ShortcutList.Where(type => type.Id == cShortcut.Name)
						.FirstOrDefault();
                    this.customTextBox.Text += shortcutType.Description[LanguageReader.CurrentLanguage] + " (" + shortcutType.Key + ")" + System.Environment.NewLine;
                }
            }

            // TrimEnd removes the newline added after the last line, and any other trailing
            // whitespace with it.
            this.customTextBox.Text = this.customTextBox.Text.TrimEnd();
        }

        /// <summary>
        /// The order of this list decides the order of the lines cShortcut_CheckedOrUnchecked
        /// writes and must match the order LoadShortcutsAndCharacters expects.
        /// </summary>
        private List<CheckBox> GetShortcuts()
        {
            return new List<CheckBox>
            {
                this.shortcutCheckBoxOne,
                this.shortcutCheckBoxTwo,
                this.shortcutCheckBoxThree,
                this.shortcutCheckBoxFour,
                this.shortcutCheckBoxFive
            };
        }

        #region Tipos auxiliares para TextAlignment e ImagePosition

        /// <summary>
        /// Combo box item pairing a picture position with its translated caption; ToString returns
        /// the caption so the combo box shows it.
        /// </summary>
        internal sealed class PicturePositionItem
        {
            public SignatureAppearance.PicturePositionTypeInternal Type { get; set; }
            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Combo box item pairing a text alignment with its translated caption, shown through
        /// ToString.
        /// </summary>
        internal sealed class TextAlignmentItem
        {
            public SignatureAppearance.TextAlignmentTypeInternal Type { get; set; }
            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Combo box item for a signature text source: Id selects the mode in
        /// cbText_SelectionChanged, and Value is the escaped preset text shown in the preset
        /// branch.
        /// </summary>
        internal sealed class SignatureTextItem
        {
            public string Name { get; set; }
            public string Id { get; set; }
            public string Value { get; set; }
            public override string ToString()
            {
                return Name;
            }
        }

        #endregion Tipos auxiliares para TextAlignment e ImagePosition
    }
}
