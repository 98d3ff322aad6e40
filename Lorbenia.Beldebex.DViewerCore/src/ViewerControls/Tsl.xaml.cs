/*
 * Shows a certificate's subject, a date and a count, taken from raw bytes that hold either a bare
 * certificate or one inside a CMS structure. The constructor parses the bytes through
 * LoadCertificate, fills the text fields and records the first common name of the subject for
 * GetSignerName; when nothing parses, the fields are left untouched and saving is disabled. Save
 * and open both work on the bytes passed in, not on the parsed object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace ViewerControls
{
    internal sealed partial class CertificateView2 : UserControl, ICaptioned
    {
        private string fileName = string.Empty;
        /// <summary>
        /// Kept as passed in, so save and open hand over exactly these bytes.
        /// </summary>
        private byte[] certificateData;
        private List<CertificateInfo> certificates;
        private string signerName = string.Empty;

        internal CertificateView2(byte[] data, List<CertificateInfo> certificateList, string name)
        {
            InitializeComponent();
            LocalizeTexts();
            fileName = name;
            certificateData = data;
            CertificateContainer certificate = LoadCertificate(data);
            // A null list becomes an empty one, so this field is never null.
            certificates = certificateList ?? new List<CertificateInfo>();
            if (certificate != null)
            {
                var subjectName = certificate.ruy().aawe().Name;
                // With a subject name, its text is shown and the first common-name value, if any,
                // becomes the signer name; otherwise the field shows Base64 of the bytes from
                // __nee769b705fb07c607086265e and the signer name stays empty.
                if (subjectName != null)
                {
                    subjectText.Text = subjectName.ToString();
                    var collection = DistinguishedNameParser.sft(subjectName).GetAttributeValues(DistinguishedNameParser.CommonName);
                    if (collection != null && collection.Count > 0)
                    {
                        signerName = collection[0];
                    }
                }
                else
                {
                    subjectText.Text = Convert.ToBase64String(certificate.ruy().aawe().__nee769b705fb07c607086265e());
                }

                // Converted to local time before formatting with a pattern from the string table.
                dateText.Text = certificate.ruy().aawf().ycv().ToLocalTime().ToString(StringTable.frz(1964082619));
                serialText.Text = certificate.ruy().aawg().GetCount().ToString();
            }
            else
            {
                // Opening stays enabled even when no certificate could be parsed.
                saveButton.IsEnabled = false;
            }
        }

        public string GetSignerName()
        {
            return signerName;
        }

        public string GetFileName()
        {
            return fileName;
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            // A false result with an empty message shows no dialog.
            if (!Tools.SaveBytesWithFilterDialog(certificateData, out var errMessage))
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

        internal void OnOpenClick(object sender, RoutedEventArgs e)
        {
            Tools.OpenVerifiedFile(Window.GetWindow(this), certificateData);
        }

        /// <summary>
        /// Tries the bytes first as a bare certificate sequence and then as a CMS structure; any
        /// exception in either attempt, including a failed cast to Asn1Sequence, just yields null.
        /// </summary>
        private static CertificateContainer LoadCertificate(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            CertificateContainer certificate;
            try
            {
                certificate = CertificateContainer.ruy((Asn1Sequence)Asn1Value.FromByteArray(data));
            }
            catch
            {
                certificate = null;
            }

            if (certificate == null)
            {
                try
                {
                    var cms = CmsContainer.tcs((Asn1Sequence)Asn1Value.FromByteArray(data));
                    // The embedded certificate is read only when cms.tcs().oze().xnh() is zero; a
                    // null cms makes the comparison false and the result null.
                    if (cms?.tcs().oze().xnh() == 0)
                    {
                        // The embedded bytes are parsed again as a certificate sequence, the same
                        // way as the first attempt.
                        certificate = CertificateContainer.ruy((Asn1Sequence)Asn1Value.FromByteArray(cms.aapg().aapk().GetBytes()));
                    }
                    else
                    {
                        certificate = null;
                    }
                }
                catch
                {
                    certificate = null;
                }
            }

            return certificate;
        }

        private void LocalizeTexts()
        {
            saveButton.Content = Localizer.upb(StringTable.frz(1964080261));
            saveButton.ToolTip = Localizer.upb(StringTable.frz(1964071832));
            subjectLabel.Text = Localizer.upb(StringTable.frz(1964080319));
            serialLabel.Text = Localizer.upb(StringTable.frz(1964080471));
            dateLabel.Text = Localizer.upb(StringTable.frz(1964080386));
            openButton.Content = Localizer.upb(StringTable.frz(1964080446));
        }
    }
}
