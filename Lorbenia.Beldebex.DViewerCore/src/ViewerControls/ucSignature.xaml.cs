/*
 * A user control showing one certificate: subject, issuer, a value in hex and decimal, the
 * validity dates, and a text built from the certificate policies extension. For that text, the
 * policy identifiers are collected first, and only those matching a pattern are kept. Each kept
 * identifier becomes one line: its last dotted component, then the names found in its qualifiers.
 * A blank result collapses the extensions header; otherwise a styled TextBlock is added to the
 * details grid. The show and save handlers both work from the certificate's encoded bytes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Tools=Lorbenia.Beldebex.DViewerCore.Tools;
using MessageType=Lorbenia.Beldebex.DViewerCore.Utils.MessageType;
namespace ViewerControls
{
    internal sealed partial class CertificateView : UserControl, ICaptioned
    {
        private CertificateInfo certificate;
        private string HandleX=string.Empty;
        /// <summary>
        /// With a null certificate, every value field stays empty, no extension parsing runs, and
        /// both buttons are disabled.
        /// </summary>
        internal CertificateView(CertificateInfo certificate, string Handle)
        {
            InitializeComponent();
            translateStaticText();
            HandleX=Handle;
            this.certificate=certificate;
            if(this.certificate!=null)
            {
                ValueSerial.Text=this.certificate.SubjectDN.ToString();
                // The same number is shown twice: in base 16 here and in base 10 on the next line.
                ValueKeyHex.Text=this.certificate.__n81a671fd483ed92e4eddbd50().ToRadixString(16);
                ValueKeyBits.Text=this.certificate.__n81a671fd483ed92e4eddbd50().ToRadixString(10);
                ValueVersion.Text=this.certificate.IssuerDN.ToString();
                ValueNotBefore.Text=this.certificate.__nd610ea53d244646d3db37b79().ToLocalTime().ToString(StringTable.frz(1964082619));
                ValueNotAfter.Text=this.certificate.__n20a4176a824dd6c6ec2dfc4f().ToLocalTime().ToString(StringTable.frz(1964082619));
                showExtensions();
                // Returning here skips the button disabling below, so with a certificate both
                // buttons keep their XAML state.
                return;
            }
            ActivateLicenseButton.IsEnabled=false;
            ShowCertificateButton.IsEnabled=false;
        }
        /// <summary>
        /// Like the save handler, this reads certificate without a check, so it assumes the view
        /// was built with a certificate.
        /// </summary>
        internal void OnShowCertificateClick(object sender, RoutedEventArgs e)
        {
            Tools.ShowCertificateDetail(certificate.__n347e5b6e7428b80fe70524a5());
        }
        private void OnSaveCertificateClick(object sender, RoutedEventArgs e)
        {
            var failureMessage=string.Empty;
            // Three outcomes: success shows an info message, failure with a message shows an error
            // dialog, and failure with an empty message shows nothing.
            if(!Tools.SaveBytesWithDialog(certificate.__n347e5b6e7428b80fe70524a5(), out failureMessage))
            {
                if(failureMessage!=string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964071663)), failureMessage, MessageType.Error);
                }
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964071576)), MessageType.Info);
            }
        }
        public string GetViewKey()
        {
            return HandleX;
        }
        private string buildExtensionsText(CertificateInfo certificate)
        {
            string extensionsText=string.Empty;
            foreach(string oid in getExtensionOids(certificate))
            {
                // A new Regex is built for every identifier; identifiers that do not match produce
                // no line at all.
                Regex oidPattern=new Regex(StringTable.frz(1964071604));
                if(oidPattern.IsMatch(oid))
                {
                    extensionsText=extensionsText+oid.Substring(oid.LastIndexOf('.')+1)+StringTable.frz(1964121455);
                    List<string> names=getExtensionNames(certificate, oid);
                    // Names are joined with the separator between entries and none after the last;
                    // with no names the line holds only the identifier part and its separator.
                    for(int i=0;i<names.Count;i++)
                    {
                        extensionsText+=names[i];
                        if(i<names.Count-1)
                        {
                            extensionsText+=StringTable.frz(1963986620);
                        }
                    }
                    extensionsText+=Environment.NewLine;
                }
            }
            return extensionsText;
        }
        /// <summary>
        /// Returns policy identifiers in sequence order, or an empty list when the extension is
        /// absent. Repeated identifiers stay repeated, so buildExtensionsText writes one line for
        /// each.
        /// </summary>
        private static List<string> getExtensionOids(CertificateInfo certificate)
        {
            List<string> oids=new List<string>();
            Asn1Extension extension=certificate.GetExtension(CertificateExtensionIds.CertificatePolicies);
            if(extension!=null)
            {
                Asn1Sequence sequence=Asn1Sequence.GetInstance(Asn1Bytes.FromExtensionValue(extension));
                for(int i=0;i!=sequence.GetCount();i++)
                {
                    Asn1Element element=Asn1Element.GetInstance(sequence[i]);
                    oids.Add(element.GetPolicyIdentifier().GetDottedId());
                }
            }
            return oids;
        }
        /// <summary>
        /// The extension is parsed again for each identifier, and names are gathered from every
        /// policy entry whose identifier equals oid.
        /// </summary>
        private static List<string> getExtensionNames(CertificateInfo certificate, string oid)
        {
            // Any exception discards the names gathered so far and returns an empty list, so one
            // malformed qualifier blanks the whole line's names.
            try
            {
                List<string> names=new List<string>();
                Asn1Extension extension=certificate.GetExtension(CertificateExtensionIds.CertificatePolicies);
                if(extension!=null)
                {
                    Asn1Sequence sequence=Asn1Sequence.GetInstance(Asn1Bytes.FromExtensionValue(extension));
                    for(int i=0;i!=sequence.GetCount();i++)
                    {
                        Asn1Element element=Asn1Element.GetInstance(sequence[i]);
                        if(element.GetPolicyIdentifier().GetDottedId()==oid)
                        {
                            foreach(Asn1Node node in element.ytk())
                            {
                                Asn1Sequence pair=Asn1Sequence.GetInstance(node);
                                // Only qualifiers that are two-element sequences whose first
                                // element matches KnownOids.iwc are read; all others are skipped.
                                if(pair.GetCount()==2&&Asn1ObjectIdentifier.qjl(pair[0]).etu(KnownOids.iwc))
                                {
                                    Asn1Sequence values=Asn1Sequence.GetInstance(pair[1]);
                                    // The type is chosen from the last value, and the name is
                                    // read from that same value. An empty values sequence
                                    // gives index -1 here, which is caught by the catch below.
                                    object last=values[values.GetCount()-1];
                                    // Only the four subtypes below add a name; any other value,
                                    // GeneralName or not, adds nothing.
                                    if(last is GeneralName)
                                    {
                                        if(last is DnsNameValue)
                                        {
                                            names.Add(DnsNameValue.tgt(values[values.GetCount()-1]).__n350b1e534db596a6483dffea());
                                        }
                                        else if(last is UriNameValue)
                                        {
                                            names.Add(UriNameValue.qhx(values[values.GetCount()-1]).__n350b1e534db596a6483dffea());
                                        }
                                        else if(last is IpAddressValue)
                                        {
                                            names.Add(IpAddressValue.thi(values[values.GetCount()-1]).__n350b1e534db596a6483dffea());
                                        }
                                        else if(last is EmailNameValue)
                                        {
                                            names.Add(EmailNameValue.npk(values[values.GetCount()-1]).__n350b1e534db596a6483dffea());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return names;
            }
            catch
            {
                return new List<string>();
            }
        }
        private void showExtensions()
        {
            string extensionsText=buildExtensionsText(certificate);
            // Both an empty and a whitespace-only result count as blank, and in that case the
            // extensions header is hidden.
            if(!string.IsNullOrWhiteSpace(extensionsText))
            {
                addExtensionsText(extensionsText);
                return;
            }
            ExtensionsText.Visibility=Visibility.Collapsed;
        }
        private void addExtensionsText(string extensionsText)
        {
            TextBlock textBlock=new TextBlock();
            textBlock.Name=StringTable.frz(1964071789);
            textBlock.Style=this.FindResource(StringTable.frz(1964071796)) as Style;
            textBlock.Text=extensionsText;
            // Column 1, row 6 must exist in detailsGrid's XAML layout for the text to appear
            // beside the extensions header.
            Grid.SetColumn(textBlock, 1);
            Grid.SetRow(textBlock, 6);
            detailsGrid.Children.Add(textBlock);
        }
        private void translateStaticText()
        {
            ShowCertificateButton.Content=Localizer.upb(StringTable.frz(1964071916));
            ShowCertificateButton.ToolTip=Localizer.upb(StringTable.frz(1964071832));
            ActivateLicenseButton.Content=Localizer.upb(StringTable.frz(1964072014));
            ActivateLicenseButton.ToolTip=Localizer.upb(StringTable.frz(1964072056));
            LabelSubject.Text=Localizer.upb(StringTable.frz(1964071982));
            LabelIssuer.Text=Localizer.upb(StringTable.frz(1964072159));
            LabelAlgorithm.Text=Localizer.upb(StringTable.frz(1964072078));
            LabelNotAfter.Text=Localizer.upb(StringTable.frz(1964072120));
            LabelNotBefore.Text=Localizer.upb(StringTable.frz(1964072297));
            LabelKeyFormat.Text=Localizer.upb(StringTable.frz(1964072216));
            ExtensionsText.Text=Localizer.upb(StringTable.frz(1964072399));
        }
    }
}
