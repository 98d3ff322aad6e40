/*
 * Shows two integer counts as text beside two labels filled by Localize, and returns the
 * constructor's caption through Caption().
 */
namespace ViewerControls
{
    using System.Windows.Controls;

    internal sealed partial class CountDialog : UserControl, ICaptioned
    {
        private string caption = string.Empty;

        public CountDialog(int firstCount, int secondCount, string caption)
        {
            this.InitializeComponent();
            this.Localize();
            this.caption = caption;
            // int.ToString() with no format applies no digit grouping, so 12000 shows as "12000".
            this.FirstValue.Text = firstCount.ToString();
            this.SecondValue.Text = secondCount.ToString();
        }

        public string Caption()
        {
            return this.caption;
        }

        private void Localize()
        {
            this.FirstLabel.Text = Localizer.upb(StringTable.frz(1964080990));
            this.SecondLabel.Text = Localizer.upb(StringTable.frz(1964080911));
        }
    }
}
