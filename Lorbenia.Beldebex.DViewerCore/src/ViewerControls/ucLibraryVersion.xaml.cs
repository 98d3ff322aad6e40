/*
 * A user control showing the details of one license record, with every static label translated
 * first through the localizer. The constructor fills the modules row from the dependency list,
 * then fills the other value fields from the record returned by the license's ljy(). The handle
 * passed in is stored and returned unchanged by GetViewKey.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
namespace ViewerControls
{
    internal sealed partial class LicenseInfoView : UserControl, ICaptioned
    {
        private string HandleX=string.Empty;
        internal LicenseInfoView(string name, LicenseRecord license, List<string> dependencies, string Handle)
        {
            InitializeComponent();
            translateStaticText();
            // Three cases: null hides both the modules label and value, an empty list shows a
            // localized placeholder, and any other list shows the entries.
            if(dependencies!=null)
            {
                if(dependencies.Count==0)
                {
                    ValueModules.Text=Localizer.upb(StringTable.frz(1964077528));
                }
                else
                {
                    StringBuilder dependenciesText=new StringBuilder();
                    foreach(var dependency in dependencies)
                    {
                        // Each entry is followed by a newline, so ["A","B"] gives "A", newline,
                        // "B", newline, with a trailing line break.
                        dependenciesText.Append(dependency+Environment.NewLine);
                    }
                    ValueModules.Text=dependenciesText.ToString();
                }
            }
            else
            {
                LabelModules.Visibility=Visibility.Collapsed;
                ValueModules.Visibility=Visibility.Collapsed;
            }
            HandleX=Handle;
            ValueName.Text=name;
            // The issue time is converted to local time before formatting, using the same format
            // key as the date fields in the other views.
            ValueIssued.Text=license.ljy().zrf().ToLocalTime().ToString(StringTable.frz(1964082619));
            ValueVersion.Text=license.ljy().zrh();
            ValueHost.Text=license.ljy().zri().abdi(10);
            ValueExpiry.Text=license.ljy().zrn();
            // The key bytes are shown as Base64 text instead of raw bytes.
            ValueKey.Text=Convert.ToBase64String(license.ljy().zrl());
        }
        public string GetViewKey()
        {
            return HandleX;
        }
        private void translateStaticText()
        {
            LabelTitle.Text=Localizer.upb(StringTable.frz(1964077440));
            LabelSerial.Text=Localizer.upb(StringTable.frz(1964077502));
            LabelVersion.Text=Localizer.upb(StringTable.frz(1964077675));
            LabelHost.Text=Localizer.upb(StringTable.frz(1964077572));
            LabelExpiry.Text=Localizer.upb(StringTable.frz(1964077770));
            LabelKey.Text=Localizer.upb(StringTable.frz(1964077820));
            LabelModules.Text=Localizer.upb(StringTable.frz(1964077735));
            LabelNotes.Text=Localizer.upb(StringTable.frz(1964082343));
        }
    }
}
