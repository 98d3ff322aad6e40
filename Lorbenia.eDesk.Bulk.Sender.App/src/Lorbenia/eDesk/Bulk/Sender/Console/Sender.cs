using Lorbenia.eDesk.Bulk.Sender.App.G2GServiceReference;
using Lorbenia.eDesk.Bulk.Sender.Console.Model;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using log4net;
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using G2GServiceReference = Lorbenia.eDesk.Bulk.Sender.App.G2GServiceReference;

namespace Lorbenia.eDesk.Bulk.Sender.Console
{
    public class Sender
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly DateTime startTime;
        private ConfigurationItemModel configuration;
        private SecurityToken token;
        private readonly EmailSender emailSender;
        private readonly bool isGUI;

        /// <summary>
        /// Ak sa budu posielat subory z parametra, tak propertes su ponastavovane staticky
        /// </summary>
        private readonly string realFilesToSendFolder;

        public Sender(ConfigurationItemModel configuration, string[] args, bool isGUI = true)
        {
            this.startTime = DateTime.Now;
            this.configuration = configuration;
            this.emailSender = new EmailSender(configuration);
            this.isGUI = isGUI;

            if (args.Length != 0)
            {
                this.realFilesToSendFolder = args[0];
            }
            else
            {
                this.realFilesToSendFolder = this.configuration.FilesToSendFolder;
            }

            ValidateConfiguration();
        }

