/*
 * Applies one common look to Windows Forms dialogs. The form becomes a fixed-size window centered
 * on its parent and shows the resource icon. Image buttons, check boxes and radio buttons are made
 * flat and blend into their container's color. Combo boxes are owner-drawn with a light blue
 * selection, and grids get a fixed style. SetForm hands each top-level control of the form to five
 * Set methods, and each method walks nested containers on its own. SetReadOnlyMode is separate: it
 * toggles editing across a control tree and skips excluded subtrees.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Lorbenia.Sysfra.FrontEnd.DesignUtils.Properties;
using System.Drawing;

namespace Lorbenia.Sysfra.FrontEnd.DesignUtils
{
    public class Tools
    {
        /// <summary>
        /// Hides the minimize and maximize boxes and uses a FixedSingle border, so the user cannot
        /// resize the form. It then styles the child controls.
        /// </summary>
        public static void SetForm(Form form)
        {
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Icon = Resources.logo_DBSigner_256_px_ICO;
            form.ShowIcon = true;
            // Only controls already in form.Controls at the time of the call are visited, so call
            // this after the designer code has added them. Controls added later stay unstyled.
            foreach (Control c in form.Controls)
            {
                SetButtons(c);
                SetComboBox(c);
                SetGridView(c);
                SetCheckBox(c);
                SetRadioButton(c);
            }
        }

        /// <summary>
        /// For a container, this styles its matching direct children and recurses into the
        /// non-matching ones that have children of their own. The control passed in is itself
        /// examined only when it has no children.
        /// </summary>
        public static void SetButtons(Control control)
        {
            if (control.HasChildren)
            {
                foreach (Control b in control.Controls)
                {
                    // A child matches only if it is a Button with an Image; text-only buttons are
                    // left unchanged. Border, hover and press colors take the container's
                    // BackColor, so the flat button shows no visible frame or highlight against
                    // it.
                    if(b is Button && ((Button)b).Image != null)
                    {
                        ((Button)b).FlatStyle = FlatStyle.Flat;
                        ((Button)b).FlatAppearance.BorderColor = control.BackColor;
                        ((Button)b).FlatAppearance.MouseDownBackColor = control.BackColor;
                        ((Button)b).FlatAppearance.MouseOverBackColor = control.BackColor;
                    }
                    else if(b.HasChildren)
                    {
                        // A matched button is never descended into; only non-matching children
                        // that hold other controls are walked.
                        SetButtons(b);
                    }

                }
            }
            else
            {
                // Leaf case, reached when SetForm passes a button placed directly on the form.
                // Here the colors come from the button's own BackColor, not from a parent's.
                if (control is Button && ((Button)control).Image != null)
                {
                    ((Button)control).FlatStyle = FlatStyle.Flat;
                    ((Button)control).FlatAppearance.BorderColor = control.BackColor;
                    ((Button)control).FlatAppearance.MouseDownBackColor = control.BackColor;
                    ((Button)control).FlatAppearance.MouseOverBackColor = control.BackColor;
                }
            }
        }

        /// <summary>
        /// Walks containers the same way as SetButtons, but matches every ComboBox, with or without
        /// an image.
        /// </summary>
        public static void SetComboBox(Control control)
        {
            if (control.HasChildren)
            {
                foreach (Control b in control.Controls)
                {
                    // OwnerDrawFixed hands item painting to the DrawItem handler. Each call
                    // subscribes the handler once more, so styling the same combo box twice
                    // attaches it twice.
                    if(b is ComboBox)
                    {
                        ((ComboBox)b).DrawMode = DrawMode.OwnerDrawFixed;
                        ((ComboBox)b).Cursor = Cursors.Arrow;
                        ((ComboBox)b).FlatStyle = FlatStyle.Popup;
                        ((ComboBox)b).DrawItem += dropDownSelectionColorChange_DrawItem;
                    }
                    else if(b.HasChildren)
                    {
                        SetComboBox(b);
                    }

                }
            }
            else
            {
                if (control is ComboBox)
                {
                    ((ComboBox)control).DrawMode = DrawMode.OwnerDrawFixed;
                    ((ComboBox)control).Cursor = Cursors.Arrow;
                    ((ComboBox)control).FlatStyle = FlatStyle.Popup;
                    ((ComboBox)control).DrawItem += dropDownSelectionColorChange_DrawItem;
                }
                
            }
        }
        /// <summary>
        /// Paints one list item: a background fill that depends on selection, then the item text.
        /// It draws no focus rectangle and does not call the default background drawing.
        /// </summary>
        private static void dropDownSelectionColorChange_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox senderComboBox = sender as ComboBox;

            // Index is -1 when there is no item to paint, for example with no selection. The count
            // check also skips an index past the end of Items, so nothing is drawn in either case.
            if (e.Index < 0 || senderComboBox.Items == null ||
                senderComboBox.Items.Count <= e.Index)
            { return; }

            // State is a set of flags, so this masks out Selected. For example, Selected combined
            // with Focus still takes the light blue branch.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(
                    System.Drawing.Color.FromArgb(192, 237, 239)), e.Bounds);
                //192,237,239 light blue
            }

            else
            {
                // Unselected items get a plain white fill, whatever BackColor the combo box has.
                e.Graphics.FillRectangle(new SolidBrush(
                        System.Drawing.Color.White), e.Bounds);
            }

            // GetItemText applies the combo box's DisplayMember and formatting. The text is drawn
            // in black at the top-left corner of the item bounds, for selected and unselected
            // items alike.
            e.Graphics.DrawString(senderComboBox.GetItemText(senderComboBox.Items[e.Index]),
                    e.Font, new SolidBrush(System.Drawing.Color.Black),
                    new System.Drawing.Point(e.Bounds.X, e.Bounds.Y));
        }

        /// <summary>
        /// Unlike the other Set methods, this checks the control itself first, so a grid passed in
        /// directly is styled even though it has children.
        /// </summary>
        public static void SetGridView(Control control)
        {
            if (control is DataGridView)
            {
                // A new header style object is made for each grid, so the styled grids never share
                // one instance. Row selection uses 192,237,239, the same light blue as the combo
                // box highlight. The row template height of 28 applies to rows created from the
                // template.
                DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
                ((DataGridView)control).AllowUserToAddRows = false;
                ((DataGridView)control).AllowUserToDeleteRows = false;
                ((DataGridView)control).AllowUserToResizeRows = false;
                ((DataGridView)control).Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
                ((DataGridView)control).AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                ((DataGridView)control).BackgroundColor = Color.White;
                ((DataGridView)control).ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                // Header text sits middle-left on a light grey fill (242) in mid grey text (153).
                dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dataGridViewCellStyle2.BackColor = Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
                // Font size 9.749999 points is used as written.
                dataGridViewCellStyle2.Font = new Font("Fira Sans", 9.749999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)238));
                dataGridViewCellStyle2.ForeColor = Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
                // Header selection uses the system highlight colors, not the light blue set for
                // rows.
                dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
                dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
                // Header text may wrap, but the header height is fixed at 26 because height
                // resizing is disabled.
                dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
                ((DataGridView)control).ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
                ((DataGridView)control).ColumnHeadersHeight = 26;
                ((DataGridView)control).ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                ((DataGridView)control).MultiSelect = false;
                ((DataGridView)control).RowHeadersVisible = false;
                ((DataGridView)control).RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(237)))), ((int)(((byte)(239)))));
                ((DataGridView)control).RowTemplate.DefaultCellStyle.SelectionForeColor = Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
                ((DataGridView)control).RowTemplate.Height = 28;
                ((DataGridView)control).SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                ((DataGridView)control).StandardTab = true;
            }
            else
            {
                // A control that is neither a grid nor a container is left unchanged.
                if(control.HasChildren)
                {
                    foreach(Control c in control.Controls)
                    {
                        if(c is DataGridView)
                        {
                            // Same settings as the direct-grid branch above; the two blocks must
                            // be edited together to keep all grids identical.
                            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
                            ((DataGridView)c).AllowUserToAddRows = false;
                            ((DataGridView)c).AllowUserToDeleteRows = false;
                            ((DataGridView)c).AllowUserToResizeRows = false;
                            ((DataGridView)c).Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
                            ((DataGridView)c).AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                            ((DataGridView)c).BackgroundColor = Color.White;
                            ((DataGridView)c).ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            dataGridViewCellStyle2.BackColor = Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
                            dataGridViewCellStyle2.Font = new Font("Fira Sans", 9.749999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)238));
                            dataGridViewCellStyle2.ForeColor = Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
                            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
                            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
                            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
                            ((DataGridView)c).ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
                            ((DataGridView)c).ColumnHeadersHeight = 26;
                            ((DataGridView)c).ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                            ((DataGridView)c).MultiSelect = false;
                            ((DataGridView)c).RowHeadersVisible = false;
                            ((DataGridView)c).RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(237)))), ((int)(((byte)(239)))));
                            ((DataGridView)c).RowTemplate.DefaultCellStyle.SelectionForeColor = Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
                            ((DataGridView)c).RowTemplate.Height = 28;
                            ((DataGridView)c).SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                            ((DataGridView)c).StandardTab = true;
                        }
                        else if(c.HasChildren)
                        {
                            // Descends into containers such as panels or tab pages to find grids
                            // nested deeper.
                            SetGridView(c);
                        }

                    }
                }
                
            }
        }

        /// <summary>
        /// Same walk and leaf rule as SetButtons, applied to check boxes that carry an Image.
        /// </summary>
        public static void SetCheckBox(Control control)
        {
            if (control.HasChildren)
            {
                foreach (Control b in control.Controls)
                {
                    // The container's BackColor is used for border, hover and press, so an image
                    // check box shows no frame of its own.
                    if(b is CheckBox && ((CheckBox)b).Image != null)
                    {
                        ((CheckBox)b).FlatStyle = FlatStyle.Flat;
                        ((CheckBox)b).FlatAppearance.BorderColor = control.BackColor;
                        ((CheckBox)b).FlatAppearance.MouseDownBackColor = control.BackColor;
                        ((CheckBox)b).FlatAppearance.MouseOverBackColor = control.BackColor;
                    }
                    else if(b.HasChildren)
                    {
                        SetCheckBox(b);
                    }
                }
            }
            else
            {
                // Leaf case: the colors come from the check box's own BackColor.
                if(control is CheckBox && ((CheckBox)control).Image != null)
                {
                    ((CheckBox)control).FlatStyle = FlatStyle.Flat;
                    ((CheckBox)control).FlatAppearance.BorderColor = control.BackColor;
                    ((CheckBox)control).FlatAppearance.MouseDownBackColor = control.BackColor;
                    ((CheckBox)control).FlatAppearance.MouseOverBackColor = control.BackColor;
                }
            }
        }

        /// <summary>
        /// Same pattern as SetCheckBox. Radio buttons also get CheckedBackColor, so the checked
        /// state shows the same fill as the background.
        /// </summary>
        public static void SetRadioButton(Control control)
        {
            if(control.HasChildren)
            {
                foreach (Control b in control.Controls)
                {
                    // Text-only radio buttons are skipped.
                    if (b is RadioButton && ((RadioButton)b).Image != null)
                    {
                        ((RadioButton)b).FlatStyle = FlatStyle.Flat;
                        ((RadioButton)b).FlatAppearance.BorderColor = control.BackColor;
                        ((RadioButton)b).FlatAppearance.MouseDownBackColor = control.BackColor;
                        ((RadioButton)b).FlatAppearance.MouseOverBackColor = control.BackColor;
                        ((RadioButton)b).FlatAppearance.CheckedBackColor = control.BackColor;
                    }
                    else if(b.HasChildren)
                    {
                        SetRadioButton(b);
                    }
                }
            }
            else
            {
                // Leaf case: colors come from the radio button's own BackColor.
                if (control is RadioButton && ((RadioButton)control).Image != null)
                {
                    ((RadioButton)control).FlatStyle = FlatStyle.Flat;
                    ((RadioButton)control).FlatAppearance.BorderColor = control.BackColor;
                    ((RadioButton)control).FlatAppearance.MouseDownBackColor = control.BackColor;
                    ((RadioButton)control).FlatAppearance.MouseOverBackColor = control.BackColor;
                    ((RadioButton)control).FlatAppearance.CheckedBackColor = control.BackColor;
                }
            }
        }


        /// <summary>
        /// Passing true locks the editable controls in a tree, and passing false unlocks them. With
        /// false, Enabled becomes true on every matched control, whatever state it had before.
        /// Labels, grids and other types are not touched. When excludeList is omitted, params
        /// supplies an empty array.
        /// </summary>
        public static void SetReadOnlyMode(Control control, bool readOnly, params Control[] excludeList)
        {

            // Contains compares control instances, so an excluded panel skips its whole subtree,
            // because the walk never enters it.
            if (excludeList.Contains(control))
                return;

            // Text boxes are set ReadOnly rather than disabled, so their text can still be
            // selected and copied. The other matched types are disabled.
            if (control is Button)
                ((Button)control).Enabled = !readOnly;
            else if (control is TextBox)
                ((TextBox)control).ReadOnly = readOnly;
            else if (control is ComboBox)
                ((ComboBox)control).Enabled = !readOnly;
            else if (control is DateTimePicker)
                ((DateTimePicker)control).Enabled = !readOnly;
            else if (control is RadioButton)
                ((RadioButton)control).Enabled = !readOnly;
            else if (control is CheckBox)
                ((CheckBox)control).Enabled = !readOnly;

            // The control's own state was already set above; this loop covers its children.
            if (control.HasChildren)
            {
                foreach (Control item in control.Controls)
                {
                    // Skips an excluded child and, with it, every control under that child.
                    if (excludeList.Contains(item))
                        continue;

                    // A child matched by type is not descended into. Only unmatched children with
                    // their own children are recursed, and that call checks the child against the
                    // exclude list and the type list again before walking its children.
                    if (item is Button)
                        ((Button)item).Enabled = !readOnly;
                    else if (item is TextBox)
                        ((TextBox)item).ReadOnly = readOnly;
                    else if (item is ComboBox)
                        ((ComboBox)item).Enabled = !readOnly;
                    else if (item is DateTimePicker)
                        ((DateTimePicker)item).Enabled = !readOnly;
                    else if (item is RadioButton)
                        ((RadioButton)item).Enabled = !readOnly;
                    else if (item is CheckBox)
                        ((CheckBox)item).Enabled = !readOnly;
                    else if (item.HasChildren)
                        SetReadOnlyMode(item, readOnly, excludeList);
                }
            }
        }

    }
}
