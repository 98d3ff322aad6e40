using System;
using System.Linq;
using System.Windows.Forms;
using Lorbenia.Sysfra.FrontEnd.Notification;
using Xunit;

namespace Lorbenia.Commerce.Tools.Tests
{
    public class NotificationToolsTests
    {
        /// <summary>Shows a modal, reads title, text and owner from a timer on the same thread and closes it.</summary>
        private static string Shown(Action show)
        {
            string shown = null;
            // A forms Timer ticks through the message loop that the modal dialog runs, so it fires
            // while show() is blocked.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                MessageForm open = Application.OpenForms.OfType<MessageForm>().FirstOrDefault();
                // Ticks can come before the form is visible; polling goes on until it is.
                if (open == null || !open.Visible) return;
                // Stopping first keeps a later tick from touching the closing form.
                timer.Stop();
                // A missing owner becomes an empty string, so the result ends in "|".
                shown = open.Text + "|" + open.Controls["lblMessage"].Text + "|" + open.Owner?.Text;
                ((Button)open.Controls["btnClose"]).PerformClick();
            };
            timer.Start();
            show();
            // If no form ever showed, the result stays null.
            timer.Dispose();
            return shown;
        }

        /// <summary>
        /// Zero reads "dnes"; 1, 3 and 14 each take a different form of the noun.
        /// </summary>
        [Theory]
        [InlineData(0, "dnes")]
        [InlineData(1, "o 1 deň")]
        [InlineData(3, "o 3 dni")]
        [InlineData(14, "o 14 dní")]
        public void ExpiringModalTellsWhenTheLicenseEnds(int days, string when)
        {
            Assert.Equal("Licencia|Platnosť vašej licencie skončí " + when + ".|",
                Shown(() => NotificationTools.ShowLicenseExpiringModal(days)));
        }

        [Fact]
        public void ExpiredModalTellsTheDateOverTheCallersForm()
        {
            using (var owner = new Form { Text = "frmSignFiles" })
            {
                owner.Show();
                // The date is shown as day.month.year without leading zeros.
                Assert.Equal("Licencia|Platnosť vašej licencie skončila 5.3.2024.|frmSignFiles",
                    Shown(() => NotificationTools.ShowLicenseExpiredModal(new DateTime(2024, 3, 5), owner)));
                // With no date, the sentence ends without one, and no owner leaves the last part
                // empty.
                Assert.Equal("Licencia|Platnosť vašej licencie skončila.|",
                    Shown(() => NotificationTools.ShowLicenseExpiredModal(null)));
            }
        }
    }
}