        /// <summary>
        /// Odosle spravy
        /// </summary>
        public void Start()
        {
            try
            {
                //vpn
                if (configuration.UseOwnVPN)
                {
                    log.Info("Connecting to VPN " + configuration.OwnVPNName);
                    VpnManager.Manager.Connect(configuration.OwnVPNName, configuration.OwnVPNUserName, configuration.OwnVPNPassword, isGUI);
                }
                else
                {
                    log.Info("Connecting to VPN default");
                    VpnManager.Manager.Connect("dBulkSenderVPN", "vpnclient", "<VPN_PASSWORD>", isGUI);
                }

                if (VpnManager.Manager.IsConnected)
                {
                    //vpn je pripojeny, prida sa do routingu do brany
                    //100.64.135.0/24 routuj na 1.1.1.11
                    log.Debug("Add route add 100.64.135.0 mask 255.255.255.0 1.1.1.11 metric 1");
                    var CommandArgument = "add 100.64.135.0 mask 255.255.255.0 1.1.1.11 metric 1";
                    var startInfo = new ProcessStartInfo("route.exe");
                    startInfo.Arguments = CommandArgument;
                    if (isGUI)
                    {
                        startInfo.CreateNoWindow = true;
                        startInfo.UseShellExecute = false;
                    }

                    Process proc = System.Diagnostics.Process.Start(startInfo);
                    if (proc != null)
                    {
                        proc.WaitForExit();

                        //vznikla chyba
                        if (proc.ExitCode != 0)
                        {
                            throw new Exception("Cannot add route to vpn. Run app as administrator.");
                        }
                    }
                }

                System.Security.Cryptography.X509Certificates.X509Certificate2 crt = null;
                bool needsPassword = false;

                //musi sa vytiahnut certifikat
                if (String.IsNullOrEmpty(this.configuration.CertificateSerialNumber))
                {
                    log.DebugFormat("Import certificate {0}", this.configuration.CertificateIdPath);
                    crt = CertificateHelper.ImportCertificate(this.configuration.CertificateIdPath, "", out needsPassword);
                }
                else
                {
                    log.DebugFormat("Read certificate by serial number {0}", this.configuration.CertificateSerialNumber);
                    crt = CertificateHelper.FindCertificateBySerialNumber(this.configuration.CertificateSerialNumber);
                }

                if (crt == null || crt.NotAfter <= DateTime.Now)
                {
                    if (needsPassword)
                    {
                        log.Warn("Can not import certificate. Password is required. Import the one be means of windows application Lorbenia.eDesl.Bulk.Sender.App .");
                    }
                    log.Warn(ConsoleResources.WarnMesasge_CertificateExpired);
                    throw new LicenceException(ConsoleResources.WarnMesasge_CertificateExpired);
                }

                log.DebugFormat("Check message type {0}", this.configuration.SelectedMessageTypeId);
                if (!Enum.IsDefined(typeof(MessageTypeEnum), this.configuration.SelectedMessageTypeId))
                {
                    //pokracuje sa dalej ale zobrazi sa warning
                    log.Warn(ConsoleResources.WarnMessage_MessageHandlingNotSet);
                }
                log.DebugFormat("Selected message type {0}", Enum.GetName(typeof(MessageTypeEnum), this.configuration.SelectedMessageTypeId));

                //vytvori sa k nemu security token
                log.DebugFormat("Get token serial number {0}", crt.SerialNumber);
                token = TokenHelper.GetToken(crt.SerialNumber);

                //vytiahnu sa subory na odoslanie
                IEnumerable<FileInfo> files = GetFiles(this.realFilesToSendFolder);
                log.DebugFormat("Get files from folder {0} count = {1}", this.realFilesToSendFolder, files.Count());

                //ulozi sa cas spustenia agenta
                this.configuration.LastRun = DateTime.Now;
                ConfigurationHelper.SaveConfiguration(configuration);

                bool logErrors = false;

                foreach (FileInfo file in files)
                {
                    Guid outGuid;
                    bool outCorrelationID = Guid.TryParse(file.Name.Split('.')[0], out outGuid);

                    StsMessage message = null;
                    try
                    {
                        log.DebugFormat("Create message from file {0}", file.FullName);
                        message = new StsMessage(file);
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Chyba pri spracovani suboru " + file.FullName + " - ", ex);
                        logErrors = true;
                        continue;
                    }

                    SKTalkMessage skMessage = new SKTalkMessage
                    {
                        EnvelopeVersion = "3.0",
                        Header = new SKTalkMessageHeader
                        {
                            MessageInfo = new SKTalkMessageHeaderMessageInfo
                            {
                                Class = GetCLASSNameByConfiguration(),
                                CorrelationID = outCorrelationID ? outGuid : message.MessageId, //nepovinny
                                PospVersion = message.PospVersion,
                                PospID = message.PospId,
                                MessageID = message.MessageId,
                                ChannelInfo = message.ChannelInfo,
                                ChannelInfoReply = message.ChannelInfoReply,
                                ReferenceID = Guid.Empty, //nepovinny
                                BusinessID = "" //nepovinny
                            }
                        },
                        Body = message.SKMessageBody
                    };

                    string endpointConfigurationName = ConfigurationManager.AppSettings["g2GEndpointName"];

                    IService CommunicationChannel = CreateCommunicationChannel<IService>(endpointConfigurationName, token); //vytvori sa komunikacny kanal

                    try
                    {
                        Serializer.SerializeObject(skMessage);
                        if (ConfigurationManager.AppSettings["SaveSkTalk"] != "1")
                        MessageHelper.SaveRequest(skMessage, skMessage.GetType());
                        int result = CommunicationChannel.Receive(skMessage);
                        if (result == 0)
                        {
                            log.Info("Správa zo súboru " + file.FullName + " bola úspešne odoslaná");
                            if (configuration.AfterSendAction == AfterSendActionEnum.MoveToFolder)
                            {
                                File.Copy(file.FullName, System.IO.Path.Combine(configuration.AfterSendFolder, file.Name), true);
                                File.Delete(file.FullName);
                            }
                            else if (configuration.AfterSendAction == AfterSendActionEnum.DeleteFile)
                            {
                                File.Delete(file.FullName);
                            }
                        }
                        else
                        {
                            log.Warn(string.Format("Správu zo súboru {0} sa nepodarilo odoslať. Chybový kód: {1}", file.FullName, result));
                            logErrors = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        logErrors = true;
                    }
                    finally
                    {
                        if (((ICommunicationObject)CommunicationChannel).State == CommunicationState.Faulted)
                            ((ICommunicationObject)CommunicationChannel).Abort();
                        else
                            ((ICommunicationObject)CommunicationChannel).Close();
                    }
                }

                if (logErrors)
                {
                    //odosle sa error log
                    this.emailSender.TrySendEmail("D.Bulk.Sender - Neodoslane spravy v davke " + this.configuration.LastRun.Value.ToString("yyyyMMddhhmmss"),
                        "Nebolo možné odoslať všetky správy v dávke. Report: " + this.configuration.LogsFolder);
                }
            }
            catch (LicenceException)
            {
                //certifikat nie je platny
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            finally
            {
                if (VpnManager.Manager.IsConnected)
                {
                    log.Debug("Disconnecting to VPN " + (configuration.UseOwnVPN ? configuration.OwnVPNName : "default"));
                    VpnManager.Manager.Disconnect(isGUI);
                }
            }
        }

        /// <summary>
        /// Overi sa nastavenie
        /// </summary>
        private void ValidateConfiguration()
        {
            if (!File.Exists(this.configuration.CertificateIdPath))
            {
                System.Console.WriteLine(ConsoleResources.ErrorMessage_CertificateNotFound);
                log.Error(ConsoleResources.ErrorMessage_CertificateNotFound);
                if (MessageBox.Show(ConsoleResources.ErrorMessage_CertificateNotFound, "Chyba", MessageBoxButton.OKCancel, MessageBoxImage.Error)
                == MessageBoxResult.OK)
                {
                    Environment.Exit(0);
                }
                else
                {
                    throw new Exception(ConsoleResources.ErrorMessage_CertificateNotFound);
                }
            }

            if (String.IsNullOrWhiteSpace(this.configuration.FilesToSendFolder))
            {
                System.Console.WriteLine(ConsoleResources.ErrorMessage_InputPathNotFound);
                log.Error(ConsoleResources.ErrorMessage_InputPathNotFound);
                if (MessageBox.Show(ConsoleResources.ErrorMessage_InputPathNotFound, "Chyba", MessageBoxButton.OKCancel, MessageBoxImage.Error)
                == MessageBoxResult.OK)
                {
                    Environment.Exit(0);
                }
                else
                {
                    throw new Exception(ConsoleResources.ErrorMessage_InputPathNotFound);
                }
            }

            if (!Enum.IsDefined(typeof(MessageTypeEnum), this.configuration.SelectedMessageTypeId))
            {
                System.Console.WriteLine(ConsoleResources.ErrorMessage_MessageTypeNotFound);
                log.Error(ConsoleResources.ErrorMessage_MessageTypeNotFound);
                if (MessageBox.Show(ConsoleResources.ErrorMessage_MessageTypeNotFound, "Chyba", MessageBoxButton.OKCancel, MessageBoxImage.Error)
                == MessageBoxResult.OK)
                {
                    Environment.Exit(0);
                    return; 
                }
                else
                {
                    throw new Exception(ConsoleResources.ErrorMessage_MessageTypeNotFound);
                }
            }
        }
        
        /// <summary>
        /// Vytiahnu sa zoznam suborov, ktore budu odoslane. Vzostupne podla datumu zapisu.
        /// </summary>
        /// <param name="path">Cesta so subormi na odosielanie</param>
        /// <returns>Zoznam suborov na odosielanie</returns>
        private IEnumerable<FileInfo> GetFiles(string path)
        {
            return
                Directory.GetFiles(path, "*.*", SearchOption.AllDirectories)
                    .Select(f => new FileInfo(f))
                    .OrderBy(f => f.LastWriteTime);
        }

        private TChannel CreateCommunicationChannel<TChannel>(string endpointConfigurationName, SecurityToken token) where TChannel : class
        {
            ChannelFactory<TChannel> factory = new ChannelFactory<TChannel>(endpointConfigurationName);
            return factory.CreateChannelWithIssuedToken(token);
        }

        private string GetCLASSNameByConfiguration()
        {
            if (Enum.GetName(typeof(MessageTypeEnum), this.configuration.SelectedMessageTypeId) == Enum.GetName(typeof(MessageTypeEnum), MessageTypeEnum.Other))
            {
                return this.configuration.Other;
            }
            else
            {
                return Enum.GetName(typeof(MessageTypeEnum), this.configuration.SelectedMessageTypeId);
            }
        }
    }
}

namespace Lorbenia.eDesk.Bulk.Sender.Console.Model
{
    public class StsMessage
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Guid CorrelationId { get; set; }
        /// <summary>
        /// Class obsahuje kod farmulara + \ + verzia formulara Napr. 2730/20
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Identifikator posp formulara
        /// </summary>
        public string PospId { get; set; }
        /// <summary>
        /// Verzia posp formulara
        /// </summary>
        public string PospVersion { get; set; }
        public Guid MessageId { get; set; }
        public G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel[] ChannelInfo { get; set; }
        public G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel[] ChannelInfoReply { get; set; }

