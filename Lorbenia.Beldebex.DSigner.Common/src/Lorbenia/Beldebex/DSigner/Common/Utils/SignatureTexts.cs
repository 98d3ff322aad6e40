/*
 * Loads localized signature texts and certificate shortcut definitions once, from an XML resource
 * embedded in this assembly. The static constructor runs before the first use of the class and
 * fills two public lists. Each entry keeps one value per language that LanguageReader recognizes.
 * GetSignatureText picks the entry named by the PADES visual-signature configuration and resolves
 * its text for the current language through SignatureTextType.GetData. Any failure during loading
 * is swallowed, so the lists can end up empty or only partly filled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public static class SignatureTexts
    {
        private static readonly string TrNS;
        public static List<SignatureTextType> SignatureTextList;
        public static List<ShortcutType> ShortcutList;

        static SignatureTexts()
        {
            // Namespace URI that XPath queries reach through the prefix translationTypes.
            TrNS = "urn:eid.hr:beldebex:certTranslationTypes";
            SignatureTextList = new List<SignatureTextType>();
            ShortcutList = new List<ShortcutType>();

            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                // Single throws if no resource name, or more than one, ends with the suffix; the
                // catch below absorbs that and leaves both lists empty.
                var resourcePath = assembly.GetManifestResourceNames()
                                                        .Single(str => str.EndsWith("SignatureTexts.xml"));
                if (string.IsNullOrWhiteSpace(resourcePath))
                {
                    throw new System.Exception("TODO: Could not find resource ClassLib.SignatureTexts.xml");
                }
                var textResources = default(string);

                using (var stream = new StreamReader(assembly.GetManifestResourceStream(resourcePath), encoding: Encoding.UTF8))
                {
                    textResources = stream.ReadToEnd();
                }
                if (textResources == null)
                {
                    throw new System.Exception("TODO: Could not read resource ClassLib.SignatureTexts.xml");
                }

                // This XmlTextReader constructor parses the string itself as an element fragment,
                // not as a file path or URL.
                XmlTextReader reader = new XmlTextReader(textResources, XmlNodeType.Element, null);
                reader.Normalization = true;

                var xDoc = new XmlDocument();
                xDoc.Load(reader);
                reader.Close();

                var nsmgr = new XmlNamespaceManager(xDoc.NameTable);
                nsmgr.AddNamespace("translationTypes", TrNS);

                foreach (XmlNode signatureText in xDoc.SelectNodes("//translationTypes:SignatureText", nsmgr))
                {
                    var data = new Dictionary<LanguageReader.SupportedLanguages, DataType>();
                    // A Translation without a lang attribute, or without a Name or Value child,
                    // throws NullReferenceException. A second Translation for the same language
                    // makes Dictionary.Add throw. Either way, loading stops at that point.
                    foreach (XmlNode translation in signatureText.SelectNodes("translationTypes:Translation", nsmgr))
                    {
                        // A Translation whose language ParseLanguage does not recognize is skipped
                        // silently.
                        if (LanguageReader.ParseLanguage(translation.Attributes["lang"].Value, out LanguageReader.SupportedLanguages lang))
                        {
                            data.Add(lang, new DataType()
                            {
                                Name = translation.SelectSingleNode("translationTypes:Name", nsmgr).InnerText,
                                Value = translation.SelectSingleNode("translationTypes:Value", nsmgr).InnerText
                            });
                        }
                    }
                    SignatureTextList.Add(new SignatureTextType()
                    {
                        Id = signatureText.SelectSingleNode("translationTypes:Id", nsmgr).InnerText,
                        Data = data
                    });
                }

                // Shortcuts are read only after all signature texts, so a failure while reading
                // texts also leaves ShortcutList empty.
                foreach (XmlNode shortcut in xDoc.SelectNodes("//translationTypes:Shortcut", nsmgr))
                {
                    var description = new Dictionary<LanguageReader.SupportedLanguages, string>();
                    foreach (XmlNode desc in shortcut.SelectNodes("translationTypes:Description", nsmgr))
                    {
                        if (LanguageReader.ParseLanguage(desc.Attributes["lang"].Value, out LanguageReader.SupportedLanguages lang))
                        {
                            description.Add(lang, desc.InnerText);
                        }
                    }
                    ShortcutList.Add(new ShortcutType()
                    {
                        Id = shortcut.SelectSingleNode("translationTypes:Id", nsmgr).InnerText,
                        Key = shortcut.SelectSingleNode("translationTypes:Key", nsmgr).InnerText,
                        Description = description,
                        PositionInCert = shortcut.SelectSingleNode("translationTypes:PositionInCert", nsmgr).InnerText,
                        Regex = shortcut.SelectSingleNode("translationTypes:Regex", nsmgr).InnerText,
                        SignatureDictionary = shortcut.SelectSingleNode("translationTypes:SignatureDictionary", nsmgr).InnerText
                    }) ;
                }
            }
            catch
            {
            }
        }

        public static string GetSignatureText()
        {
            // If several entries share the configured id, the first one in document order wins.
            var text = SignatureTextList.Where(st => st.Id == (ConfigReader.PadesSettings.VisualSignature.SignatureTextId))
                                                            .FirstOrDefault();

            // An id that is not found, or the ids DTCD-01 and DTCD-02, use the free text from
            // configuration. DTCD-03 gives an empty string. Any other id gives its translated
            // value.
            if (text == null || text.Id == "DTCD-01" || text.Id == "DTCD-02")
            {
                return ConfigReader.PadesSettings.VisualSignature.Text;
            }
            else if (text == null || text.Id == "DTCD-03")
            { 
                return string.Empty; 
            }
            else
            {
                return text.GetData().Value;
            }
        }

        public class DataType
        {
            public string Name;
            public string Value;
        }

        public class ShortcutType
        {
            /// <summary>Name of the frmPadesSetting checkbox that stands for the shortcut.</summary>
            public string Id;
            public string Key;
            public Dictionary<LanguageReader.SupportedLanguages, string> Description;
            public string PositionInCert;
            public string Regex;
            public string SignatureDictionary;
        }

        public class SignatureTextType
        {
            public string Id;
            public Dictionary<LanguageReader.SupportedLanguages, DataType> Data;

            /// <summary>
            /// Uses the current language when a translation exists for it, otherwise the default
            /// language. If neither is present, the indexer throws KeyNotFoundException.
            /// </summary>
            public DataType GetData()
            {
                if (!Data.ContainsKey(LanguageReader.CurrentLanguage))
                {
                    return Data[LanguageReader.DefaultLanguage];
                }
                return Data[LanguageReader.CurrentLanguage];
            }
        }
    }
}
