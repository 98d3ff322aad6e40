/*
 * Wraps two SOAP services behind one manager that authenticates with issued SAML bearer tokens.
 * The first is a mailbox service for folders, message headers, single messages and deletion. The
 * second is a G2G service that receives a delivery-report authorization. Each public method opens
 * a fresh WCF channel through CreateCommunicationChannelForUser. That method reuses a cached token
 * for the current certificate serial number and endpoint, or requests a new one from the STS with
 * that certificate and then caches and persists it. Tokens are kept in the _token dictionary and
 * as DPAPI-encrypted files in a temp folder, which the constructor reloads.
 * CurrentEDeskConfiguration must be set before any service call, because every token key and the
 * STS client certificate come from its SerialNumber.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Lorbenia.eDeskReader.Shared.Dol;
using Lorbenia.eDeskReader.Shared.Dol.Settings;
using Lorbenia.eDeskReader.Shared.EKSService;
using Lorbenia.eDeskReader.Shared.Helpers;
using Lorbenia.eDeskReader.Shared.Logging;
using Lorbenia.eDeskReader.Shared.Managers.Inf;
using Lorbenia.eDeskReader.Shared.Properties;
using MessageHeader = Lorbenia.eDeskReader.Shared.Dol.MessageHeader;

namespace Lorbenia.eDeskReader.Shared.Managers
{
    using G2GServiceReference = Lorbenia.eDesk.Bulk.Sender.Console.G2GServiceReference;

    /// <summary>
    /// eDeskTaskSchedulerException, such as a failed token request, is rethrown to callers. Any
    /// other exception raised inside a public method's try block is only logged, and the method
    /// returns its default or partial result.
    /// </summary>
    public class eDeskManager : IeDeskManager
    {
        /// <summary>
        /// Its SerialNumber selects the client certificate for token requests and forms the first
        /// half of every token cache key. Accessing it while the property is null throws
        /// NullReferenceException.
        /// </summary>
        public SingleEDeskConfiguration CurrentEDeskConfiguration { get; set; }

        /// <summary>
        /// Extra entropy passed to both ProtectedData.Protect and Unprotect. A token file only
        /// decrypts with these same bytes, under the same Windows user.
        /// </summary>
        private readonly byte[] _entropy = Encoding.UTF8.GetBytes("Lorbenia.eDeskReader.Tokens");
        /// <summary>
        /// Folder under the user's temp path that holds one encrypted file per cached token. The
        /// constructor reads it and SaveToken writes to it.
        /// </summary>
        private readonly string _tokenPath = Path.Combine(Path.GetTempPath(), "Lorbenia.eDeskReader.Tokens");

        /// <summary>
        /// Names of client endpoint configurations passed to ChannelFactory. Each name is also the
        /// second half of a token cache key, so every endpoint gets its own token per certificate.
        /// </summary>
        private readonly string _G2G_EndpointName = "ServiceSkTalk3Token_IService";
        private readonly string _EKS_EndpointName = "CustomBinding_IEKSService";

        /// <summary>
        /// Token cache keyed by serial number, an underscore and the endpoint name. For example,
        /// serial 1A2B with the mailbox endpoint gives "1A2B_CustomBinding_IEKSService".
        /// </summary>
        private readonly Dictionary<string, SecurityToken> _token = new Dictionary<string, SecurityToken>();

        public eDeskManager()
        {                        
            // Persisted tokens are loaded first, so later channel creation can skip the STS while
            // a stored token still has more than five minutes left.
            LoadAllTokens();
        }



        public List<Dol.Folder> ListFolders()
        {
            var result = new List<Dol.Folder>();
            // Declared outside the try so that finally can close it. If channel creation throws,
            // service stays null and the null-conditional Close in CloseOrAbort does nothing.
            IEKSService service = null;

            try
            {
                // A failed token request throws eDeskTaskSchedulerException here, which the first
                // catch passes on to the caller.
                service = CreateCommunicationChannelForUser<IEKSService>(_EKS_EndpointName);

                foreach (var dr in service.GetFolders().Values)
                {
                    result.Add(new Dol.Folder
                    {
                        IdFolder = dr.IdFolder,
                        IdFolderParent = dr.IdFolderParent,
                        Name = dr.Name,
                        SystemFolder = dr.SystemFolder
                    });
                }
            }
            catch (eDeskTaskSchedulerException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other failure is only logged, and the caller receives the folders added
                // before it, possibly an empty list.
                WriteToTraceLog.Exception(ex);
            }
            finally
            {
                CloseOrAbort((ICommunicationObject)service);
            }

            return result;
        }

        public List<MessageHeader> ListMessagesHeaders(Dol.GetMessagesRequest request)
        {
            // The channel is created before the try. An exception here, including a failed token
            // request, therefore reaches the caller without being logged.
            var ws = CreateCommunicationChannelForUser<IEKSService>(_EKS_EndpointName);
            var result = new List<MessageHeader>();

            try
            {                
                // CurrentPage is 1-based. The third argument is PageSize*(CurrentPage-1), so page
                // 3 with a size of 20 passes 40, the number of rows on the earlier pages.
                foreach (var dr in ws.GetMessages(request.IdFolder, request.PageSize, request.PageSize * (request.CurrentPage - 1)).Values)
                {
                    result.Add(new MessageHeader
                    {
                        Body = dr.Body,
                        Class = dr.Class,
                        CorrelationId = dr.CorrelationId,
                        DateDelivery = dr.DateDelivery,
                        IdMessage = dr.IdMessage,
                        MessageId = dr.MessageId,
                        SkTalk = dr.SkTalk,
                        Title = dr.Title
                    });
                }
            }
            catch (eDeskTaskSchedulerException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }
            finally
            {                
                CloseOrAbort((ICommunicationObject)ws);
            }

            return result;
        }

        public List<MessageHeader> ListAllMessagesHeaders(int idFolder)
        {
            var ws = CreateCommunicationChannelForUser<IEKSService>(_EKS_EndpointName);
            var result = new List<MessageHeader>();
            try
            {
                // Collects the whole folder in pages of 100, stopping when the collected count
                // equals the TotalCount reported by the latest page.
                int currentPage = 1;
                int pageSize = 100;
                ArrayResultOfMessage3PnOaN_Pm messages;
                do
                {
                    // The third argument grows by the page size each round: page 1 passes 0, page
                    // 2 passes 100, page 3 passes 200.
                    messages = ws.GetMessages(idFolder, pageSize, pageSize * (currentPage - 1));
                    // An empty page ends the loop even if the count has not reached TotalCount.
                    // For an empty folder, the first call ends it.
                    if (!messages.Values.Any()) break;
                    foreach (var dr in messages.Values)
                    {
                        result.Add(new MessageHeader
                        {
                            Body = dr.Body,
                            Class = dr.Class,
                            CorrelationId = dr.CorrelationId,
                            DateDelivery = dr.DateDelivery,
                            IdMessage = dr.IdMessage,
                            MessageId = dr.MessageId,
                            SkTalk = dr.SkTalk,
                            Title = dr.Title
                        });
                    }
                    currentPage++;
                } while (result.Count != messages.TotalCount);
            }
            catch (eDeskTaskSchedulerException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }
            finally
            {
                CloseOrAbort((ICommunicationObject)ws);
            }
            return result;
        }

        public List<MessageHeader> ListMessagesHeadersByFilter(int idFolder, DateTime from)
        {
            var ws = CreateCommunicationChannelForUser<IEKSService>(_EKS_EndpointName);
            var result = new List<MessageHeader>();

            try
            {                 
                // The date is sent as two-digit day and month and four-digit year joined by dots,
                // so the time of day is dropped. The folder id travels inside the filter rather
                // than as a separate argument.
                Filter filter = new Filter
                {
                    Items = new FilterItem[] {
                    new FilterItem(){ Name = "DateDeliveryFrom", Value = from.ToString("dd.MM.yyyy") },
                    new FilterItem(){ Name="IdFolder", Value=idFolder.ToString()}
                }
                };
                // Same paging loop as ListAllMessagesHeaders, with GetMessagesByFilter and the
                // same filter on every page.
                int currentPage = 1;
                int pageSize = 100;
                ArrayResultOfMessage3PnOaN_Pm messages;
                do
                {
                    messages = ws.GetMessagesByFilter(filter, pageSize, pageSize * (currentPage - 1));
                    if (!messages.Values.Any()) break;
                    foreach (var dr in messages.Values)
                    {
                        result.Add(new MessageHeader
                        {
                            Body = dr.Body,
                            Class = dr.Class,
                            CorrelationId = dr.CorrelationId,
                            DateDelivery = dr.DateDelivery,
                            IdMessage = dr.IdMessage,
                            MessageId = dr.MessageId,
                            SkTalk = dr.SkTalk,
                            Title = dr.Title
                        });
                    }
                    currentPage++;
                } while (result.Count != messages.TotalCount);
            }
            catch (eDeskTaskSchedulerException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }
            finally
            {
                CloseOrAbort((ICommunicationObject)ws);
            }
            return result;
        }

        public Dol.Message GetMessage(long idMessage)
        {
            var ws = CreateCommunicationChannelForUser<IEKSService>(_EKS_EndpointName);
            // Starts as an empty Message, so a failure that is logged returns an empty object
            // rather than null.
            var result = new Dol.Message();

            try
            {
                var dr = ws.GetMessage(idMessage);
                result = new Dol.Message
                {
                    Body = dr.Body,
                    Class = dr.Class,
                    CorrelationId = dr.CorrelationId,
                    DateDelivery = dr.DateDelivery,
                    IdMessage = dr.IdMessage,
                    MessageId = dr.MessageId,
                    SkTalk = dr.SkTalk,
                    Title = dr.Title
                };
            }
            catch (eDeskTaskSchedulerException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }
            finally
            {
                CloseOrAbort((ICommunicationObject)ws);
            }

            return result;
        }

        public bool DeleteMessage(long idMessage)
        {
            var ws = CreateCommunicationChannelForUser<IEKSService>(_EKS_EndpointName);
            // false is returned both when the service reports false and when the call fails and is
            // logged.
            var result = false;

            try
            {
                result = ws.DeleteMessage(idMessage);
            }
            catch (eDeskTaskSchedulerException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }
            finally
            {
                CloseOrAbort((ICommunicationObject)ws);
            }

            return result;
        }

        public int AuthorizeDeliveryNotification(Dol.Message message)
        {
            // int.MinValue marks a call that failed and was logged. Otherwise the value returned
            // by the service's Receive is passed through.
            var result = int.MinValue;

            // This channel must be created first. It makes sure a G2G token is cached under the
            // serial-number-and-endpoint key, which PrepareSkTalkMessage then reads to embed the
            // SAML assertion.
            var ws = CreateCommunicationChannelForUser<G2GServiceReference.IService>(_G2G_EndpointName);
            try
            {
                // Building the message throws if no G2G token is cached or the SKTalk XML lacks a
                // recipient. Those exceptions are logged by the general catch below.
                var skTalkMessage = PrepareSkTalkMessage(message);

                result = ws.Receive(skTalkMessage);
            }
            catch (eDeskTaskSchedulerException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }
            finally
            {
                var channel = (ICommunicationObject)ws;
                // A faulted channel cannot close gracefully, so it is aborted directly. A
                // non-faulted channel whose Close throws also falls back to Abort.
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    try
                    {
                        channel.Close();
                    }
                    catch
                    {
                        channel.Abort();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Closes a channel; one that can't be closed (faulted, timed out) is aborted, so a finally
        /// block doesn't throw and replace the method's result.
        /// </summary>
        private static void CloseOrAbort(ICommunicationObject channel)
        {
            // A null channel is skipped, because the null-conditional Close does not throw.
            try { channel?.Close(); }
            catch { channel.Abort(); }
        }

        /// <summary>
        /// Builds an ED_AUTHORIZE SKTalk envelope from the received message. It holds a
        /// DeliveryReportAuthorization form naming that message's recipient, wrapped in a message
        /// container. The sender info carries the cached G2G SAML token and an identity block
        /// filled from that token's attributes.
        /// </summary>
        private G2GServiceReference.SKTalkMessage PrepareSkTalkMessage(Dol.Message message)
        {
            // transactionId serves as both the envelope header's MessageID and the container's
            // MessageId.
            var transactionId = Guid.NewGuid();

            var key = CurrentEDeskConfiguration.SerialNumber + "_" + _G2G_EndpointName;
            if (!_token.Keys.Contains(key) || _token[key] == null)
            {
                throw new System.Exception($"Saml token for endoint named '{_G2G_EndpointName}' is null");
            }

            // Both sources of cached tokens hold GenericXmlSecurityToken: LoadAllTokens constructs
            // one, and SaveToken already casts issued tokens to it.
            var samlToken = (GenericXmlSecurityToken)_token[key];

            var t = new DeliveryReportAuthorization();

            var doc = new XmlDocument();
            // With a null resolver, external DTDs and entities referenced by the incoming SKTalk
            // text are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(message.SkTalk);

            var namespaceManager = new XmlNamespaceManager(doc.NameTable);
            namespaceManager.AddNamespace("SKT", "http://gov.sk/SKTalkMessage");
            namespaceManager.AddNamespace("MC", "http://schemas.gov.sk/core/MessageContainer/1.0");

            // The ReferenceID of the received message becomes the authorization's MessageID. If
            // that node is absent, MessageID stays unset.
            var refererence = doc.SelectSingleNode("/SKT:SKTalkMessage/SKT:Header/SKT:MessageInfo/SKT:ReferenceID", namespaceManager);
            if (refererence != null)
            {
                t.MessageID = refererence.InnerText;
            }

            string actorID = null;
            // The RecipientId of the received container is used as ActorID, as SubjectID and as
            // the sender of the new container. Missing or blank text aborts with the whole SKTalk
            // XML in the exception message.
            var messageContainerRecipientId = doc.SelectSingleNode("/SKT:SKTalkMessage/SKT:Body/MC:MessageContainer/MC:RecipientId", namespaceManager);
            if (messageContainerRecipientId != null && !string.IsNullOrWhiteSpace(messageContainerRecipientId.InnerText))
            {
                actorID = messageContainerRecipientId.InnerText;
            }
            else
            {
                throw new System.Exception("Can't get MessageContainer.RecipientId from SKTalkMessage: " + message.SkTalk);
            }

            t.ActorID = actorID;
            t.SubjectID = actorID;
            t.Authorized = DateTime.UtcNow;

            var doc2 = new XmlDocument();
            // The form is serialized and parsed again so its root element can be placed as raw XML
            // in the object's Any.
            doc2.LoadXml(SerializeObject(t));

            // The new container's RecipientId comes from application settings, not from the
            // incoming message.
            var messageContainer = new MessageContainer
            {
                MessageId = transactionId.ToString(),
                SenderId = actorID,
                RecipientId = Settings.Default.RecipientID,
                MessageType = "ED.DeliveryReportAuthorization",
                MessageSubject = "Autorizacia dorucenky",
                Object = new[] {
                    new @object{
                        // The attached object gets its own random id, separate from transactionId.
                        Id = Guid.NewGuid().ToString(),
                        Name = "up.xml",
                        Description = "Formulr UP",
                        Class="FORM",
                        MimeType = "application/x-eform-xml",
                        Encoding = encoding.XML,
                        Any = new XmlNode[]{ doc2.DocumentElement}
                    }
                }
            };

            var messageContainerDoc = new XmlDocument();
            // Reparsed for the same reason as the form: the envelope body takes raw XML elements.
            messageContainerDoc.LoadXml(SerializeObject(messageContainer));

            var skTalkMessageAssertionTemplateDoc = new XmlDocument();
            // The template from settings lists the identity elements to send. Each child element's
            // name is matched against the Name attribute of the token's SAML attributes.
            skTalkMessageAssertionTemplateDoc.LoadXml(Settings.Default.SKTalkMessageAssertionTemplate);

            // The SAML prefix is bound to whatever namespace the token root uses, so the XPath
            // follows the token's own namespace.
            namespaceManager = new XmlNamespaceManager(samlToken.TokenXml.OwnerDocument.NameTable);
            namespaceManager.AddNamespace("SAML", samlToken.TokenXml.NamespaceURI);
            // rr is null when the token has no AttributeStatement at that path, and the template
            // is then sent unfilled.
            var rr = samlToken.TokenXml.SelectSingleNode("/SAML:Assertion/SAML:AttributeStatement", namespaceManager);
            var assertions = rr?.ChildNodes.Cast<XmlNode>().ToList();

            var assertioncTemplate = skTalkMessageAssertionTemplateDoc.DocumentElement?.ChildNodes.Cast<XmlNode>();
            if (assertioncTemplate != null && assertions != null)
            {
                foreach (var assertionNode in assertioncTemplate)
                {
                    // Selects the token attributes whose Name attribute equals the template
                    // element's name. The query is lazy and evaluated below.
                    var existingAssertion = assertions.Where(ass => ass.Attributes != null &&
                                                                    ass.Attributes.Cast<XmlAttribute>()
                                                                        .Any(at =>
                                                                            at.Name == "Name" &&
                                                                            at.Value == assertionNode.Name));
                    if (assertionNode.Name != "Roles")
                    {
                        // A plain element takes the text of the single matching attribute, or
                        // empty text if none match. SingleOrDefault throws when two attributes
                        // share the name.
                        assertionNode.InnerText = existingAssertion.Select(at => at.InnerText)
                                                      .SingleOrDefault() ?? String.Empty;
                    }
                    else
                    {
                        // Roles is expanded rather than copied. Each child of the matching
                        // attribute becomes a Role element, in the namespace given below, appended
                        // under the template's Roles node.
                        var roles = existingAssertion.SingleOrDefault();
                        if (roles != null)
                        {
                            foreach (var role in roles.ChildNodes.Cast<XmlNode>())
                            {
                                var element = assertionNode.OwnerDocument.CreateElement("Role", @"http://gov.sk/Iam/SamlAssertions");
                                element.InnerText = role.InnerText;
                                assertionNode.AppendChild(element);
                            }
                        }
                    }
                }
            }

            // CorrelationID is copied from the original message and ReferenceID points at its
            // MessageId. Guid.Parse throws for either value if it is not a GUID.
            // ReferenceIDSpecified makes XmlSerializer emit the optional ReferenceID.
            var r = new G2GServiceReference.SKTalkMessage
            {
                EnvelopeVersion = "3.0",
                Header = new G2GServiceReference.SKTalkMessageHeader
                {
                    MessageInfo = new G2GServiceReference.SKTalkMessageHeaderMessageInfo
                    {
                        Class = "ED_AUTHORIZE",
                        MessageID = transactionId,
                        CorrelationID = Guid.Parse(message.CorrelationId),
                        ReferenceID = Guid.Parse(message.MessageId),
                        ReferenceIDSpecified = true,
                    },
                    SenderInfo = new G2GServiceReference.SKTalkMessageHeaderSenderInfo
                    {
                        SecurityMethod = "SAML2",
                        SecurityToken = new G2GServiceReference.SKTalkMessageHeaderSenderInfoSecurityToken
                        {
                            Any = new[] { samlToken.TokenXml }
                        },
                        Identity = new G2GServiceReference.SKTalkMessageHeaderSenderInfoIdentity
                        {
                            Any = new[] { skTalkMessageAssertionTemplateDoc.DocumentElement }
                        }
                    }
                },
                Body = new G2GServiceReference.SKTalkMessageBody
                {
                    Any = new[] { messageContainerDoc.DocumentElement }
                }
            };
            return r;
        }



        /// <summary>
        /// Deserialize an object from XML string
        /// </summary>
        private static T DeserializeObject<T>(string input)
        {
            var ser = new XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(input))
            {
                // Deserialize throws InvalidOperationException on malformed or mismatched XML.
                // LoadAllTokens logs that error for the affected file.
                return (T)ser.Deserialize(sr);
            }
        }

        /// <summary>
        /// Serialize an object to XmlString
        /// </summary>
        private static string SerializeObject<T>(T toSerialize)
        {
            // Uses the runtime type, so a derived instance serializes with its own members.
            // StringWriter produces a UTF-16 XML declaration, which LoadXml accepts from a string.
            var xmlSerializer = new XmlSerializer(toSerialize.GetType());
            var textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, toSerialize);
            return textWriter.ToString();
        }

        /// <summary>
        /// Creates channel for communicate with service defined by endpointConfigurationName.
        /// If a valid token for service doesn't exist then request token from sts and save it.
        /// </summary>
        private T CreateCommunicationChannelForUser<T>(string endpointConfigurationName)
            where T : class
        {
            // Reads the named endpoint from configuration. Its address is the relying-party URI
            // for any token request.
            var channelFactory = new ChannelFactory<T>(endpointConfigurationName);
            SecurityToken token;

            var key = CurrentEDeskConfiguration.SerialNumber + "_" + endpointConfigurationName;
            // A cached token is reused only while more than five minutes remain. For example, a
            // token with ValidTo 12:00 UTC is last reused just before 11:55 UTC, and after that a
            // new one is requested.
            if (_token.Keys.Contains(key) && _token[key].ValidTo.AddMinutes(-5) > DateTime.UtcNow)
            {
                token = _token[key];
                WriteToBusinessLog.UsingCachedToken();
            }
            else
            {
                // RequestSecurityToken logs STS failures and returns null instead of throwing.
                token = RequestSecurityToken(channelFactory.Endpoint.Address.Uri.AbsoluteUri);

                if (token == null)
                {
                    // This exception type is the one the public methods rethrow rather than
                    // swallow.
                    throw new eDeskTaskSchedulerException("Nepodarilo sa načítať token.", 1008);
                }
                _token[key] = token;

                WriteToBusinessLog.TechnicalUserLoggedIn();

                // Persisted so that later runs under the same Windows user can reuse the token
                // until it nears expiry.
                SaveToken((GenericXmlSecurityToken)token, endpointConfigurationName, CurrentEDeskConfiguration.SerialNumber);
            }

            // Each call made through the returned channel carries the issued token.
            return channelFactory.CreateChannelWithIssuedToken(token);
        }

        /// <summary>
        /// Loads all cached security tokens from disk path defined by _tokenPath.
        /// </summary>
        private void LoadAllTokens()
        {
            // With no token folder, nothing is cached and every first call goes to the STS.
            if (!Directory.Exists(_tokenPath))
            {
                return;
            }

            var files = Directory.GetFiles(_tokenPath);
            foreach (var file in files)
            {
                try
                {
                    var bytes = File.ReadAllBytes(file);
                    // Decrypts with DPAPI for the current user and the same entropy, then
                    // deserializes the token record.
                    var token = DeserializeObject<EDeskSecurityToken>(Encoding.UTF8.GetString(ProtectedData.Unprotect(bytes, _entropy, DataProtectionScope.CurrentUser)));
                    // The same five-minute margin as CreateCommunicationChannelForUser. Files
                    // holding an empty or nearly expired token are deleted.
                    if (token != null && token.ValidTo.AddMinutes(-5) > DateTime.UtcNow)
                    {
                        var doc = new XmlDocument();
                        // SaveToken stored the XML escaped by SecurityElement.Escape. HtmlDecode
                        // turns the entity references back into markup before parsing.
                        doc.LoadXml(WebUtility.HtmlDecode(token.TokenXml));
                        // The rebuilt token keeps only its XML and validity window, with no proof
                        // token or key references.
                        _token[token.Key] = new GenericXmlSecurityToken(doc.DocumentElement, null, token.ValidFrom,
                            token.ValidTo, null, null, null);
                    }
                    else // Empty token or token expiring within 5 minutes, delete token file
                    {
                        File.Delete(file);
                    }
                }
                catch (System.Exception ex)
                {
                    // A file that cannot be read, decrypted or parsed is logged and left on disk,
                    // and the remaining files are still loaded.
                    WriteToTraceLog.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Saves security token to disk to _tokenPath.
        /// </summary>
        /// <param name="token">Security token</param>
        /// <param name="endpointConfigurationName">Endpoint configuration name</param>
        /// <param name="serialNumber">Certificate serial number</param>
        private void SaveToken(GenericXmlSecurityToken token, string endpointConfigurationName, string serialNumber)
        {
            // Stores the inner XML of the token element's parent, which contains the token
            // element. LoadAllTokens parses it and keeps its document element.
            var eToken = new EDeskSecurityToken
            {
                AppliesToSerialNumber = serialNumber,
                AppliesToEndpoint = endpointConfigurationName,
                TokenXml = SecurityElement.Escape(token.TokenXml.ParentNode.InnerXml),
                ValidFrom = token.ValidFrom,
                ValidTo = token.ValidTo
            };

            // Encrypted with DPAPI under the current user's scope, so another Windows account
            // cannot decrypt the file.
            var bytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(SerializeObject(eToken)), _entropy, DataProtectionScope.CurrentUser);

            if (!Directory.Exists(_tokenPath))
            {
                Directory.CreateDirectory(_tokenPath);
            }

            // The file is named from eToken.Key plus ".txt", so saving a token with the same key
            // overwrites the older file.
            var path = Path.Combine(_tokenPath, eToken.Key + ".txt");

            Console.WriteLine("Zapisanie tokenu do " + path);

            File.WriteAllBytes(path, bytes);
            WriteToBusinessLog.TokenSaved(path);
        }

        /// <summary>
        /// Request security token from sts.
        /// Endpoint of sts is read from the client endpoint configuration named 'stsClient'.
        /// </summary>
        /// <param name="relayPartyUri">Relay Party Address</param>
        private SecurityToken RequestSecurityToken(string relayPartyUri)
        {
            // Stays null when Issue fails. CreateCommunicationChannelForUser turns that null into
            // eDeskTaskSchedulerException.
            SecurityToken token = null;

            //create a channel to communicate with STS
            System.ServiceModel.Security.WSTrustChannelFactory trustChannelFactory =
                new System.ServiceModel.Security.WSTrustChannelFactory("stsClient");

            //load the client certificate by serial number to authenticate with STS
            trustChannelFactory.Credentials.ClientCertificate.SetCertificate(
                StoreLocation.LocalMachine, StoreName.My,
                X509FindType.FindBySerialNumber, CurrentEDeskConfiguration.SerialNumber);

            //build the RST (Request Security Token)
            var rst = new System.IdentityModel.Protocols.WSTrust.RequestSecurityToken
            {
                RequestType = "http://schemas.microsoft.com/idfx/requesttype/issue",
                AppliesTo = new System.IdentityModel.Protocols.WSTrust.EndpointReference(relayPartyUri),
                KeyType = "http://schemas.microsoft.com/idfx/keytype/bearer",
                TokenType = SecurityTokenTypes.Saml
            };

            //get the issued token
            var issuedToken = trustChannelFactory.CreateChannel();
            try
            {
                // STS errors are logged and swallowed here, so the caller sees only a null token.
                token = issuedToken.Issue(rst);
            }
            catch (System.Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }
            finally
            {
                // The trust channel is closed, or aborted if closing fails, whether Issue
                // succeeded or not.
                CloseOrAbort((ICommunicationObject)issuedToken);
            }

            return token;
        }
    }
}
