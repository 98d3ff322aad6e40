/*
 * Edits how a signature's appearance is configured and writes the choices back into the shared
 * visualization settings model. The constructor initializes the PDF library, builds the controls,
 * applies the app font to every descendant control, and then copies the model into the form
 * through LoadData. Choosing an entry in the position list opens a PDF preview in an embedded
 * borderless form. The preview draws grey divider lines and a red signature rectangle, then
 * switches the viewer to rectangle drawing so the user can mark a new area. The last square
 * annotation on page one is read back into four shared coordinate fields when the user switches
 * entries and when the user saves. SaveData copies every control into the model, and SaveChanges
 * persists the model and reports the result.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.Sysfra.FrontEnd.DesignUtils;
using Lorbenia.Sysfra.FrontEnd.Notification;
using Lorbenia.eGOV.DBulkSignerClient;
using pdftron;
using pdftron.PDF;
using pdftron.PDF.Annots;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using pdftron.Common;
using System.IO;
using Convert = System.Convert;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;

/// <summary>
/// Слой за визуализационни настройки
/// </summary>
public sealed class HelpDialog : Form
{
    /// <summary>
    /// Доставчик на визуализационните настройки
    /// </summary>
    protected IConfigurationDataProvider<VisualisationSettingsModel> SettingsProvider;

    /// <summary>
    /// Модел на визуализационните настройки
    /// </summary>
    private VisualisationSettingsModel xml = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization;

    /// <summary>
    /// Компонента за визуализиране на PDF файл
    /// </summary>
    private PdfPreviewForm host;

    /// <summary>
    /// Координати на позиция на визуализирания подпис спрямо самия PDF документ
    /// </summary>
    private double xPosition, yPosition, xMax, yMax;

    /// <summary>
    /// Текуща позиция на подписа
    /// </summary>
    private PositionSetModel position;

    /// <summary>
    /// Множество от позиции на подписа
    /// </summary>
    private List<PositionSetModel> xpositions;

    /// <summary>
    /// Каноничното име на подписващия
    /// </summary>
    private string nameCN = string.Empty;

    /// <summary>
    /// Owns the two image lists, so Dispose releases them along with the form.
    /// </summary>
    private IContainer components;
    private Label lblPositions;
    private Button btnSave;
    private Button btnCancel;
    private Label lblTitle;
    private Panel pnlHeader;
    private Panel pnlFooter;
    private Panel pbMenu;
    private Panel pnlInsert;
    /// <summary>
    /// Page number for the selective option, limited to 0 through 999 by InitializeComponent.
    /// SelectPageOfPosition enables it only while rbSelective is checked.
    /// </summary>
    private NumericUpDown nmSelective;
    /// <summary>
    /// Bound to xpositions, showing Name and keyed by Id. Its SelectedIndexChanged event drives the
    /// whole preview cycle through SelectedPositionDocumentView.
    /// </summary>
    private ListBox lbxPositions;
    private CheckBox chbExistingFrame;
    private Label lblPage;
    private Panel pnlPage;
    private RadioButton rbAll;
    private RadioButton rbSelective;
    private RadioButton rbFirstPage;
    private Panel pnlContent;
    private Label lblContent;
    private Button btnAddPhoto;
    private CheckBox chbPhoto;
    private CheckBox chbSignatureDateTime;
    private CheckBox chbSerialNumber;
    /// <summary>
    /// SelectPageOfPosition shows image 1 on the checked radio button and image 0 on the others.
    /// </summary>
    private ImageList imlRadio;
    /// <summary>
    /// Every checkbox handler shows image 1 when its box is checked and image 0 when it is cleared.
    /// </summary>
    private ImageList imlCheck;
    private CheckBox chbOwnText;
    private CheckBox chbNotAfter;
    private CheckBox chbIssuerDN;
    private CheckBox chbSubjectDN;
    private CheckBox chbCommonName;
    /// <summary>
    /// Multiline editor for the own text. Line breaks are swapped with Resources.EXTEND on load and
    /// swapped back on save.
    /// </summary>
    private TextBox txtOwnText;
    private CheckBox chbInsert;

    /// <summary>
    /// Конструктор
    /// </summary>
    public HelpDialog()
    {
        // The PDF library must be initialized before any preview page or annotation is created. A
        // PDFNetException only shows a message box, and construction then continues.
        try
        {
            // The key comes from DecodeBase64Text. A malformed Base64 value raises FormatException
            // there, which this catch does not handle.
            PDFNet.Initialize(DecodeBase64Text());
        }
        catch (PDFNetException ex)
        {
            MessageBox.Show(ex.GetMessage(), "s");
        }
        // Controls must exist before the form styling, the font loop and LoadData touch them.
        InitializeComponent();
        Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(this);
        foreach (Control control in ControlEnumerator.GetDescendantControls(this))
        {
            // Only the font family changes. Size and style are kept, and the size is read in pixel
            // units.
            control.Font = new Font(FontProvider.GetFontFamily(), control.Font.Size, control.Font.Style, GraphicsUnit.Pixel);
        }
        // Runs last because setting Checked values fires the image-swap handlers. Binding the list
        // can also raise SelectedIndexChanged, which loads the preview.
        LoadData();
    }

    /// <summary>
    /// Ключ за pdftron
    /// </summary>
    /// <returns></returns>
    internal static string DecodeBase64Text()
    {
        // Decodes the Base64 bytes and reads them as UTF-8 text.
        return Encoding.UTF8.GetString(Convert.FromBase64String("YOUR_BASE64_ENCODED_PDFTRON_LICENSE_KEY"));
    }

    /// <summary>
    /// Актуализиране на началните стойности и показване на модала
    /// </summary>
    private void LoadData()
    {
        chbInsert.Checked = xml.Insert;
        chbExistingFrame.Checked = xml.ExistingFrame.Priority;
        // Edits go into this separate list, and SaveData assigns a fresh copy of it back to the
        // model.
        xpositions = xml.AppearancePositionSets.PositionSets.ToList();
        lbxPositions.ValueMember = nameof(PositionSetModel.Id);
        lbxPositions.DisplayMember = nameof(PositionSetModel.Name);
        lbxPositions.DataSource = new BindingSource(xpositions, null);
        // The stored page is either Resources.FIRST, Resources.EVERY or a number. For example, "3"
        // checks rbSelective and sets nmSelective to 3.
        string page = xml.AppearancePositionSets.PageNumber;
        if (page == Resources.FIRST)
        {
            rbFirstPage.Checked = true;
        }
        else if (page == Resources.EVERY)
        {
            rbAll.Checked = true;
        }
        else
        {
            rbSelective.Checked = true;
            // A non-numeric page string throws FormatException here. A number outside 0 to 999 is
            // rejected by the NumericUpDown.
            nmSelective.Value = Convert.ToInt32(page);
        }

        var content = xml.AppearanceContent;
        chbCommonName.Checked = content.Text.CommonName;
        chbSerialNumber.Checked = content.Text.SerialNumber;
        chbSignatureDateTime.Checked = content.Text.SignatureDateTime;
        chbSubjectDN.Checked = content.Text.SubjectDN;
        chbIssuerDN.Checked = content.Text.IssuerDN;
        chbNotAfter.Checked = content.Text.NotAfter;
        if (!string.IsNullOrEmpty(content.Text.OwnText))
        {
            chbOwnText.Checked = true;
            // Stored line breaks are shown as Resources.EXTEND; SaveData reverses the swap.
            txtOwnText.Text = content.Text.OwnText.Replace(Environment.NewLine, Resources.EXTEND);
        }
        else
        {
            chbOwnText.Checked = false;
        }
        chbPhoto.Checked = !string.IsNullOrEmpty(content.Picture);
        // nameCN holds the picture text, which is a Base64 PNG when ClickToAddPhoto set it. It is
        // kept even when the photo box is unchecked.
        nameCN = content.Picture;
    }

    /// <summary>
    /// Записване на промените в настройките
    /// </summary>
    private void SaveData()
    {
        xml.Insert = chbInsert.Checked;
        xml.ExistingFrame.Priority = chbExistingFrame.Checked;
        // An item must be selected in the list, and its Id must match an entry in xpositions.
        PositionSetModel position = xpositions.Find(pos => pos.Id == ((PositionSetModel)lbxPositions.SelectedItem).Id);
        // Refreshes the shared coordinates from the preview before they are copied into the
        // selected entry, so the preview host must already exist.
        GetPositions();
        position.TopLeftX = xPosition;
        position.TopLeftY = yPosition;
        position.BottomRightX = xMax;
        position.BottomRightY = yMax;
        xml.AppearancePositionSets.PositionSets = xpositions.ToList();
        // If no radio button is checked, PageNumber keeps its previous value.
        if (rbFirstPage.Checked)
        {
            xml.AppearancePositionSets.PageNumber = Resources.FIRST;
        }
        else if (rbAll.Checked)
        {
            xml.AppearancePositionSets.PageNumber = Resources.EVERY;
        }
        else if (rbSelective.Checked)
        {
            xml.AppearancePositionSets.PageNumber = nmSelective.Value.ToString();
        }

        var content = xml.AppearanceContent;
        content.Text.CommonName = chbCommonName.Checked;
        content.Text.SerialNumber = chbSerialNumber.Checked;
        content.Text.SignatureDateTime = chbSignatureDateTime.Checked;
        content.Text.SubjectDN = chbSubjectDN.Checked;
        content.Text.IssuerDN = chbIssuerDN.Checked;
        content.Text.NotAfter = chbNotAfter.Checked;
        if (chbOwnText.Checked)
        {
            // Turns each Resources.EXTEND marker back into a real line break before storing.
            content.Text.OwnText = txtOwnText.Text.Replace(Resources.EXTEND, Environment.NewLine);
        }
        else
        {
            content.Text.OwnText = string.Empty;
        }
        // The picture is saved only while the photo box is checked; otherwise an empty string is
        // stored.
        if (chbPhoto.Checked)
        {
            content.Picture = nameCN;
        }
        else
        {
            content.Picture = string.Empty;
        }
    }

    /// <summary>
    /// Зареждане на компонент и PDF документ
    /// </summary>
    /// <param name="rect">Ширини и дължини на PDF документ</param>
    /// <param name="name">Име на файл</param>
    private void LoadPdfDocView(Rect rect, string name)
    {
        // The first call creates the preview as a child form, which needs TopLevel false before it
        // can join Controls. With pbMenu at x 0 and 237 wide, the preview sits at x 241.
        if (host == null)
        {
            host = new PdfPreviewForm(this);
            host.TopLevel = false;
            host.FormBorderStyle = FormBorderStyle.None;
            host.Location = new Point(pbMenu.Location.X + pbMenu.Size.Width + 4, pbMenu.Location.Y);
            host.Size = new Size(Size.Width - pbMenu.Size.Width - 23, pbMenu.Size.Height);
        }
        else
        {
            // A reused preview closes its current document and leaves Controls before the next
            // file is loaded.
            host.PdfViewCtrl().Close();
            host.Hide();
            this.Controls.Remove(host);
        }
        // The preview is drawn only when loading succeeds; otherwise the host stays hidden and
        // detached.
        if (host.Show(rect, name))
        {
            host.Show();
            // Lines must come before Square so that the red rectangle is the last annotation,
            // which GetPositions relies on.
            Lines(6);
            // All-zero coordinates mean the entry has no stored area yet, so a default rectangle
            // is computed from the page size.
            if (xPosition == 0 && yPosition == 0 && xMax == 0 && yMax == 0)
            {
                DefaultPositions();
            }
            Square(xPosition, yPosition, xMax, yMax);
            // Enables rectangle drawing so the user can mark a new signature area.
            RedactPositions();
            this.Controls.Add(host);
            host.Show();
        }
    }

    /// <summary>
    /// Зареждане на компонент и PDF документ
    /// </summary>
    /// <param name="name">Име на файл</param>
    private void LoadPdfDocView(string name)
    {
        // Unlike the other overload, this one always creates a new host. It draws eight cells and
        // the default rectangle whether or not loading succeeded.
        host = new PdfPreviewForm(this);
        host.TopLevel = false;
        host.FormBorderStyle = FormBorderStyle.None;
        host.Location = new Point(pbMenu.Location.X + pbMenu.Size.Width + 4, pbMenu.Location.Y);
        host.Size = new Size(Size.Width - pbMenu.Size.Width - 23, pbMenu.Size.Height);
        if (host.Show(name))
        {
            host.Show();
        }
        this.Controls.Add(host);
        host.Show();
        Lines(8);
        DefaultPositions();
        Square(xPosition, yPosition, xMax, yMax);
        RedactPositions();
    }

    /// <summary>
    /// Линии за разделяне на полетата на подписа
    /// </summary>
    /// <param name="count">Брой полета при определено разделяне на подписа</param>
    private void Lines(int count)
    {
        // Only page one of the preview gets the divider lines. Each line is a rectangle one unit
        // thick, spanning the page.
        Page page = host.PdfViewCtrl().GetPage(1);

        double pageWidth = page.GetPageWidth();
        double pageHeight = page.GetPageHeight();

        switch (count)
        {
            case 1:
                break;

            // Разделяне на подписа за еднакви полета(отгоре надолу)
            case 2:
                Line(page, new Rect(0, pageHeight / 2, pageWidth, pageHeight / 2 + 1));
                break;


            case 3:
                Line(page, new Rect(0, pageHeight / 3, pageWidth, pageHeight / 3 + 1));
                Line(page, new Rect(0, pageHeight * 2 / 3, pageWidth, pageHeight * 2 / 3 + 1));
                break;

            // Разделяне на подписа за еднакви полета(в кръст)
            case 4:
                Line(page, new Rect(0, pageHeight / 2, pageWidth, pageHeight / 2 + 1));
                Line(page, new Rect(pageWidth / 2, 0, pageWidth / 2 + 1, pageHeight));
                break;

            case 5:
                break;

            // Six cells: horizontal lines at one third and two thirds of the height, plus a
            // vertical middle line. On a 612 by 792 page these fall at y 264, y 528 and x 306.
            case 6:
                Line(page, new Rect(0, pageHeight / 3, pageWidth, pageHeight / 3 + 1));
                Line(page, new Rect(0, pageHeight * 2 / 3, pageWidth, pageHeight * 2 / 3 + 1));
                Line(page, new Rect(pageWidth / 2, 0, pageWidth / 2 + 1, pageHeight));
                break;

            case 7:
                break;

            // Eight cells: horizontal lines at a quarter, a half and three quarters of the height,
            // plus a vertical middle line.
            case 8:
                Line(page, new Rect(0, pageHeight / 4, pageWidth, pageHeight / 4 + 1));
                Line(page, new Rect(0, pageHeight / 2, pageWidth, pageHeight / 2 + 1));
                Line(page, new Rect(0, pageHeight * 3 / 4, pageWidth, pageHeight * 3 / 4 + 1));
                Line(page, new Rect(pageWidth / 2, 0, pageWidth / 2 + 1, pageHeight));
                break;

            // Counts 1, 5, 7 and any other value draw no lines.
            default:
                break;
        }
    }

    /// <summary>
    /// Линия
    /// </summary>
    /// <param name="page">Страница</param>
    /// <param name="rect">Ширини и дължини на PDF документ</param>
    private void Line(Page page, Rect rect)
    {
        // Each divider is grey, solid, one unit wide and read-only, and is appended to the page's
        // annotations.
        pdftron.PDF.Annots.Line line = pdftron.PDF.Annots.Line.Create(host.PdfViewCtrl().GetSDFDoc(), rect);
        line.SetBorderStyle(new Annot.BorderStyle(Annot.BorderStyle.Style.e_solid, 1));
        line.SetColor(new ColorPt(0.7, 0.7, 0.7));
        line.SetFlag(Annot.Flag.e_read_only, true);
        page.AnnotPushBack(line);
    }

    /// <summary>
    /// Rect takes two corners, so callers pass the far corner (xMax, yMax) in the width and height
    /// parameters.
    /// </summary>
    private void Square(double x, double y, double width, double height)
    {
        Page page = host.PdfViewCtrl().GetPage(1);
        Rect rect = new Rect(x, y, width, height);
        Square(page, rect);
    }

    /// <summary>
    /// Контур за местоположение на подпис
    /// </summary>
    /// <param name="page">Страница</param>
    /// <param name="rect">Ширини и дължини на PDF документ</param>
    private void Square(Page page, Rect rect)
    {
        // The signature area is a red solid-bordered square. It is not flagged read-only, unlike
        // the divider lines.
        pdftron.PDF.Annots.Square square = pdftron.PDF.Annots.Square.Create(host.PdfViewCtrl().GetSDFDoc(), rect);
        square.SetBorderStyle(new Annot.BorderStyle(Annot.BorderStyle.Style.e_solid, 1));
        square.SetColor(new ColorPt(1, 0, 0));
        page.AnnotPushBack(square);
    }

    /// <summary>
    /// Изчисляване на позиция на подписа по подразбиране спрямо размерите на страницата
    /// </summary>
    private void DefaultPositions()
    {
        // The box is 3/10 of the long side wide and 1/10 of the long side high, centred in the
        // right half and raised by a tenth of the short side. For a 612 by 792 page this gives x
        // 340.2 to 577.8 and y 61.2 to 140.4.
        Page page = host.PdfViewCtrl().GetPage(1);
        double pageWidth = page.GetPageWidth();
        double pageHeight = page.GetPageHeight();
        double shortSide = Math.Min(pageWidth, pageHeight);
        double longSide = Math.Max(pageWidth, pageHeight);
        xPosition = pageWidth / 2 + (pageWidth / 2 - longSide * 3 / 10) / 2;
        yPosition = shortSide / 10;
        xMax = xPosition + longSide * 3 / 10;
        yMax = yPosition + longSide / 10;
    }

    /// <summary>
    /// След прекратяване на визуализация получаване на новите позиции от страна вече визуализиран подпис
    /// </summary>
    private void GetPositions()
    {
        // Only the last annotation on page one is checked, and only a square updates the fields.
        // Any other type leaves the previous coordinates unchanged.
        Page page = host.PdfViewCtrl().GetPage(1);
        Annot annot = page.GetAnnot(page.GetNumAnnots() - 1);
        if (annot.GetType() == Annot.Type.e_Square)
        {
            Rect rect = annot.GetRect();
            xPosition = rect.x1;
            yPosition = rect.y1;
            xMax = rect.x2;
            yMax = rect.y2;
        }
    }

    /// <summary>
    /// Позволява предефиниране на нови координати за местоположение на подпис
    /// </summary>
    private void RedactPositions()
    {
        // Puts the viewer in square-creation mode with no extra tool option.
        host.ChangeTool(PDFViewCtrl.ToolMode.e_rect_create, ViewerEnums.ToolOption.None);
    }

    /// <summary>
    /// Затваря прозореца с настройките
    /// </summary>
    private void Cancel(object sender, EventArgs e)
    {
        // Closes without calling SaveData, so none of the form's settings are written to the
        // model.
        Close();
    }

    /// <summary>
    /// Затваря прозореца с настройките и записва промените
    /// </summary>
    private void SaveChanges(object sender, EventArgs e)
    {
        // The model is changed in memory before Save runs. On failure an error is shown and the
        // dialog stays open with those changes in place.
        SaveData();
        string message;
        if (!ConfigurationDBulkSignerProvider.Save(out message))
        {
            MessageForm messageForm = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, LocalizedResources.GetText02(), string.Empty, Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Error, null);
            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(messageForm);
            messageForm.ShowDialog(this);
        }
        else
        {
            MessageForm messageForm = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, LocalizedResources.GetText15(), string.Empty, Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Success, null);
            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(messageForm);
            messageForm.ShowDialog(this);
            Close();
        }
    }

    /// <summary>
    /// Добавяне снимка за ЕПК на подписващия
    /// </summary>
    private void ClickToAddPhoto(object sender, EventArgs e)
    {
        // Reads the chosen PNG whole into nameCN as Base64. Cancelling clears the photo box but
        // keeps any earlier picture in nameCN.
        OpenFileDialog dialogFile = new OpenFileDialog();
        try
        {
            dialogFile.Filter = "png files (*.png)|*.png";
            if (dialogFile.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(dialogFile.FileName))
            {
                nameCN = Convert.ToBase64String(File.ReadAllBytes(dialogFile.FileName));
                chbPhoto.Checked = true;
            }
            else
            {
                chbPhoto.Checked = false;
            }
        }
        finally
        {
            // The dialog is disposed in finally, even if reading the file throws.
            dialogFile.Dispose();
        }
    }

    /// <summary>
    /// Позволява избор на бутон за промяна на страницата, върху която да се поставя подписа
    /// </summary>
    private void SelectPageOfPosition(object sender, EventArgs e)
    {
        // All three radio buttons share this handler, so it runs for the button being cleared and
        // again for the one being checked. Each branch resets all three images.
        if (rbFirstPage.Checked)
        {
            rbFirstPage.ImageIndex = 1;
            rbSelective.ImageIndex = 0;
            rbAll.ImageIndex = 0;
            nmSelective.Enabled = false;
        }
        else if (rbSelective.Checked)
        {
            rbFirstPage.ImageIndex = 0;
            rbSelective.ImageIndex = 1;
            rbAll.ImageIndex = 0;
            nmSelective.Enabled = true;
        }
        else if (rbAll.Checked)
        {
            rbFirstPage.ImageIndex = 0;
            rbSelective.ImageIndex = 0;
            rbAll.ImageIndex = 1;
            nmSelective.Enabled = false;
        }
    }

    /// <summary>
    /// Избор на бутон за добавяне на издателя на сертификата на подписващия
    /// </summary>
    private void IssuerDN(object sender, EventArgs e)
    {
        if (chbIssuerDN.Checked)
        {
            chbIssuerDN.ImageIndex = 1;
        }
        else
        {
            chbIssuerDN.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Избор на бутон за добавяне на сериен номер на подписващия
    /// </summary>
    private void SerialNumber(object sender, EventArgs e)
    {
        if (chbSerialNumber.Checked)
        {
            chbSerialNumber.ImageIndex = 1;
        }
        else
        {
            chbSerialNumber.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Избор на бутон за предпочитане на съществуваща рамка за подпис
    /// </summary>
    private void ExtendedSettings(object sender, EventArgs e)
    {
        if (chbExistingFrame.Checked)
        {
            chbExistingFrame.ImageIndex = 1;
        }
        else
        {
            chbExistingFrame.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Избор на бутон за добавяне на каноничното име на подписващия
    /// </summary>
    private void CustomSerialNumber(object sender, EventArgs e)
    {
        // Wired to chbCommonName, not to the serial number box.
        if (chbCommonName.Checked)
        {
            chbCommonName.ImageIndex = 1;
        }
        else
        {
            chbCommonName.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Избор на бутон за добавяне на уникалното отпечатано име (дистингвирано) на подписващия
    /// </summary>
    private void DistinguishedSubjectNameDN(object sender, EventArgs e)
    {
        if (chbSubjectDN.Checked)
        {
            chbSubjectDN.ImageIndex = 1;
        }
        else
        {
            chbSubjectDN.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Избор на бутон за добавяне на крайната дата на валидност на сертификата на подписващия
    /// </summary>
    private void NotAfter(object sender, EventArgs e)
    {
        if (chbNotAfter.Checked)
        {
            chbNotAfter.ImageIndex = 1;
        }
        else
        {
            chbNotAfter.ImageIndex = 0;
        }
    }

    private void nmSelective_ValueChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Избор на позиция за визуализация на подписа
    /// </summary>
    private void SelectedPositionDocumentView(object sender, EventArgs e)
    {
        // On the first selection there is no previous entry. Afterwards, the rectangle drawn for
        // the previous entry is stored into it before the view switches.
        if (this.position != null)
        {
            GetPositions();
            this.position.TopLeftX = xPosition;
            this.position.TopLeftY = yPosition;
            this.position.BottomRightX = xMax;
            this.position.BottomRightY = yMax;
        }
        PositionSetModel position = xpositions.Find(pos => pos.Id == ((PositionSetModel)lbxPositions.SelectedItem).Id);
        xPosition = position.TopLeftX;
        yPosition = position.TopLeftY;
        xMax = position.BottomRightX;
        yMax = position.BottomRightY;
        // The page size stored in the entry becomes the preview rectangle, and the entry's Name is
        // passed as the file name.
        LoadPdfDocView(new Rect(0, 0, position.PageWidth, position.PageHeight), position.Name);
        // Remembered so the next selection change can save this entry's drawn area.
        this.position = position;
    }

    /// <summary>
    /// Зареждане на формата
    /// </summary>
    private void FormLoad(object sender, EventArgs e)
    {
        // The window title is taken from AppLifecycle only after NotifyOpen has run.
        AppLifecycle.NotifyOpen(LocalizedResources.GetText16());
        Text = AppLifecycle.GetTitle();
    }

    /// <summary>
    /// Затваряне на формата
    /// </summary>
    private void SettingsFormClosed(object sender, FormClosedEventArgs e)
    {
        // Pairs with the NotifyOpen call in FormLoad.
        AppLifecycle.NotifyClose();
    }

    /// <summary>
    /// Активиране и деактивиране на настройка за вмъкване/заместване на подпис
    /// </summary>
    private void ButtonForInsertionOfTheSignature(object sender, EventArgs e)
    {
        if (chbInsert.Checked)
        {
            chbInsert.ImageIndex = 1;
        }
        else
        {
            chbInsert.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Активиране и деактивиране на настройка за добавяне на собствен текст
    /// </summary>
    private void ButtonForOwnText(object sender, EventArgs e)
    {
        if (chbOwnText.Checked)
        {
            chbOwnText.ImageIndex = 1;
        }
        else
        {
            chbOwnText.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Активиране и деактивиране на настройка за визуализация на час и дата на подписа
    /// </summary>
    private void ButtonForSignatureDateTime(object sender, EventArgs e)
    {
        if (chbSignatureDateTime.Checked)
        {
            chbSignatureDateTime.ImageIndex = 1;
        }
        else
        {
            chbSignatureDateTime.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Активиране и деактивиране на настройка за добавяне на снимка на ЕПК на подписващия
    /// </summary>
    private void CheckPhoto(object sender, EventArgs e)
    {
        if (chbPhoto.Checked)
        {
            chbPhoto.ImageIndex = 1;
        }
        else
        {
            chbPhoto.ImageIndex = 0;
        }
    }

    /// <summary>
    /// Releases the image lists held in components. Controls, including an attached preview, are
    /// released by the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree with layout suspended until every panel is filled. Fonts, names and
    /// texts come from ResourceStrings.ResolveString ids, and every CheckedChanged, Click and
    /// selection handler above is wired here.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpDialog));
        this.lblPositions = new Label();
        this.btnSave = new Button();
        this.btnCancel = new Button();
        this.lblTitle = new Label();
        this.pnlHeader = new Panel();
        this.pnlFooter = new Panel();
        this.pbMenu = new Panel();
        this.lbxPositions = new ListBox();
        this.nmSelective = new NumericUpDown();
        this.pnlInsert = new Panel();
        this.chbExistingFrame = new CheckBox();
        this.imlCheck = new ImageList(this.components);
        this.lblPage = new Label();
        this.pnlPage = new Panel();
        this.rbAll = new RadioButton();
        this.imlRadio = new ImageList(this.components);
        this.rbSelective = new RadioButton();
        this.rbFirstPage = new RadioButton();
        this.pnlContent = new Panel();
        this.chbOwnText = new CheckBox();
        this.chbNotAfter = new CheckBox();
        this.chbIssuerDN = new CheckBox();
        this.chbSubjectDN = new CheckBox();
        this.chbCommonName = new CheckBox();
        this.lblContent = new Label();
        this.txtOwnText = new TextBox();
        this.btnAddPhoto = new Button();
        this.chbPhoto = new CheckBox();
        this.chbSignatureDateTime = new CheckBox();
        this.chbSerialNumber = new CheckBox();
        this.chbInsert = new CheckBox();
        this.pnlHeader.SuspendLayout();
        this.pnlFooter.SuspendLayout();
        this.pbMenu.SuspendLayout();
        ((ISupportInitialize)this.nmSelective).BeginInit();
        this.pnlInsert.SuspendLayout();
        this.pnlPage.SuspendLayout();
        this.pnlContent.SuspendLayout();
        this.SuspendLayout();
        // 
        // lblPositions
        // 
        this.lblPositions.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.lblPositions.ForeColor = Color.Black;
        this.lblPositions.Location = new Point(23, 16);
        this.lblPositions.Name = ResourceStrings.ResolveString(-69125535);
        this.lblPositions.Size = new Size(174, 35);
        this.lblPositions.TabIndex = 2;
        this.lblPositions.Text = ResourceStrings.ResolveString(-69125518);
        // 
        // btnSave
        // 
        this.btnSave.AccessibleDescription = ResourceStrings.ResolveString(-69120707);
        this.btnSave.Cursor = Cursors.Hand;
        this.btnSave.FlatAppearance.BorderColor = Color.White;
        this.btnSave.FlatAppearance.BorderSize = 0;
        this.btnSave.FlatAppearance.MouseDownBackColor = Color.White;
        this.btnSave.FlatAppearance.MouseOverBackColor = Color.White;
        this.btnSave.FlatStyle = FlatStyle.Flat;
        this.btnSave.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69115931));
        this.btnSave.Location = new Point(633, 10);
        this.btnSave.Margin = new Padding(4);
        this.btnSave.Name = ResourceStrings.ResolveString(-69115919);
        this.btnSave.Size = new Size(78, 48);
        this.btnSave.TabIndex = 15;
        this.btnSave.UseVisualStyleBackColor = true;
        this.btnSave.Click += new EventHandler(this.SaveChanges);
        // 
        // btnCancel
        // 
        this.btnCancel.AccessibleDescription = ResourceStrings.ResolveString(-69120244);
        this.btnCancel.Cursor = Cursors.Hand;
        this.btnCancel.FlatAppearance.BorderSize = 0;
        this.btnCancel.FlatAppearance.MouseDownBackColor = Color.White;
        this.btnCancel.FlatAppearance.MouseOverBackColor = Color.White;
        this.btnCancel.FlatStyle = FlatStyle.Flat;
        this.btnCancel.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69122419));
        this.btnCancel.Location = new Point(730, 10);
        this.btnCancel.Margin = new Padding(4);
        this.btnCancel.Name = ResourceStrings.ResolveString(-69122405);
        this.btnCancel.Size = new Size(81, 48);
        this.btnCancel.TabIndex = 16;
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new EventHandler(this.Cancel);
        // 
        // lblTitle
        // 
        this.lblTitle.AutoSize = true;
        this.lblTitle.Font = new Font(ResourceStrings.ResolveString(-69121977), 24F, FontStyle.Bold, GraphicsUnit.Pixel);
        this.lblTitle.Location = new Point(24, 21);
        this.lblTitle.Name = ResourceStrings.ResolveString(-69121700);
        this.lblTitle.Size = new Size(384, 29);
        this.lblTitle.TabIndex = 0;
        this.lblTitle.Text = ResourceStrings.ResolveString(-69125603);
        // 
        // pnlHeader
        // 
        this.pnlHeader.BackColor = Color.White;
        this.pnlHeader.Controls.Add(this.lblTitle);
        this.pnlHeader.Location = new Point(0, -2);
        this.pnlHeader.Name = ResourceStrings.ResolveString(-69125381);
        this.pnlHeader.Size = new Size(726, 69);
        this.pnlHeader.TabIndex = 26;
        // 
        // pnlFooter
        // 
        this.pnlFooter.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.pnlFooter.BackColor = Color.White;
        this.pnlFooter.Controls.Add(this.btnCancel);
        this.pnlFooter.Controls.Add(this.btnSave);
        this.pnlFooter.Location = new Point(-100, 657);
        this.pnlFooter.Name = ResourceStrings.ResolveString(-69125430);
        this.pnlFooter.Size = new Size(826, 63);
        this.pnlFooter.TabIndex = 27;
        // 
        // pbMenu
        // 
        this.pbMenu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.pbMenu.BackColor = Color.FromArgb(243, 242, 241);
        this.pbMenu.Controls.Add(this.lbxPositions);
        this.pbMenu.Controls.Add(this.lblPositions);
        this.pbMenu.Location = new Point(0, 163);
        this.pbMenu.Margin = new Padding(2);
        this.pbMenu.Name = ResourceStrings.ResolveString(-69125468);
        this.pbMenu.Size = new Size(237, 320);
        this.pbMenu.TabIndex = 28;
        // 
        // lbxPositions
        // 
        this.lbxPositions.Font = new Font(ResourceStrings.ResolveString(-69121977), 16F, FontStyle.Regular, GraphicsUnit.Point, 238);
        this.lbxPositions.FormattingEnabled = true;
        this.lbxPositions.ItemHeight = 25;
        this.lbxPositions.Location = new Point(26, 64);
        this.lbxPositions.Name = ResourceStrings.ResolveString(-69125451);
        this.lbxPositions.Size = new Size(184, 229);
        this.lbxPositions.TabIndex = 3;
        this.lbxPositions.SelectedIndexChanged += new EventHandler(this.SelectedPositionDocumentView);
        // 
        // nmSelective
        // 
        this.nmSelective.Enabled = false;
        this.nmSelective.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.nmSelective.Location = new Point(169, 65);
        this.nmSelective.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
        this.nmSelective.Name = ResourceStrings.ResolveString(-69125499);
        this.nmSelective.Size = new Size(50, 23);
        this.nmSelective.TabIndex = 26;
        this.nmSelective.ValueChanged += new EventHandler(this.nmSelective_ValueChanged);
        // 
        // pnlInsert
        // 
        this.pnlInsert.BackColor = SystemColors.Control;
        this.pnlInsert.Controls.Add(this.chbInsert);
        this.pnlInsert.Controls.Add(this.chbExistingFrame);
        this.pnlInsert.Location = new Point(0, 73);
        this.pnlInsert.Name = ResourceStrings.ResolveString(-69125486);
        this.pnlInsert.Size = new Size(726, 85);
        this.pnlInsert.TabIndex = 29;
        // 
        // chbExistingFrame
        // 
        this.chbExistingFrame.Appearance = Appearance.Button;
        this.chbExistingFrame.BackColor = Color.FromArgb(243, 242, 241);
        this.chbExistingFrame.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbExistingFrame.FlatAppearance.BorderSize = 0;
        this.chbExistingFrame.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbExistingFrame.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbExistingFrame.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbExistingFrame.FlatStyle = FlatStyle.Flat;
        this.chbExistingFrame.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Bold, GraphicsUnit.Pixel);
        this.chbExistingFrame.ImageAlign = ContentAlignment.MiddleLeft;
        this.chbExistingFrame.ImageIndex = 0;
        this.chbExistingFrame.ImageList = this.imlCheck;
        this.chbExistingFrame.Location = new Point(19, 34);
        this.chbExistingFrame.Name = ResourceStrings.ResolveString(-69125778);
        this.chbExistingFrame.Size = new Size(641, 48);
        this.chbExistingFrame.TabIndex = 0;
        this.chbExistingFrame.Text = ResourceStrings.ResolveString(-69125767);
        this.chbExistingFrame.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbExistingFrame.UseVisualStyleBackColor = false;
        this.chbExistingFrame.CheckedChanged += new EventHandler(this.ExtendedSettings);
        // 
        // imlCheck
        // 
        this.imlCheck.ImageStream = (ImageListStreamer)resources.GetObject(ResourceStrings.ResolveString(-69121287));
        this.imlCheck.TransparentColor = Color.Transparent;
        this.imlCheck.Images.SetKeyName(0, ResourceStrings.ResolveString(-69117016));
        this.imlCheck.Images.SetKeyName(1, ResourceStrings.ResolveString(-69117042));
        // 
        // lblPage
        // 
        this.lblPage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.lblPage.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.lblPage.ForeColor = Color.Black;
        this.lblPage.Location = new Point(23, 10);
        this.lblPage.Name = ResourceStrings.ResolveString(-69125722);
        this.lblPage.Size = new Size(180, 18);
        this.lblPage.TabIndex = 28;
        this.lblPage.Text = ResourceStrings.ResolveString(-69125709);
        // 
        // pnlPage
        // 
        this.pnlPage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.pnlPage.BackColor = Color.FromArgb(243, 242, 241);
        this.pnlPage.Controls.Add(this.rbAll);
        this.pnlPage.Controls.Add(this.rbSelective);
        this.pnlPage.Controls.Add(this.rbFirstPage);
        this.pnlPage.Controls.Add(this.nmSelective);
        this.pnlPage.Controls.Add(this.lblPage);
        this.pnlPage.Location = new Point(0, 487);
        this.pnlPage.Margin = new Padding(2);
        this.pnlPage.Name = ResourceStrings.ResolveString(-69125742);
        this.pnlPage.Size = new Size(237, 164);
        this.pnlPage.TabIndex = 30;
        // 
        // rbAll
        // 
        this.rbAll.Appearance = Appearance.Button;
        this.rbAll.BackColor = Color.FromArgb(243, 242, 241);
        this.rbAll.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.rbAll.FlatAppearance.BorderSize = 0;
        this.rbAll.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.rbAll.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.rbAll.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.rbAll.FlatStyle = FlatStyle.Flat;
        this.rbAll.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.rbAll.ImageAlign = ContentAlignment.MiddleLeft;
        this.rbAll.ImageIndex = 0;
        this.rbAll.ImageList = this.imlRadio;
        this.rbAll.Location = new Point(22, 90);
        this.rbAll.Name = ResourceStrings.ResolveString(-69126033);
        this.rbAll.Size = new Size(172, 30);
        this.rbAll.TabIndex = 31;
        this.rbAll.TabStop = true;
        this.rbAll.Text = ResourceStrings.ResolveString(-69126019);
        this.rbAll.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbAll.UseVisualStyleBackColor = false;
        this.rbAll.CheckedChanged += new EventHandler(this.SelectPageOfPosition);
        // 
        // imlRadio
        // 
        this.imlRadio.ImageStream = (ImageListStreamer)resources.GetObject(ResourceStrings.ResolveString(-69116981));
        this.imlRadio.TransparentColor = Color.Transparent;
        this.imlRadio.Images.SetKeyName(0, ResourceStrings.ResolveString(-69117394));
        this.imlRadio.Images.SetKeyName(1, ResourceStrings.ResolveString(-69117439));
        // 
        // rbSelective
        // 
        this.rbSelective.Appearance = Appearance.Button;
        this.rbSelective.BackColor = Color.FromArgb(243, 242, 241);
        this.rbSelective.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.rbSelective.FlatAppearance.BorderSize = 0;
        this.rbSelective.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.rbSelective.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.rbSelective.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.rbSelective.FlatStyle = FlatStyle.Flat;
        this.rbSelective.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.rbSelective.ImageAlign = ContentAlignment.MiddleLeft;
        this.rbSelective.ImageIndex = 0;
        this.rbSelective.ImageList = this.imlRadio;
        this.rbSelective.Location = new Point(22, 60);
        this.rbSelective.Name = ResourceStrings.ResolveString(-69126064);
        this.rbSelective.Size = new Size(141, 30);
        this.rbSelective.TabIndex = 30;
        this.rbSelective.TabStop = true;
        this.rbSelective.Text = ResourceStrings.ResolveString(-69126112);
        this.rbSelective.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbSelective.UseVisualStyleBackColor = false;
        this.rbSelective.CheckedChanged += new EventHandler(this.SelectPageOfPosition);
        // 
        // rbFirstPage
        // 
        this.rbFirstPage.Appearance = Appearance.Button;
        this.rbFirstPage.BackColor = Color.FromArgb(243, 242, 241);
        this.rbFirstPage.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.rbFirstPage.FlatAppearance.BorderSize = 0;
        this.rbFirstPage.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.rbFirstPage.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.rbFirstPage.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.rbFirstPage.FlatStyle = FlatStyle.Flat;
        this.rbFirstPage.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.rbFirstPage.ImageAlign = ContentAlignment.MiddleLeft;
        this.rbFirstPage.ImageIndex = 0;
        this.rbFirstPage.ImageList = this.imlRadio;
        this.rbFirstPage.Location = new Point(22, 30);
        this.rbFirstPage.Name = ResourceStrings.ResolveString(-69126129);
        this.rbFirstPage.Size = new Size(201, 30);
        this.rbFirstPage.TabIndex = 29;
        this.rbFirstPage.TabStop = true;
        this.rbFirstPage.Text = ResourceStrings.ResolveString(-69126114);
        this.rbFirstPage.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbFirstPage.UseVisualStyleBackColor = true;
        this.rbFirstPage.CheckedChanged += new EventHandler(this.SelectPageOfPosition);
        // 
        // pnlContent
        // 
        this.pnlContent.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.pnlContent.BackColor = Color.FromArgb(243, 242, 241);
        this.pnlContent.Controls.Add(this.chbOwnText);
        this.pnlContent.Controls.Add(this.chbNotAfter);
        this.pnlContent.Controls.Add(this.chbIssuerDN);
        this.pnlContent.Controls.Add(this.chbSubjectDN);
        this.pnlContent.Controls.Add(this.chbCommonName);
        this.pnlContent.Controls.Add(this.lblContent);
        this.pnlContent.Controls.Add(this.txtOwnText);
        this.pnlContent.Controls.Add(this.btnAddPhoto);
        this.pnlContent.Controls.Add(this.chbPhoto);
        this.pnlContent.Controls.Add(this.chbSignatureDateTime);
        this.pnlContent.Controls.Add(this.chbSerialNumber);
        this.pnlContent.Location = new Point(241, 488);
        this.pnlContent.Margin = new Padding(2);
        this.pnlContent.Name = ResourceStrings.ResolveString(-69125899);
        this.pnlContent.Size = new Size(485, 163);
        this.pnlContent.TabIndex = 31;
        // 
        // chbOwnText
        // 
        this.chbOwnText.Appearance = Appearance.Button;
        this.chbOwnText.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbOwnText.FlatAppearance.BorderSize = 0;
        this.chbOwnText.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbOwnText.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbOwnText.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbOwnText.FlatStyle = FlatStyle.Flat;
        this.chbOwnText.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbOwnText.ImageIndex = 0;
        this.chbOwnText.ImageList = this.imlCheck;
        this.chbOwnText.Location = new Point(297, 30);
        this.chbOwnText.Name = ResourceStrings.ResolveString(-69125946);
        this.chbOwnText.Size = new Size(117, 30);
        this.chbOwnText.TabIndex = 41;
        this.chbOwnText.Text = ResourceStrings.ResolveString(-69125934);
        this.chbOwnText.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbOwnText.UseVisualStyleBackColor = true;
        this.chbOwnText.CheckedChanged += new EventHandler(this.ButtonForOwnText);
        // 
        // chbNotAfter
        // 
        this.chbNotAfter.Appearance = Appearance.Button;
        this.chbNotAfter.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbNotAfter.FlatAppearance.BorderSize = 0;
        this.chbNotAfter.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbNotAfter.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbNotAfter.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbNotAfter.FlatStyle = FlatStyle.Flat;
        this.chbNotAfter.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbNotAfter.ImageIndex = 0;
        this.chbNotAfter.ImageList = this.imlCheck;
        this.chbNotAfter.Location = new Point(174, 90);
        this.chbNotAfter.Name = ResourceStrings.ResolveString(-69125970);
        this.chbNotAfter.Size = new Size(106, 30);
        this.chbNotAfter.TabIndex = 40;
        this.chbNotAfter.Text = ResourceStrings.ResolveString(-69125953);
        this.chbNotAfter.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbNotAfter.UseVisualStyleBackColor = true;
        this.chbNotAfter.CheckedChanged += new EventHandler(this.NotAfter);
        // 
        // chbIssuerDN
        // 
        this.chbIssuerDN.Appearance = Appearance.Button;
        this.chbIssuerDN.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbIssuerDN.FlatAppearance.BorderSize = 0;
        this.chbIssuerDN.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbIssuerDN.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbIssuerDN.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbIssuerDN.FlatStyle = FlatStyle.Flat;
        this.chbIssuerDN.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbIssuerDN.ImageIndex = 0;
        this.chbIssuerDN.ImageList = this.imlCheck;
        this.chbIssuerDN.Location = new Point(174, 60);
        this.chbIssuerDN.Name = ResourceStrings.ResolveString(-69126008);
        this.chbIssuerDN.Size = new Size(106, 30);
        this.chbIssuerDN.TabIndex = 39;
        this.chbIssuerDN.Text = ResourceStrings.ResolveString(-69125991);
        this.chbIssuerDN.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbIssuerDN.UseVisualStyleBackColor = true;
        this.chbIssuerDN.CheckedChanged += new EventHandler(this.IssuerDN);
        // 
        // chbSubjectDN
        // 
        this.chbSubjectDN.Appearance = Appearance.Button;
        this.chbSubjectDN.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbSubjectDN.FlatAppearance.BorderSize = 0;
        this.chbSubjectDN.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbSubjectDN.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbSubjectDN.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbSubjectDN.FlatStyle = FlatStyle.Flat;
        this.chbSubjectDN.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbSubjectDN.ImageIndex = 0;
        this.chbSubjectDN.ImageList = this.imlCheck;
        this.chbSubjectDN.Location = new Point(174, 30);
        this.chbSubjectDN.Name = ResourceStrings.ResolveString(-69124246);
        this.chbSubjectDN.Size = new Size(117, 30);
        this.chbSubjectDN.TabIndex = 38;
        this.chbSubjectDN.Text = ResourceStrings.ResolveString(-69124284);
        this.chbSubjectDN.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbSubjectDN.UseVisualStyleBackColor = true;
        this.chbSubjectDN.CheckedChanged += new EventHandler(this.DistinguishedSubjectNameDN);
        // 
        // chbCommonName
        // 
        this.chbCommonName.Appearance = Appearance.Button;
        this.chbCommonName.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbCommonName.FlatAppearance.BorderSize = 0;
        this.chbCommonName.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbCommonName.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbCommonName.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbCommonName.FlatStyle = FlatStyle.Flat;
        this.chbCommonName.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbCommonName.ImageIndex = 0;
        this.chbCommonName.ImageList = this.imlCheck;
        this.chbCommonName.Location = new Point(11, 30);
        this.chbCommonName.Name = ResourceStrings.ResolveString(-69124266);
        this.chbCommonName.Size = new Size(137, 30);
        this.chbCommonName.TabIndex = 37;
        this.chbCommonName.Text = ResourceStrings.ResolveString(-69124319);
        this.chbCommonName.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbCommonName.UseVisualStyleBackColor = true;
        this.chbCommonName.CheckedChanged += new EventHandler(this.CustomSerialNumber);
        // 
        // lblContent
        // 
        this.lblContent.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.lblContent.ForeColor = Color.Black;
        this.lblContent.Location = new Point(16, 10);
        this.lblContent.Name = ResourceStrings.ResolveString(-69124301);
        this.lblContent.Size = new Size(325, 17);
        this.lblContent.TabIndex = 36;
        this.lblContent.Text = ResourceStrings.ResolveString(-69124340);
        // 
        // txtOwnText
        // 
        this.txtOwnText.Font = new Font(ResourceStrings.ResolveString(-69121977), 12F, FontStyle.Regular, GraphicsUnit.Point, 238);
        this.txtOwnText.Location = new Point(306, 60);
        this.txtOwnText.Multiline = true;
        this.txtOwnText.Name = ResourceStrings.ResolveString(-69124177);
        this.txtOwnText.Size = new Size(165, 88);
        this.txtOwnText.TabIndex = 35;
        // 
        // btnAddPhoto
        // 
        this.btnAddPhoto.AccessibleDescription = ResourceStrings.ResolveString(-69116576);
        this.btnAddPhoto.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btnAddPhoto.Cursor = Cursors.Hand;
        this.btnAddPhoto.FlatAppearance.BorderSize = 0;
        this.btnAddPhoto.FlatAppearance.MouseDownBackColor = Color.White;
        this.btnAddPhoto.FlatAppearance.MouseOverBackColor = Color.White;
        this.btnAddPhoto.FlatStyle = FlatStyle.Flat;
        this.btnAddPhoto.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
        this.btnAddPhoto.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69116419));
        this.btnAddPhoto.Location = new Point(106, 125);
        this.btnAddPhoto.Name = ResourceStrings.ResolveString(-69116450);
        this.btnAddPhoto.Size = new Size(75, 23);
        this.btnAddPhoto.TabIndex = 34;
        this.btnAddPhoto.UseVisualStyleBackColor = true;
        this.btnAddPhoto.Click += new EventHandler(this.ClickToAddPhoto);
        // 
        // chbPhoto
        // 
        this.chbPhoto.Appearance = Appearance.Button;
        this.chbPhoto.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbPhoto.FlatAppearance.BorderSize = 0;
        this.chbPhoto.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbPhoto.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbPhoto.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbPhoto.FlatStyle = FlatStyle.Flat;
        this.chbPhoto.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbPhoto.ImageIndex = 0;
        this.chbPhoto.ImageList = this.imlCheck;
        this.chbPhoto.Location = new Point(10, 120);
        this.chbPhoto.Name = ResourceStrings.ResolveString(-69124165);
        this.chbPhoto.Size = new Size(104, 30);
        this.chbPhoto.TabIndex = 33;
        this.chbPhoto.Text = ResourceStrings.ResolveString(-69124213);
        this.chbPhoto.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbPhoto.UseVisualStyleBackColor = true;
        this.chbPhoto.CheckedChanged += new EventHandler(this.CheckPhoto);
        // 
        // chbSignatureDateTime
        // 
        this.chbSignatureDateTime.Appearance = Appearance.Button;
        this.chbSignatureDateTime.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbSignatureDateTime.FlatAppearance.BorderSize = 0;
        this.chbSignatureDateTime.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbSignatureDateTime.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbSignatureDateTime.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbSignatureDateTime.FlatStyle = FlatStyle.Flat;
        this.chbSignatureDateTime.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbSignatureDateTime.ImageIndex = 0;
        this.chbSignatureDateTime.ImageList = this.imlCheck;
        this.chbSignatureDateTime.Location = new Point(11, 90);
        this.chbSignatureDateTime.Name = ResourceStrings.ResolveString(-69124198);
        this.chbSignatureDateTime.Size = new Size(180, 30);
        this.chbSignatureDateTime.TabIndex = 32;
        this.chbSignatureDateTime.Text = ResourceStrings.ResolveString(-69124494);
        this.chbSignatureDateTime.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbSignatureDateTime.UseVisualStyleBackColor = true;
        this.chbSignatureDateTime.CheckedChanged += new EventHandler(this.ButtonForSignatureDateTime);
        // 
        // chbSerialNumber
        // 
        this.chbSerialNumber.Appearance = Appearance.Button;
        this.chbSerialNumber.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbSerialNumber.FlatAppearance.BorderSize = 0;
        this.chbSerialNumber.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbSerialNumber.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbSerialNumber.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbSerialNumber.FlatStyle = FlatStyle.Flat;
        this.chbSerialNumber.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        this.chbSerialNumber.ImageIndex = 0;
        this.chbSerialNumber.ImageList = this.imlCheck;
        this.chbSerialNumber.Location = new Point(10, 60);
        this.chbSerialNumber.Name = ResourceStrings.ResolveString(-69124575);
        this.chbSerialNumber.Size = new Size(137, 30);
        this.chbSerialNumber.TabIndex = 31;
        this.chbSerialNumber.Text = ResourceStrings.ResolveString(-69124546);
        this.chbSerialNumber.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbSerialNumber.UseVisualStyleBackColor = true;
        this.chbSerialNumber.CheckedChanged += new EventHandler(this.SerialNumber);
        // 
        // chbInsert
        // 
        this.chbInsert.Appearance = Appearance.Button;
        this.chbInsert.BackColor = Color.FromArgb(243, 242, 241);
        this.chbInsert.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.chbInsert.FlatAppearance.BorderSize = 0;
        this.chbInsert.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.chbInsert.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.chbInsert.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.chbInsert.FlatStyle = FlatStyle.Flat;
        this.chbInsert.Font = new Font(ResourceStrings.ResolveString(-69121977), 14F, FontStyle.Bold, GraphicsUnit.Pixel);
        this.chbInsert.ImageAlign = ContentAlignment.MiddleLeft;
        this.chbInsert.ImageIndex = 0;
        this.chbInsert.ImageList = this.imlCheck;
        this.chbInsert.Location = new Point(19, 1);
        this.chbInsert.Name = ResourceStrings.ResolveString(-69124598);
        this.chbInsert.Size = new Size(641, 48);
        this.chbInsert.TabIndex = 1;
        this.chbInsert.Text = ResourceStrings.ResolveString(-69124371);
        this.chbInsert.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.chbInsert.UseVisualStyleBackColor = false;
        this.chbInsert.CheckedChanged += new EventHandler(this.ButtonForInsertionOfTheSignature);
        // 
        // HelpDialog
        // 
        this.AutoScaleMode = AutoScaleMode.None;
        this.BackColor = Color.White;
        this.ClientSize = new Size(724, 721);
        this.Controls.Add(this.pnlContent);
        this.Controls.Add(this.pnlPage);
        this.Controls.Add(this.pnlInsert);
        this.Controls.Add(this.pbMenu);
        this.Controls.Add(this.pnlFooter);
        this.Controls.Add(this.pnlHeader);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = ResourceStrings.ResolveString(-69124436);
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = ResourceStrings.ResolveString(-69124436);
        this.FormClosed += new FormClosedEventHandler(this.SettingsFormClosed);
        this.Load += new EventHandler(this.FormLoad);
        this.pnlHeader.ResumeLayout(false);
        this.pnlHeader.PerformLayout();
        this.pnlFooter.ResumeLayout(false);
        this.pbMenu.ResumeLayout(false);
        ((ISupportInitialize)this.nmSelective).EndInit();
        this.pnlInsert.ResumeLayout(false);
        this.pnlPage.ResumeLayout(false);
        this.pnlContent.ResumeLayout(false);
        this.pnlContent.PerformLayout();
        this.ResumeLayout(false);
    }
}