        private const string POSPID_PATTERN = @"^http://schemas.gov.sk/form/(.*?)/(.*?)$";
        XDocument xDocument;


        public G2GServiceReference.SKTalkMessageBody SKMessageBody
        {
            get
            {
                XmlDocument bodyDocument = new XmlDocument();
                bodyDocument.Load(xDocument.CreateReader());
                G2GServiceReference.SKTalkMessageBody skBody = new G2GServiceReference.SKTalkMessageBody();
                skBody.Any = new XmlElement[] { bodyDocument.DocumentElement };
                return skBody;
            }
        }

        // Element MessageContainer
        private XNamespace _nsGov = "http://schemas.gov.sk/core/MessageContainer/1.0";
        public XNamespace aw = "http://schemas.gov.sk/core/MessageContainer/1.0";

        private FileInfo file;

        public StsMessage(FileInfo file)
        {
            this.file = file;

            xDocument = XDocument.Load(file.FullName);

            if (!IsValid())
            {
                throw new Exception(file.FullName + " nie je typu MessageContainer");
            }

            LoadData();
        }

        public void LoadData()
        {
            log.Debug("Prepare data for message");

            Regex regex = new Regex(POSPID_PATTERN);

            bool asic = false;

            // dekodovanie objektov
            XElement mainObj = DecodeObjects(ref asic);

            XElement mainObjSub = GetByLocalName("GeneralAgenda", mainObj);

            if (asic)
            {
                mainObjSub = mainObj;
            }

            if (GetSigned() == "true")
            {
                this.Description = GetDesctiption();
                this.PospId = this.Description.Split('/')[0];
                this.PospVersion = this.Description.Split('/')[1];
            }
            else
            {
                if (mainObjSub != null)
                {
                    Match match = regex.Match(mainObjSub.Name.NamespaceName);
                    this.PospId = match.Groups[1].Value;
                    this.PospVersion = match.Groups[2].Value;
                }
                else
                {
                    this.Description = GetDesctiption();
                    this.PospId = this.Description.Split('/')[0];
                    this.PospVersion = this.Description.Split('/')[1];
                }
            }
            this.MessageId = new Guid(GetByLocalName("MessageId").Value);

            G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel channel = new G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel
            {
                ChannelInfoURI = GetByLocalName("RecipientId").Value
            };

            ChannelInfo = new G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel[] { channel };

            G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel channelReply = new G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel
            {
                ChannelInfoURI = GetByLocalName("SenderId").Value
            };
            ChannelInfoReply = new G2GServiceReference.ArrayOfChannelInfoTypeChannelChannel[] { channelReply };
        }

