/*
 * A user control showing the fields of one contact address, with the static labels translated
 * first. The constructor copies eight getter results into eight text fields, and GetViewKey
 * returns the handle given at construction.
 */
using System.Windows;
using System.Windows.Controls;
namespace ViewerControls
{
    internal sealed partial class ServerDetailsView : UserControl, ICaptioned
    {
        private ContactAddress contactAddress;
        private string HandleX=string.Empty;
        internal ServerDetailsView(ContactAddress contactAddress, string Handle)
        {
            InitializeComponent();
            translateStaticText();
            this.contactAddress=contactAddress;
            HandleX=Handle;
            // Pairing is by assignment, not by field name: ValueUser gets the country, ValueStatus
            // the postal code, ValuePort the region, and so on. contactAddress must be non-null,
            // since it is read here without a check.
            ValueUser.Text=contactAddress.GetCountry();
            ValueStatus.Text=contactAddress.GetPostalCode();
            ValuePort.Text=contactAddress.GetRegion();
            ValueAddress.Text=contactAddress.GetCity();
            ValueName.Text=contactAddress.GetStreet();
            ValueVersion.Text=contactAddress.GetPhone();
            ValueUptime.Text=contactAddress.GetEmail();
            ValueLocation.Text=contactAddress.GetFax();
        }
        public string GetViewKey()
        {
            return HandleX;
        }
        private void translateStaticText()
        {
            LabelName.Text=Localizer.upb(StringTable.frz(1964081144));
            LabelAddress.Text=Localizer.upb(StringTable.frz(1964081065));
            LabelPort.Text=Localizer.upb(StringTable.frz(1964077145));
            LabelStatus.Text=Localizer.upb(StringTable.frz(1964077068));
            LabelUser.Text=Localizer.upb(StringTable.frz(1964077105));
            LabelVersion.Text=Localizer.upb(StringTable.frz(1964077306));
            LabelUptime.Text=Localizer.upb(StringTable.frz(1964077229));
            LabelLocation.Text=Localizer.upb(StringTable.frz(1964077393));
        }
    }
}
