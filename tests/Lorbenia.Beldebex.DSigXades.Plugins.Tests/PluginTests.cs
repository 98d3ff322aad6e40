using System;
using System.IO;
using System.Reflection;
using Lorbenia.Beldebex.DSigXades.Plugins;
using Xunit;

namespace Lorbenia.Beldebex.DSigXades.Plugins.Tests
{
    /// <summary>
    /// The COM factories of the PDF (035) and TXT (037) plug-ins, as the bridges call them before
    /// XadesSig/XadesBpSig.AddObject. Their Main classes and visualizers are WPF and don't load
    /// under Mono (a WPF-typed field fails the type load), so only the factories are run here.
    /// </summary>
    public class PluginTests
    {
        const string Fmt = "http://www.lorbenia.sk/format";

        /// <summary>
        /// In PdfSharp a version of 14 is PDF 1.4. Setting a user password encrypts the file.
        /// </summary>
        static string Pdf(int version = 14, string userPassword = null)
        {
            var doc = new PdfSharp.Pdf.PdfDocument();
            doc.Version = version;
            doc.AddPage();
            if (userPassword != null)
                doc.SecuritySettings.UserPassword = userPassword;
            var ms = new MemoryStream();
            doc.Save(ms, false);
            return Convert.ToBase64String(ms.ToArray());
        }

        [Fact]
        public void TxtPlugin_creates_the_object_to_sign()
        {
            var plugin = new TxtPlugin();
            var obj = Assert.IsType<TxtObject>(plugin.CreateObject("text1", "Popis", "Dobrý deň", Fmt));
            Assert.Equal(new[] { "text1", "Popis", "Dobrý deň", Fmt }, new[] { obj.ObjectId, obj.ObjectDescription, obj.SourceTxt, obj.ObjectFormatIdentifier });
            // Success leaves ErrorMessage empty rather than null.
            Assert.Equal("", plugin.ErrorMessage);
        }

        [Fact]
        public void TxtBpPlugin_makes_a_container_path_and_a_reference_id()
        {
            // The leading backslash is dropped and backslashes become slashes.
            var obj = Assert.IsType<TxtBpObject>(new TxtBpPlugin().CreateObject(@"\docs\a.txt", "Popis", "Ahoj", null));
            Assert.Equal("docs/a.txt", obj.ObjectId);
            // The id is "Reference-Id-" plus a 36-character GUID.
            Assert.Matches("^Reference-Id-[0-9a-f-]{36}$", obj.ReferenceId);
        }

        [Fact]
        public void PdfPlugins_create_the_objects_to_sign()
        {
            string pdf = Pdf();
            var obj = Assert.IsType<PdfObject>(new PdfPlugin().CreateObject("dok", "Dokument", pdf, "", Fmt, RequiredConformanceLevel.e_Level1B, true));
            Assert.Equal(RequiredConformanceLevel.e_Level1B, obj.ReqLevel);
            Assert.True(obj.Convert);
            // Same checks that the Base64 string instance is kept, not decoded and re-encoded.
            Assert.Same(pdf, obj.SourcePdfBase64);

            // as the bridges call it: the level enum is taken from CheckPDFACompliance and parsed by name
            var args = new object[] { @"\dir\dok.pdf", "Dokument", pdf, "", "", 8, false };
            // Slot 5 holds the level; the int placed there is replaced by an enum of the parameter
            // type the plug-in itself declares.
            args[5] = Enum.Parse(typeof(PdfBpPlugin).GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType, "e_Level3U");
            // InvokeMember binds on the runtime argument types, as a late-bound caller does.
            var bp = Assert.IsType<PdfBpObject>(typeof(PdfBpPlugin).InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, new PdfBpPlugin(), args));
            Assert.Equal("dir/dok.pdf", bp.ObjectId);
            Assert.Equal(RequiredConformanceLevel.e_Level3U, bp.ReqLevel);
            Assert.Matches("^Reference-Id-[0-9a-f-]{36}$", bp.ReferenceId);
        }