        public XElement DecodeObjects(ref bool asic)
        {
            string decodedStr = "";
            try
            {
                //AGENDAFORM
                XElement obj = GetElements(xDocument, "Object").Where(e => (string)e.Attribute("Class") == "FORM").FirstOrDefault();

                if (obj != null)
                {
                    if (obj.Attribute("Encoding").Value == "Base64")
                    {
                        switch (obj.Attribute("MimeType").Value)
                        {
                            case "application/x-xades_beldebex":
                            case "application/x-xades_beldebex_data_signatures":
                                decodedStr = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(obj.Value));
                                break;
                            case "application/vnd.etsi.asic-e+zip":
                            case "application/x-zipzepf":
                            case "application/x-asic":
                            case "application/vnd.etsi.asic-s+zip":
                                decodedStr = DecodeAsic(obj.Value);
                                asic = true;
                                break;
                            case "application/x-pkcs7-mime":
                                decodedStr = DecodeCades(obj.Value);
                                asic = true;
                                break;
                            case "application/xml":
                                decodedStr = DecodeAppXml(obj.Value, ref asic);
                                break;
                            default:
                                decodedStr = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(obj.Value));
                                break;
                        }

                        decodedStr = decodedStr.Trim('\t', '\r', '\n');
                        decodedStr = removeBom(decodedStr);

                        return XElement.Parse(decodedStr);
                    }
                    else
                    {
                        return obj;
                    }
                }
                else
                {
                    throw new Exception("Nenajdeny hlavny typ dokumentu!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Chyba pri dekodovani hlavneho objektu - nespravny alebo nepodporovany format", ex);
            }
        }

