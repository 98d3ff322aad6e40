using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Microsoft.Win32;

namespace Lorbenia.Beldebex.DViewerCore.Forms
{
    /// <summary>
    /// Okno vizualizacie XML dat: the data is transformed with the visualization (XSLT) named in
    /// visualizations.xml. TXT results, and those of a stylesheet whose output method is text, are
    /// shown as text, others (HTML, XHTML) in a browser. FO output is handed to the 602 form
    /// filler, which renders it.
    /// </summary>
    internal class frmFoForm : Form
    {
        // coclass of the 602 form filler (ZENMETO XML602Document)
        private const string fillerClsid = "{7AEAE12E-6741-43DD-8E2F-72C90C69D793}";

        private readonly string visualizationPath;
        private readonly string xmlData;
        private readonly string visualTransformType;
        private string outputMethod;

        public frmFoForm(string visualizationPath, string xmlData, string visualTransformType)
        {
            this.visualizationPath = visualizationPath;
            this.xmlData = xmlData;
            this.visualTransformType = (visualTransformType ?? "").ToUpper();
            Text = Path.GetFileNameWithoutExtension(visualizationPath);
            Width = 900;
            Height = 700;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// True when the form filler is registered on this machine.
        /// </summary>
        public bool CheckFillerExistence()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID\\" + fillerClsid))
            {
                return key != null;
            }
        }

        /// <summary>
        /// The XML transformed by the visualization file.
        /// </summary>
        public string Transform()
        {
            XmlDocument xsl = new XmlDocument() { XmlResolver = null };
            xsl.Load(visualizationPath);
            XmlNamespaceManager ns = new XmlNamespaceManager(xsl.NameTable);
            ns.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");
            XmlAttribute method = (XmlAttribute)xsl.SelectSingleNode("/xsl:stylesheet/xsl:output/@method | /xsl:transform/xsl:output/@method", ns);
            outputMethod = method == null ? "" : method.Value;
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(xsl);
            StringBuilder result = new StringBuilder();
            using (XmlReader xml = XmlReader.Create(new StringReader(xmlData), new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            using (StringWriter output = new StringWriter(result))
            {
                xslt.Transform(xml, null, output);
            }
            return result.ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string result = Transform();
            if (visualTransformType == "FO")
            {
                string foFile = Tools.SaveTmpFileUtf8(this, result, "fo");
                Process.Start(foFile);
                Close();
            }
            else if (visualTransformType == "TXT" || outputMethod == "text")
            {
                Controls.Add(new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = result });
            }
            else
            {
                Controls.Add(new WebBrowser() { Dock = DockStyle.Fill, DocumentText = result });
            }
        }
    }
}