        [Theory]
        [InlineData("txt", "1text", "Popis", "Ahoj", Fmt)]        // not an XML Id
        [InlineData("txt", "text", "", "Ahoj", Fmt)]              // no description
        [InlineData("txt", "text", "Popis", "A\u0001", Fmt)]      // text XML can't carry
        [InlineData("txt", "text", "Popis", "Ahoj", "no uri")]
        [InlineData("txtBp", "META-INF", "Popis", "Ahoj", Fmt)]
        [InlineData("txtBp", "a.txt", "Popis", "A\u0001", Fmt)]
        [InlineData("txtBp", "a.txt", "Popis", "Ahoj", "no uri")]
        [InlineData("pdf", "1dok", "Popis", null, Fmt)]
        [InlineData("pdf", "dok", "", null, Fmt)]
        [InlineData("pdf", "dok", "Popis", null, "no uri")]
        [InlineData("pdfBp", "META-INF/a.pdf", "Popis", null, Fmt)]
        [InlineData("pdfBp", "a.pdf", "Popis", null, "no uri")]
        public void Factories_refuse_invalid_arguments(string kind, string id, string description, string text, string format)
        {
            object obj;
            string error;
            switch (kind)
            {
                case "txt": var t = new TxtPlugin(); obj = t.CreateObject(id, description, text, format); error = t.ErrorMessage; break;
                case "txtBp": var tb = new TxtBpPlugin(); obj = tb.CreateObject(id, description, text, format); error = tb.ErrorMessage; break;
                // Pdf() is a valid document, so only the id, description or format can cause the
                // refusal; text is unused here.
                case "pdf": var p = new PdfPlugin(); obj = p.CreateObject(id, description, Pdf(), "", format, RequiredConformanceLevel.e_None, false); error = p.ErrorMessage; break;
                default: var pb = new PdfBpPlugin(); obj = pb.CreateObject(id, description, Pdf(), "", format, RequiredConformanceLevel.e_None, false); error = pb.ErrorMessage; break;
            }
            // A refusal returns null and sets a non-empty ErrorMessage.
            Assert.Null(obj);
            Assert.NotEmpty(error);
        }

        [Theory]
        [InlineData(false, 14, null, RequiredConformanceLevel.e_None, 0)]
        [InlineData(false, 14, null, RequiredConformanceLevel.e_Level1B, -4)]   // not PDF/A
        [InlineData(false, 14, null, RequiredConformanceLevel.e_Level2B, -1)]   // the XAdES signer knows PDF/A-1 only
        [InlineData(true, 15, null, RequiredConformanceLevel.e_None, -5)]       // header not accepted
        [InlineData(true, 14, "tajne", RequiredConformanceLevel.e_None, -3)]    // wrong password
        public void CheckPDFACompliance_gives_the_codes_the_bridges_report(bool bp, int version, string userPassword, RequiredConformanceLevel level, int expected)
        {
            string pdf = Pdf(version, userPassword);
            // A wrong password is passed only for the encrypted file; an unencrypted one gets "".
            string password = userPassword == null ? "" : "zle";
            int code;
            string error;
            if (bp)
            {
                var plugin = new PdfBpPlugin();
                code = plugin.CheckPDFACompliance(pdf, password, level);
                error = plugin.ErrorMessage;
            }
            else
            {
                var plugin = new PdfPlugin();
                code = plugin.CheckPDFACompliance(pdf, password, level);
                error = plugin.ErrorMessage;
            }
            Assert.Equal(expected, code);
            // ErrorMessage is empty exactly when the code is 0.
            Assert.Equal(expected == 0, error == "");
        }

        [Theory]
        [InlineData(false, RequiredConformanceLevel.e_Level1B)]
        [InlineData(true, RequiredConformanceLevel.e_Level2U)]
        public void ConvertToPDFA_gives_a_PDF_that_passes_the_check(bool bp, RequiredConformanceLevel level)
        {
            if (bp)
            {
                var plugin = new PdfBpPlugin();
                Assert.Equal(0, plugin.ConvertToPDFA(Pdf(), "", level));
                // A fresh plug-in checks the output, so nothing left over from the conversion can
                // affect the result.
                Assert.Equal(0, new PdfBpPlugin().CheckPDFACompliance(plugin.ConvertedPDFA, "", level));
            }
            else
            {
                var plugin = new PdfPlugin();
                Assert.Equal(0, plugin.ConvertToPDFA(Pdf(), "", level));
                Assert.Equal(0, new PdfPlugin().CheckPDFACompliance(plugin.ConvertedPDFA, "", level));
            }
        }
    }
}
