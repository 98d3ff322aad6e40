/*
 * Shows a name and a version in two value fields next to three labels filled by Localize, and
 * returns the constructor's caption through Caption().
 */
namespace ViewerControls
{
    using System.Windows.Controls;

    internal sealed partial class DetailsPanel : UserControl, ICaptioned
    {
        private string caption;

        /// <summary>
        /// Name goes to FirstValue and version to SecondValue exactly as given.
        /// </summary>
        public DetailsPanel(string name, string version, string caption)
        {
            this.caption = string.Empty;
            this.InitializeComponent();
            this.Localize();
            this.caption = caption;
            this.FirstValue.Text = name;
            this.SecondValue.Text = version;
        }

        public string Caption()
        {
            return this.caption;
        }

        private void Localize()
        {
            this.FirstLabel.Text = Localizer.upb(StringTable.frz(1964082208));
            this.SecondLabel.Text = Localizer.upb(StringTable.frz(1964082407));
            this.ThirdLabel.Text = Localizer.upb(StringTable.frz(1964082343));
        }
    }
}
