using System.Linq;
using System.Windows.Forms;
using Lorbenia.Sysfra.FrontEnd.Notification;
using Xunit;
using DesignTools = Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools;
using NotificationTools = Lorbenia.Sysfra.FrontEnd.Notification.Tools;

namespace Lorbenia.Sysfra.FrontEnd.Notification.Tests
{
    public class NotificationTests
    {
        [Theory]
        [InlineData(NotificationTools.MessageType.Info, null, "Informácia")]
        [InlineData(NotificationTools.MessageType.Exclamation, null, "Upozornenie")]
        [InlineData(NotificationTools.MessageType.Error, null, "Chyba")]
        [InlineData(NotificationTools.MessageType.Error, "Vlastný", "Vlastný")]
        public void GetMessageFormBuildsStyledDialogOfEachKind(NotificationTools.MessageType mt, string title, string text)
        {
            // With a source given, "Zdroj: " and the source are appended after a newline. A null
            // title falls back to the default title for the message type.
            using (var parent = new Form())
            using (MessageForm form = NotificationTools.GetMessageForm(parent, "Popis", "stack", "https://tsa.test", mt, title))
            {
                Assert.Equal(text, form.Text);
                Assert.Equal("Popis\nZdroj: https://tsa.test", form.MessageDescription);
                Assert.Same(parent, form.Owner);
                Assert.Equal(FormBorderStyle.FixedSingle, form.FormBorderStyle);
                Assert.NotNull(((PictureBox)form.Controls["pbMessage"]).Image);
            }
        }

        [Fact]
        public void DetailButtonTogglesDetailBox()
        {
            using (MessageForm form = NotificationTools.GetMessageForm(null, "Popis", "výnimka", NotificationTools.MessageType.Error))
            {
                form.Show();
                var detail = (Button)form.Controls["btnDetail"];
                Assert.True(detail.Visible);
                Assert.Equal("výnimka", form.Controls.Find("tbMessageDetail", true).Single().Text);
                // 108 is the collapsed height and 303 the expanded one: each click on detail adds
                // or removes 195 pixels.
                Assert.Equal(108, form.ClientSize.Height);
                detail.PerformClick();
                Assert.Equal(303, form.ClientSize.Height);
                detail.PerformClick();
                Assert.Equal(108, form.ClientSize.Height);
            }
        }

        [Fact]
        public void WithoutDetailOnlyCloseButtonShows()
        {
            using (MessageForm form = NotificationTools.GetMessageForm(null, null, NotificationTools.MessageType.Info))
            {
                // The position is read before Show because showing without detail moves the close
                // button 58 pixels left.
                int closeX = form.Controls["btnClose"].Left;
                form.Show();
                Assert.False(form.Controls["btnDetail"].Visible);
                Assert.Equal(closeX - 58, form.Controls["btnClose"].Left);
                // A null description becomes empty label text.
                Assert.Equal("", form.Controls["lblMessage"].Text);
                Assert.Equal(108, form.ClientSize.Height);
            }
        }

        [Fact]
        public void ShowMessageReturnsWhenDialogIsClosed()
        {
            string shown = null;
            // A Windows Forms timer ticks on this thread while ShowMessage runs its modal loop, so
            // it can answer the dialog before ShowMessage returns.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                MessageForm open = Application.OpenForms.OfType<MessageForm>().FirstOrDefault();
                if (open == null || !open.Visible) return;
                // The timer is stopped before clicking so the dialog is answered only once.
                timer.Stop();
                shown = open.Text + "|" + open.Controls["lblMessage"].Text;
                ((Button)open.Controls["btnClose"]).PerformClick();
            };
            timer.Start();
            NotificationTools.ShowMessage(null, "Nemáte platnú licenciu!", NotificationTools.MessageType.Exclamation, "Upozornenie!");
            timer.Dispose();
            Assert.Equal("Upozornenie!|Nemáte platnú licenciu!", shown);
        }

        [Fact]
        public void SetFormStylesControlsAtEveryDepth()
        {
            using (var form = new Form())
            {
                var imageButton = new Button { Image = new System.Drawing.Bitmap(1, 1) };
                var textButton = new Button();
                var panel = new Panel();
                var grid = new DataGridView();
                var combo = new ComboBox();
                var check = new CheckBox { Image = new System.Drawing.Bitmap(1, 1) };
                panel.Controls.AddRange(new Control[] { grid, combo, check, textButton });
                form.Controls.AddRange(new Control[] { imageButton, panel });

                // SetForm must reach controls nested in the panel. Buttons with an image go flat,
                // buttons without one stay standard, and the check box border takes its parent's
                // back colour.
                DesignTools.SetForm(form);

                Assert.Equal(FormBorderStyle.FixedSingle, form.FormBorderStyle);
                Assert.False(form.MaximizeBox);
                Assert.Equal(FlatStyle.Flat, imageButton.FlatStyle);
                Assert.Equal(FlatStyle.Standard, textButton.FlatStyle);
                Assert.Equal(FlatStyle.Flat, check.FlatStyle);
                Assert.Equal(panel.BackColor, check.FlatAppearance.BorderColor);
                Assert.Equal(DrawMode.OwnerDrawFixed, combo.DrawMode);
                Assert.False(grid.AllowUserToAddRows);
                Assert.False(grid.RowHeadersVisible);
            }
        }

        [Fact]
        public void SetReadOnlyModeSkipsExcludedContainers()
        {
            using (var form = new Form())
            {
                var box = new TextBox();
                var button = new Button();
                var kept = new Panel();
                var keptBox = new TextBox();
                kept.Controls.Add(keptBox);
                var inner = new Panel();
                var combo = new ComboBox();
                inner.Controls.Add(combo);
                form.Controls.AddRange(new Control[] { box, button, kept, inner });

                // Controls inside the excluded panel keep their state. The other panel is not
                // excluded, so its combo box is disabled too.
                DesignTools.SetReadOnlyMode(form, true, kept);

                Assert.True(box.ReadOnly);
                Assert.False(button.Enabled);
                Assert.False(combo.Enabled);
                Assert.False(keptBox.ReadOnly);

                // Switching back needs no exclusion list; every control is restored.
                DesignTools.SetReadOnlyMode(form, false);
                Assert.False(box.ReadOnly);
                Assert.True(combo.Enabled);
            }
        }
    }
}
