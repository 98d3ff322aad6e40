using System.IO;
using System.Windows.Forms;
using pdftron.PDF;
using PdfSharp.Pdf;

/// <summary>
/// Tools of the PDF preview beside the one the viewer itself selects.
/// </summary>
public static class ViewerEnums
{
    public enum ToolOption
    {
        None
    }
}

/// <summary>
/// The PDF preview that the visible-signature layout (HelpDialog) embeds: a blank page of the size of
/// the position being laid out, on which the frame is drawn.
/// </summary>
public sealed class PdfPreviewForm : Form
{
    private readonly PDFViewCtrl viewer = new PDFViewCtrl { Dock = DockStyle.Fill };

    public PdfPreviewForm(Form owner)
    {
        Owner = owner;
        Controls.Add(viewer);
    }

    /// <summary>The document shown.</summary>
    public PDFDoc PdfViewCtrl()
    {
        return viewer.GetDoc();
    }

    /// <summary>Shows a blank page of the rectangle's size; name is the position's name.</summary>
    public bool Show(Rect rect, string name)
    {
        Text = name;
        PdfDocument blank = new PdfDocument();
        PdfPage page = blank.AddPage();
        page.Width = PdfSharp.Drawing.XUnit.FromPoint(rect.Width());
        page.Height = PdfSharp.Drawing.XUnit.FromPoint(rect.Height());
        using (MemoryStream pdf = new MemoryStream())
        {
            blank.Save(pdf, false);
            byte[] data = pdf.ToArray();
            viewer.SetDoc(new PDFDoc(data, data.Length));
        }
        return true;
    }

    /// <summary>Shows a blank A4 page; name is the position's name.</summary>
    public bool Show(string name)
    {
        return Show(new Rect(0, 0, 595, 842), name);
    }

    public void ChangeTool(PDFViewCtrl.ToolMode mode, ViewerEnums.ToolOption option)
    {
        viewer.SetToolMode(mode);
    }
}
