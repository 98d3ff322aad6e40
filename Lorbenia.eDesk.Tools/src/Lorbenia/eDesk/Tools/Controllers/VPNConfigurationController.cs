/*
 * Loads and saves the VPN screen's settings in two stores: the reader settings object, serialized
 * to EDeskReaderConfiguration.SettingsFilePath, and XML values located through XPath attributes.
 * LoadCurrentConfiguration builds the EDeskConfiguration, keeps it as Model and passes it to the
 * VPN view. SaveConfiguration and DeleteConfiguration act on that Model, so a load has to happen
 * first. Reflection finds EDeskConfiguration properties flagged with
 * XmlDefinedConfigurationAttribute, on the property or on its type, and maps their XPath-tagged
 * public properties to nodes in both directions.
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
public class VPNConfigurationController : BaseController<EDeskConfiguration>, IEDeskConfigurationController
{
private VPNConfigurationView _view { get { return (VPNConfigurationView)View; } }
    private readonly EDeskConfiguration _defaultConfiguration = new EDeskConfiguration(null);

    public VPNConfigurationController(VPNConfigurationView view) : base(view)
        {
        }

        /// <summary>
        /// Stores the loaded configuration as Model in SingleItemView state and shows it. Errors
        /// are logged and then rethrown.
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
        /// Returns false instead of throwing; the exception is logged and Model.State keeps its
        /// value.
        /// </summary>
        public bool SaveConfiguration()
        {
            try
            {
                // This file is written before the XML file is touched, so a later failure leaves
                // the new reader settings in place while the method returns false.
                var content = SerializerHelper.SerializeObject(Model.Data.Reader);
                var folder = Path.GetDirectoryName(EDeskReaderConfiguration.SettingsFilePath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                File.WriteAllText(EDeskReaderConfiguration.SettingsFilePath, content);


                var doc = new XmlDocument();
                doc.Load(Model.Data.FilePath);
                foreach (var propertyInEDeskConfiguration in typeof(EDeskConfiguration).GetProperties().Where((p) => p.PropertyType.GetCustomAttributes(typeof(XmlDefinedConfigurationAttribute), false).Any() || p.GetCustomAttributes(typeof(XmlDefinedConfigurationAttribute), false).Any()))
                {
                    foreach (var prop in propertyInEDeskConfiguration.PropertyType.GetProperties(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public).Where((p) => p.GetCustomAttributes(typeof(XPathAttribute), false).Any()))
                    {
                        var attribute = prop.GetCustomAttributes(typeof(XPathAttribute), false).SingleOrDefault() as XPathAttribute;
                        if (attribute != null)
                        {
                            // An empty element has no text node, so an XPath ending in /text()
                            // returns null. The suffix is then removed and the element's InnerText
                            // is set, which creates that node. Example: /a/b/text() is retried as
                            // /a/b.
                            var node = doc.SelectSingleNode(attribute.XPath);
                            if (attribute.XPath.ToLower().EndsWith("/text()") && node == null)
                            {
                                node = doc.SelectSingleNode(attribute.XPath.Replace("/text()", ""));
                                // A null value skips the write and leaves the element as it is.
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
                                // An attribute or text node that already exists is updated through
                                // Value, and only when the text differs.
                                string value = Convert.ChangeType(prop.GetValue(propertyInEDeskConfiguration.GetValue(Model.Data)), typeof(string)).ToString();
                                if (node.Value != value)
                                {
                                    node.Value = value;
                                }
                            }
                        }
                    }
                }
                // All changes are saved in one write to the file the configuration was loaded
                // from.
                doc.Save((Model.Data).FilePath);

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
        /// Removes the first entry whose SenderID equals senderID and saves. A missing ID makes
        /// First throw, and the empty catch hides it, so nothing is saved. The return value of
        /// SaveConfiguration is ignored.
        /// </summary>
        public void DeleteConfiguration(string senderID)
        {
            try
            {
                Model.Data.Reader.EDeskConfigurations.Remove(Model.Data.Reader.EDeskConfigurations.First((p) => p.SenderID == senderID));

                // Keeps at least one entry: a blank one is added with its output folder set to
                // DownloadedMessages in the common application data path.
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

        /// <summary>
        /// Accepts every configuration: the argument is not inspected.
        /// </summary>
        public bool ValidateConfiguration(EDeskConfiguration configuration)
        {
            return true;
        }

        public EDeskConfiguration LoadConfigurationFromFile(string filePath)
        {
            var configurationMap = new ExeConfigurationFileMap { ExeConfigFilename = filePath };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(configurationMap, ConfigurationUserLevel.None);
            EDeskConfiguration retVal = new EDeskConfiguration(filePath);

            //Načtení Lorbenia.eDesk.Reader.Shared:EDeskReader.exe.config
            EDeskReaderConfiguration.ForceReloading();
            // The reader settings are forced to reload before Instance is read. A null Instance is
            // replaced by a new object with a single default entry.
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
                // The XML is loaded again for each flagged property. Tagged properties get
                // node.Value, which is null for element nodes, so their XPaths need to target
                // attributes or text nodes. Properties whose node is absent are left unchanged.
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
                            // Only strings are assigned, so a non-string tagged property makes
                            // SetValue throw.
                            prop.SetValue(propertyInEDeskConfiguration.GetValue(retVal), node.Value);
                        }
                    }
                }
            }
            return retVal;


        }


        /// <summary>
        /// Changes an existing setting only when its inner text differs, and adds a new string
        /// setting only when the value is not the default, so defaults stay implicit. The value is
        /// wrapped in a value element and parsed, so '&lt;' or '&amp;' in it makes LoadXml throw.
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
        /// Returns true at the first public string property, declared on the object's own type,
        /// that is null or empty. Inherited and non-string properties are skipped, so an object
        /// with no string properties returns false.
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
