/*
 * Displays a name, an address, a phone number and a date beside translated labels, and keeps the
 * caller's tag for GetViewTag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ViewerControls
{

    /// <summary>Interaction logic for issr.xaml</summary>   
    internal sealed partial class DetailsRowView : UserControl, ICaptioned
    {
        private string viewTag = string.Empty;

        /// <summary>
        /// Values are shown as given; only the date is transformed.
        /// </summary>
        public DetailsRowView(string name, string address, string phone, DateTime date, string tag)
        {
            InitializeComponent();
            ApplyTranslations();

            viewTag = tag;
            nameValue.Text = name;
            addressValue.Text = address;
            phoneValue.Text = phone;
            // The date is converted to local time first, then formatted with the same table
            // pattern that AuthorizationDetailsView uses for its times.
            dateValue.Text = date.ToLocalTime().ToString(StringTable.Get(1964082619));
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetViewTag()
        {
            return viewTag;
        }

        #region 多语言

        /// <summary>
        /// Fills every caption, including the email and footer labels.
        /// </summary>
        private void ApplyTranslations()
        {
            nameLabel.Text = Localizer.Translate(StringTable.Get(1964050387));
            addressLabel.Text = Localizer.Translate(StringTable.Get(1964050309));
            phoneLabel.Text = Localizer.Translate(StringTable.Get(1964062792));
            emailLabel.Text = Localizer.Translate(StringTable.Get(1964062835));

            footerLabel.Text = Localizer.Translate(StringTable.Get(1964082343));
        }

        #endregion
    }
}
