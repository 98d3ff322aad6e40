#pragma warning disable 1591

namespace ViewerControls {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// XmlTransformView
    /// </summary>
    internal sealed partial class XmlTransformView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        

        private string errorMessage = string.Empty;

        
        public XmlTransformView() {
            InitializeComponent();
            ApplyLocalization();
        }
        
        public string GetErrorMessage() {
            return errorMessage;
        }
        
        private void OnWrapToggleClicked(object sender, System.Windows.RoutedEventArgs args) {
            if (WrapToggleButton.Tag.ToString() == "lCu2JIbAxjDgvFeSG6gOZQ==") {
                this.XmlTextBox.TextWrapping = TextWrapping.Wrap;
                WrapToggleButton.Tag = "LLBeDk3CO9gaE5kdFWEGxg==";
                this.WrapToggleButton.Content = Localizer.upb("aoqdX/cfYTs8zoJFne21Ag==");
            } else {
                this.XmlTextBox.TextWrapping = TextWrapping.NoWrap;
                WrapToggleButton.Tag = "lCu2JIbAxjDgvFeSG6gOZQ==";
                this.WrapToggleButton.Content = Localizer.upb("VjB3RoSOFVeWzftYMbrrzg==");
            }
        }
        
        public bool TryTransform(string xml, string xslt) {
            string stage = "XML: ";
            try {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(xml);
                stage = "XSLT: ";
                doc.LoadXml(xslt);
            } catch (Exception ex) {
                errorMessage = "hbTOlwXvELWOd49GLMKRVdc17EVgwSSn9C9em1v8+MM=" + stage + "CPKzjrD++bBoi8ycWtqb5Q==" + ex.ToString();
                return false;
            }

            try {
                System.Xml.XmlTextReader readerXml = new System.Xml.XmlTextReader(xml, System.Xml.XmlNodeType.Element, null);
                readerXml.Normalization = true;
                readerXml.XmlResolver = null;

                System.Xml.XmlTextReader readerXslt = new System.Xml.XmlTextReader(xslt, System.Xml.XmlNodeType.Element, null);
                readerXslt.Normalization = true;
                readerXslt.XmlResolver = null;

                readerXml = new System.Xml.XmlTextReader(xml, System.Xml.XmlNodeType.Element, null);
                readerXml.Normalization = true;
                readerXml.XmlResolver = null;

                System.IO.StringWriter strWriter = new System.IO.StringWriter();

                System.Xml.Xsl.XslCompiledTransform trans = new System.Xml.Xsl.XslCompiledTransform();

                trans.Load(readerXslt);
                trans.Transform(readerXml, null, strWriter);
                string strMsg = strWriter.GetStringBuilder().ToString();

                try {
                    System.IO.StringWriter wtr = new System.IO.StringWriter();
                    System.Xml.XmlTextWriter writerF = new System.Xml.XmlTextWriter(wtr);

                    writerF.WriteStartElement("outMessage");
                    writerF.WriteString(strMsg);
                    writerF.WriteEndElement();
                    writerF.Close();

                    readerXml = new System.Xml.XmlTextReader(wtr.ToString(), System.Xml.XmlNodeType.Element, null);
                    readerXml.Normalization = true;
                    readerXml.XmlResolver = null;

                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.PreserveWhitespace = true;
                    doc.Load(readerXml);
                } catch (Exception ex) {
                    errorMessage = "out message respond: " + ex.ToString();
                    return false;
                }

                this.XmlTextBox.Text = strMsg;
            } catch (Exception ex) {
                errorMessage = "b5n/JS9V66mkt2PRFIIBKJKfSf/ipU3cvOy1LYb5ehs=" + ex.ToString();
                return false;
            }

            return true;
        }

        public void PrintText() {
            PrintDialog pd = new PrintDialog();
            pd.PageRangeSelection = PageRangeSelection.AllPages;
            pd.UserPageRangeEnabled = false;

            FlowDocument fd = new FlowDocument(new Paragraph(new Run(XmlTextBox.Text)));

            fd.PagePadding = new Thickness(50.0);
            fd.PageWidth = pd.PrintableAreaWidth;
            fd.PageHeight = pd.PrintableAreaHeight;
            fd.IsColumnWidthFlexible = false;
            fd.ColumnWidth = Double.PositiveInfinity;
            if ((bool) pd.ShowDialog()) {
                System.Windows.Documents.IDocumentPaginatorSource idocument = fd;
                pd.PrintDocument((idocument).DocumentPaginator, "DocumentViewer Printing");
            }
        }
        
        private void ApplyLocalization() {
            this.WrapToggleButton.Content = Localizer.upb("VjB3RoSOFVeWzftYMbrrzg==");
        }
        
    }
}

#pragma warning restore 1591
