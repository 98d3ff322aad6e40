/*
 * Shows the fields of one SignedEntry and saves its bytes to a file. The constructor copies the
 * entry's values into text fields and shows the check box only when aaxv() has a value. Saving
 * picks a file name and appends an extension when the name has none, inspecting the bytes with
 * AsicFactory for one MIME value and asking TextNormalizer for all others.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace ViewerControls
{
    internal sealed partial class ContainerEntryView : UserControl, ICaptioned
    {
        private readonly SignedEntry entry;
        private string fileName = string.Empty;

        internal ContainerEntryView(SignedEntry signedEntry, string name)
        {
            InitializeComponent();
            LocalizeTexts();
            entry = signedEntry;
            fileName = name;
            // A null aaxv() hides the check box instead of showing it unchecked.
            if (!signedEntry.aaxv().HasValue)
            {
                signedCheckBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                signedCheckBox.Visibility = Visibility.Visible;
                signedCheckBox.IsChecked = signedEntry.aaxv();
            }

            typeText.Text = signedEntry.uqd();
            descriptionText.Text = signedEntry.Description;
            nameText.Text = signedEntry.Name;
            titleText.Text = signedEntry.uqc();
            mimeText.Text = signedEntry.uqe();
            sizeText.Text = signedEntry.uqf();
        }

        public string GetFileName()
        {
            return fileName;
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            string errMessage = string.Empty;
            // Name is preferred; uqc() is the fallback when Name is blank.
            string text = (string.IsNullOrWhiteSpace(entry.Name) ? entry.uqc() : entry.Name);
            // An extension is added only when the chosen name has none, so "data.bin" is saved as
            // is.
            if (string.IsNullOrWhiteSpace(Path.GetExtension(text)))
            {
                // For this MIME value the suffix depends on the container type found in the bytes:
                // the two ASiC-E types get one suffix, the two ASiC-S types another, and an
                // unloaded or other container gets none.
                if (entry.uqe() == StringTable.frz(1964079735))
                {
                    AsicFactory asicFactory = new AsicFactory();
                    asicFactory.LoadFromBytes(entry.aaxw());
                    if (asicFactory.IsLoaded())
                    {
                        AsicType asicType = asicFactory.GetContainerType();
                        if (asicType == AsicType.ASiC_E_CMS || asicType == AsicType.ASiC_E_XAdES)
                        {
                            text += StringTable.frz(1964098544);
                        }
                        else if (asicType == AsicType.ASiC_S_CMS || asicType == AsicType.ASiC_S_XAdES)
                        {
                            text += StringTable.frz(1964098536);
                        }
                    }
                }
                else
                {
                    // Any other MIME value is mapped to an extension by TextNormalizer.
                    text += TextNormalizer.GetExtension(entry.uqe());
                }
            }

            // The bytes from aaxw() are written under the final name; a false result with an empty
            // message shows nothing.
            if (!Tools.SaveBytesAsFile(entry.aaxw(), text, out errMessage))
            {
                if (errMessage != string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964082047)), errMessage, MessageType.Error);
                }
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964081943)), MessageType.Info);
            }
        }

        private void LocalizeTexts()
        {
            titleLabel.Text = Localizer.upb(StringTable.frz(1964079646));
            descriptionLabel.Text = Localizer.upb(StringTable.frz(1964079809));
            nameLabel.Text = Localizer.upb(StringTable.frz(1964079754));
            typeLabel.Text = Localizer.upb(StringTable.frz(1964079796));
            flagLabel.Text = Localizer.upb(StringTable.frz(1964079996));
            mimeLabel.Text = Localizer.upb(StringTable.frz(1964079929));
            sizeLabel.Text = Localizer.upb(StringTable.frz(1964080102));
            saveButton.Content = Localizer.upb(StringTable.frz(1964080035));
        }
    }
}