        private string DecodeAsic(string base64)
        {
            Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo info = new Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo(base64, null, null);
            return info.GetAuthorizedObjectInfo().First().XdcData;            
        }

        private string DecodeAppXml(string base64, ref bool asic)
        {
            Lorbenia.Beldebex.AuthorizationInfo.AuthorizedObject o = new Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo(base64, null, null).GetAuthorizedObjectInfo().First();
            if (o.ByteData == null || o.ByteData.Length == 0)
            {
                //XDC
                asic = true;
                return o.StringData;
            }
            else
            {
                asic = false;
                return Encoding.UTF8.GetString(o.ByteData);
            }            
        }

        private string DecodeCades(string base64)
        {
            Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo info = new Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo(base64, null, null);
            return Encoding.UTF8.GetString(info.GetAuthorizedObjectInfo().First().ByteData);                       
        }

        private string removeBom(string data)
        {
            //pri dekodovani base64 vzdy naskoci nejake smeti na zaciatku (aj ked povodne data su ok)
            //preto odtrihnem vsetko predo vsetkym < (to je zaciatok XML
            return data.Substring(data.IndexOf('<'));
        }

        private bool IsValid()
        {
            bool hasErrors = false;
            ValidationEventHandler eventHandler = delegate (object o, ValidationEventArgs e)
            {
                hasErrors = true;
                log.Warn(file.FullName + " nie je typu MessageContainer", e.Exception);
            };
            return true;
        }

        private static List<XElement> GetElements(XDocument doc, String elementName)
        {
            List<XElement> elements = new List<XElement>();

            foreach (var node in doc.DescendantNodes())
            {
                if (node is XElement)
                {
                    XElement element = (XElement)node;
                    if (element.Name.LocalName.Equals(elementName))
                        elements.Add(element);
                }
            }
            return elements;
        }

        private string GetDesctiption()
        {
            return
            xDocument.Root
                     .Descendants()
                     .Where(el => el.Name.LocalName == "Object" && (string)el.Attribute("Class") == "FORM")
                     .FirstOrDefault()
                     .Attribute("Description")
                     .Value;
        }

        private string GetSigned()
        {
            return
                xDocument.Root
                         .Descendants()
                         .Where(el => el.Name.LocalName == "Object" && (string)el.Attribute("Class") == "FORM")
                         .FirstOrDefault()
                         .Attribute("IsSigned")
                         .Value;
        }

        private XElement GetByLocalName(string localName)
        {
            try
            {
                return xDocument.Descendants().Where(o => o.Name.LocalName == localName).FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private XElement GetByLocalName(string localName, XElement element)
        {
            try
            {
                if (element.Name.LocalName == localName)
                {
                    return element;
                }
                else
                {

                    return element.Descendants().Where(o => o.Name.LocalName == localName).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
//------------------------------------------------------------------------------
// <auto-generated>
//     This code was generated by a tool.
//
//     Changes to this file may cause incorrect behavior and will be lost if
//     the code is regenerated.
// </auto-generated>
//------------------------------------------------------------------------------

namespace Lorbenia.eDesk.Bulk.Sender.App.EKSServiceReference {
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultCodes", Namespace="http://schemas.datacontract.org/2004/07/Dorrario.eDesk.eDeskII")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum FaultCodes : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EDeskNotExist = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MessageNotExist = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LanguageNotSupported = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EDeskInactive = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EDeskPermissionDenied = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        General = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FolderNotExist = 7,
    }
}
