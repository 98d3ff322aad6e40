using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Controllers;
using Lorbenia.eDesk.Tools.Controls;
using Lorbenia.eDesk.Tools.Dol;
using Lorbenia.eDesk.Tools.Models;

namespace Lorbenia.eDesk.Tools.Views
{
    /// <summary>
    /// Záložka stiahnutých správ jednej schránky: hľadanie podľa kritérií, telo vybranej správy a
    /// jej zobrazenie v prehliadači.
    /// </summary>
    public class BrowseMessagesView : BaseView<IList<BrowseMessageMetadataItem>>
    {
        /// <summary>
        /// The base Controller and Model must be a BrowseMessagesController and a
        /// BrowseMessagesModel, otherwise these casts throw.
        /// </summary>
        private BrowseMessagesController _controller => (BrowseMessagesController)Controller;
        private BrowseMessagesModel _model => (BrowseMessagesModel)Model;

        /// <summary>
        /// SenderID of the shown mailbox. LoadMessages sets it, and every later Search reuses it.
        /// </summary>
        private string _currConfig;

        private readonly ComboBox cmbClass = new ComboBox { Name = "cmbClass", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly TextBox tbSubject = new TextBox { Name = "tbSubject", Width = 160 };
        private readonly TextBox tbMessageID = new TextBox { Name = "tbMessageID", Width = 160 };
        private readonly TextBox tbCorrelationID = new TextBox { Name = "tbCorrelationID", Width = 160 };
        private readonly DateTimePicker dtpDeliveredFrom = NewDatePicker("dtpDeliveredFrom");
        private readonly DateTimePicker dtpDeliveredTo = NewDatePicker("dtpDeliveredTo");
        private readonly DateTimePicker dtpDownloadedFrom = NewDatePicker("dtpDownloadedFrom");
        private readonly DateTimePicker dtpDownloadedTo = NewDatePicker("dtpDownloadedTo");
        private readonly DataGridView dgvMessages = new DataGridView
        {
            Name = "dgvMessages", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
        };
        private readonly TextBox tbBody = new TextBox { Name = "tbBody", Dock = DockStyle.Bottom, Height = 120, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public BrowseMessagesView()
        {
            // The view creates its own model, and a controller built on this view takes that
            // model.
            Model = new BrowseMessagesModel();

            // The empty first item means no class criterion. OTHER means every class except the
            // two listed.
            cmbClass.Items.AddRange(new object[] { "", "EGOV_DOCUMENT", "ED_DELIVERY_REPORT", "OTHER" });
            cmbClass.SelectedIndex = 0;

            var flpCriteria = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            AddCriterion(flpCriteria, "Trieda", cmbClass);
            AddCriterion(flpCriteria, "Predmet", tbSubject);
            AddCriterion(flpCriteria, "ID správy", tbMessageID);
            AddCriterion(flpCriteria, "ID korelácie", tbCorrelationID);
            AddCriterion(flpCriteria, "Doručené od", dtpDeliveredFrom);
            AddCriterion(flpCriteria, "Doručené do", dtpDeliveredTo);
            AddCriterion(flpCriteria, "Stiahnuté od", dtpDownloadedFrom);
            AddCriterion(flpCriteria, "Stiahnuté do", dtpDownloadedTo);
            var btnSearch = new Button { Name = "btnSearch", Text = "Hľadať" };
            btnSearch.Click += (s, e) => Search();
            flpCriteria.Controls.Add(btnSearch);

            var btnShowInViewer = new Button { Name = "btnShowInViewer", Text = "Zobraziť v prehliadači", AutoSize = true };
            btnShowInViewer.Click += btnShowInViewer_Click;
            var btnClose = new Button { Name = "btnClose", Text = "Zavrieť" };
            btnClose.Click += btnClose_Click;
            var flpButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            flpButtons.Controls.Add(btnClose);
            flpButtons.Controls.Add(btnShowInViewer);

            dgvMessages.SelectionChanged += dgvMessages_SelectionChanged;

            // In this order the criteria dock at the top, the buttons at the very bottom, the body
            // just above the buttons, and the grid fills the rest.
            Controls.Add(dgvMessages);
            Controls.Add(tbBody);
            Controls.Add(flpButtons);
            Controls.Add(flpCriteria);
            Name = "BrowseMessagesView";
            Dock = DockStyle.Fill;
        }

        private static DateTimePicker NewDatePicker(string name)
        {
            // The check box decides whether the date is a criterion. It starts unchecked, so the
            // first search has no date limits.
            return new DateTimePicker { Name = name, ShowCheckBox = true, Checked = false, Format = DateTimePickerFormat.Short, Width = 120 };
        }

        private static void AddCriterion(FlowLayoutPanel panel, string label, Control control)
        {
            panel.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(3, 7, 0, 0) });
            panel.Controls.Add(control);
        }

        /// <summary>
        /// Ukáže správy doručené do schránky currConfig (SenderID konfigurácie).
        /// </summary>
        public void LoadMessages(string currConfig)
        {
            _currConfig = currConfig;
            // Searches at once with whatever is in the criteria fields.
            Search();
        }

        private void Search()
        {
            var criteria = _model.Criteria;
            // The first item gives an empty string, which is an unused criterion.
            criteria.Class = (string)cmbClass.SelectedItem;
            criteria.Subject = tbSubject.Text;
            criteria.MessageID = tbMessageID.Text;
            criteria.CorrelationID = tbCorrelationID.Text;
            // A From date starts at midnight of the chosen day.
            criteria.DeliveredFrom = dtpDeliveredFrom.Checked ? dtpDeliveredFrom.Value.Date : (DateTime?)null;
            // A To date ends at 23:59 of the chosen day. For example, 3 May gives 3 May 23:59, so
            // messages from that day are included.
            criteria.DeliveredTo = dtpDeliveredTo.Checked ? dtpDeliveredTo.Value.Date.AddDays(1).AddMinutes(-1) : (DateTime?)null;
            criteria.DownloadedFrom = dtpDownloadedFrom.Checked ? dtpDownloadedFrom.Value.Date : (DateTime?)null;
            criteria.DownloadedTo = dtpDownloadedTo.Checked ? dtpDownloadedTo.Value.Date.AddDays(1).AddMinutes(-1) : (DateTime?)null;
            // The grid is bound in the callback, once the controller has filled Model.Data.
            _controller.LoadMetadatas(_currConfig, () => dgvMessages.DataSource = Model.Data);
        }

        private void dgvMessages_SelectionChanged(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows.
            var metadata = dgvMessages.CurrentRow?.DataBoundItem as BrowseMessageMetadataItem;
            // The previous body is cleared at once. The callback shows the body of the newly
            // selected message.
            tbBody.Text = null;
            if (metadata != null)
            {
                // If CurrentMessage is null, the body stays empty.
                _controller.LoadMessageDetail(metadata, () => tbBody.Text = _model.CurrentMessage?.Body);
            }
        }

        private void btnShowInViewer_Click(object sender, EventArgs e)
        {
            // Without a loaded message that has a container, the user is warned and the viewer is
            // not opened.
            if (string.IsNullOrEmpty(_model.CurrentMessage?.MessageContainer))
            {
                CenteredMessageBox.Show(this, "Vyberte stiahnutú správu.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _controller.ShowMessageInDViewer(_model.CurrentMessage);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing removes the view's own tab page. Outside a TabPage inside a TabControl the
            // button does nothing.
            TabPage parent = Parent as TabPage;
            (parent?.Parent as TabControl)?.TabPages.Remove(parent);
        }
    }
}
