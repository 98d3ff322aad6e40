/*
 * Loads, edits and saves eDesk settings held in two stores: the reader settings object, serialized
 * to EDeskReaderConfiguration.SettingsFilePath, and values in an XML file that are found through
 * XPath attributes. LoadCurrentConfiguration builds an EDeskConfiguration, stores it as Model in
 * SingleItemView state and shows it. Saving and deleting later work on that stored Model, so a
 * load must come first. Reflection drives the XML side: properties of EDeskConfiguration flagged
 * with XmlDefinedConfigurationAttribute, on the property or on its type, are scanned for public
 * XPath-tagged properties declared on that type.
 */
using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Attributes;
using Lorbenia.eDesk.Tools.Dol;
using Lorbenia.eDesk.Tools.Helpers;
using Lorbenia.eDesk.Tools.Inf;
using Lorbenia.eDesk.Tools.Models;
using Lorbenia.eDesk.Tools.Views;
using Lorbenia.eDeskReader.Shared.Dol.Settings;
using Lorbenia.eDeskReader.Shared.Helpers;
using Lorbenia.eDeskReader.Shared.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Lorbenia.eDesk.Tools.Controllers
{
public class EDeskConfigurationController : BaseController<EDeskConfiguration>, IEDeskConfigurationController
{
private EDeskConfigurationView _view { get { return (EDeskConfigurationView)View; } }
    private readonly EDeskConfiguration _defaultConfiguration = new EDeskConfiguration(null);

    public EDeskConfigurationController(EDeskConfigurationView view) : base(view)
        {
        }

        /// <summary>
        /// Loads the configuration from filePath, stores it as the current Model and shows it.
        /// Exceptions are logged and rethrown, so the caller still sees the failure.
        /// </summary>
        public EDeskConfiguration LoadCurrentConfiguration(string filePath)
        {   
            try
            {
                var model = new EDeskConfigurationModel
                {
                    Data = LoadConfigurationFromFile(filePath),
                    State = MVC.Inf.StateMode.SingleItemView
                };

                Model = model;
                _view.ShowConfiguration(model);
                return model.Data;
            }
            catch (Exception ex)
            {
                WriteToTraceLog.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Reports the outcome as a bool instead of throwing. Any exception is logged, yields false
        /// and leaves Model.State unchanged.
        /// </summary>
        public bool SaveConfiguration()
        {
            try
            {
                // The reader settings are written first, and their folder is created if it is
                // missing. If the XML step below fails, this file has already been replaced.
                var content = SerializerHelper.SerializeObject(Model.Data.Reader);
                var folder = Path.GetDirectoryName(EDeskReaderConfiguration.SettingsFilePath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                File.WriteAllText(EDeskReaderConfiguration.SettingsFilePath, content);


                // The XML file is loaded once, all tagged values are applied in memory, and it is
                // saved once at the end.
                var doc = new XmlDocument();
                doc.Load(Model.Data.FilePath);
                foreach (var propertyInEDeskConfiguration in typeof(EDeskConfiguration).GetProperties().Where((p) => p.PropertyType.GetCustomAttributes(typeof(XmlDefinedConfigurationAttribute), false).Any() || p.GetCustomAttributes(typeof(XmlDefinedConfigurationAttribute), false).Any()))
                {
                    foreach (var prop in propertyInEDeskConfiguration.PropertyType.GetProperties(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public).Where((p) => p.GetCustomAttributes(typeof(XPathAttribute), false).Any()))
                    {
                        var attribute = prop.GetCustomAttributes(typeof(XPathAttribute), false).SingleOrDefault() as XPathAttribute;
                        if (attribute != null)
                        {
                            var node = doc.SelectSingleNode(attribute.XPath);
                            // An empty element has no text node, so an XPath such as /a/b/text()
                            // matches nothing. The path is then retried as /a/b, and the value is
                            // set through InnerText, which creates the text node. A null property
                            // value leaves the element untouched.
                            if (attribute.XPath.ToLower().EndsWith("/text()") && node == null)
                            {
                                node = doc.SelectSingleNode(attribute.XPath.Replace("/text()", ""));
                                var valueTmp = prop.GetValue(propertyInEDeskConfiguration.GetValue(Model.Data));
                                if (valueTmp != null)
                                {
                                    string value = Convert.ChangeType(valueTmp, typeof(string)).ToString();
                                    if (node.InnerText != value)
                                    {
                                        node.InnerText = value;
                                    }
                                }
                            }
                            else if (node != null)
                            {
                                // A node that was found, such as an attribute or text node, takes
                                // the value through Value, converted to a string with
                                // Convert.ChangeType.
                                string value = Convert.ChangeType(prop.GetValue(propertyInEDeskConfiguration.GetValue(Model.Data)), typeof(string)).ToString();
                                if (node.Value != value)
                                {
                                    node.Value = value;
                                }
                            }
                        }
                    }
                }
                doc.Save((Model.Data).FilePath);

                // Reached only after both files are written.
                Model.State = MVC.Inf.StateMode.Default;
                return true;
            }
            catch (Exception ex)
            {
                WriteToTraceLog.Exception(ex);
                return false;
            }  
        }


        /// <summary>
        /// Removes the first entry whose SenderID matches, then saves. If no entry matches, First
        /// throws and the empty catch ends the call with nothing saved. The result of
        /// SaveConfiguration is not checked.
        /// </summary>
        public void DeleteConfiguration(string senderID)
        {
            try
            {
                Model.Data.Reader.EDeskConfigurations.Remove(Model.Data.Reader.EDeskConfigurations.First((p) => p.SenderID == senderID));

                // The list is never left empty: deleting the last entry adds a blank one whose
                // output folder is DownloadedMessages under the common application data path.
                if (Model.Data.Reader.EDeskConfigurations.Count == 0)
                {
                    Model.Data.Reader.EDeskConfigurations.Add(new SingleEDeskConfiguration { OutputFolder = Path.Combine(Constants.EDeskReaderCommonApplicationDataPath, "DownloadedMessages") });
                }

                SaveConfiguration();
            }
            catch (Exception)
            {
            }
        }

        public bool ValidateConfiguration(EDeskConfiguration configuration)
        {

            // True only when every public string property declared directly on Reader and on
            // Logging is non-empty, and the tbSenderID text box, searched recursively in the view,
            // has text. The view must be a Windows Forms Control that contains that box, or the
            // cast or the [0] index throws.
            return !IsAnyNullOrEmpty(configuration.Reader)&& !IsAnyNullOrEmpty(configuration.Logging)&& !string.IsNullOrEmpty(((System.Windows.Forms.TextBox)((System.Windows.Forms.Control)(View)).Controls.Find("tbSenderID",true)[0]).Text);
        }

        public EDeskConfiguration LoadConfigurationFromFile(string filePath)
        {
            
            var configurationMap = new ExeConfigurationFileMap { ExeConfigFilename = filePath }; var configuration = ConfigurationManager.OpenMappedExeConfiguration(configurationMap, ConfigurationUserLevel.None);
            EDeskConfiguration retVal = new EDeskConfiguration(filePath);

            //Načtení Lorbenia.eDesk.Reader.Shared:EDeskReader.exe.config
            EDeskReaderConfiguration.ForceReloading();
            // Reader settings are reloaded before they are read. When Instance is null, a new
            // object with one default entry is used instead.
            retVal.Reader = EDeskReaderConfiguration.Instance ?? new EDeskReaderConfiguration
            {
                EDeskConfigurations = new BindingList<SingleEDeskConfiguration>
                {
                    new SingleEDeskConfiguration
                    {
                        OutputFolder = Path.Combine(Constants.EDeskReaderCommonApplicationDataPath, "DownloadedMessages")
                    }
                }
            };



            //Načtení XML definovaných nastavení
            foreach (var propertyInEDeskConfiguration in typeof(EDeskConfiguration).GetProperties().Where((p) => p.PropertyType.GetCustomAttributes(typeof(XmlDefinedConfigurationAttribute), false).Any() || p.GetCustomAttributes(typeof(XmlDefinedConfigurationAttribute), false).Any()))
            {
                // The file is reloaded for each flagged property. Each XPath-tagged property
                // receives node.Value, so its XPath should select an attribute or text node,
                // because an element's Value is null. A property whose node is missing keeps its
                // current value.
                XmlDocument doc = new XmlDocument();
                doc.Load(retVal.FilePath);
                foreach (var prop in propertyInEDeskConfiguration.PropertyType.GetProperties(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public).Where((p) => p.GetCustomAttributes(typeof(XPathAttribute), false).Any()))
                {
                    var attribute = prop.GetCustomAttributes(typeof(XPathAttribute), false).SingleOrDefault() as XPathAttribute;
                    if (attribute != null)
                    {
                        var node = doc.SelectSingleNode(attribute.XPath);
                        if (node != null)
                        {
                            // A string is passed here, so tagged properties must be string-typed,
                            // or SetValue throws.
                            prop.SetValue(propertyInEDeskConfiguration.GetValue(retVal), node.Value);
                        }
                    }
                }
            }
            return retVal;


        }


        /// <summary>
        /// Replaces an existing setting's XML only when its text differs. A missing setting is
        /// added, serialized as a string, only when the new value differs from the default, so
        /// defaults are not written. newValue is embedded as raw XML, so an unescaped '&lt;' or
        /// '&amp;' makes LoadXml throw.
        /// </summary>
        private void InsertOrUpdateUserSetting(SettingElementCollection settings, string settingName, string newValue,
            string defaultValue)
        {
            var setting = settings.Get(settingName);
            if (setting != null)
            {
                if (setting.Value.ValueXml.InnerText != newValue)
                {
                    var valueXml = new XmlDocument();
                    valueXml.LoadXml("<value>" + newValue + "</value>");
                    setting.Value.ValueXml = valueXml;
                }
            }
            else
            {
                if (newValue != defaultValue)
                {
                    var valueXml = new XmlDocument();
                    valueXml.LoadXml("<value>" + newValue + "</value>");
                    settings.Add(new SettingElement()
                    {
                        Value = new SettingValueElement() { ValueXml = valueXml },
                        SerializeAs = SettingsSerializeAs.String,
                        Name = settingName
                    });
                }
            }

        }

        /// <summary>
        /// Checks only public instance string properties declared on the object's own type;
        /// inherited and non-string properties are ignored. Example: with A = "x" and B = "", the
        /// loop returns true at B; with both set, it returns false.
        /// </summary>
        private bool IsAnyNullOrEmpty(object myObject)
        {
            foreach (PropertyInfo pi in myObject.GetType().GetProperties(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public))
            {
                if (pi.PropertyType == typeof(string))
                {
                    string value = (string)pi.GetValue(myObject);
                    if (string.IsNullOrEmpty(value))
                    {
                        return true;
                    }
                }

            }
            return false;
        }

    }
}
