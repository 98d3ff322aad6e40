/*
 * Loads, holds and saves the user's proxy settings and turns them into an IWebProxy for a given
 * destination. The static constructor calls Initialize, which reads network.xml from the .lorbenia
 * folder in the user profile into the shared static Proxy. It falls back to system proxy settings
 * when the file is missing or rejected with an XmlException. GetWebProxyInstance picks a proxy by
 * type (system, none, manual host and port, or a PAC script run through WinHTTP), attaches
 * credentials and then probes the destination. On a Basic 407 the probe asks the host application
 * through RequestCredentials and retries, and a successful probe triggers SaveProxy, which
 * rewrites the file with an Aes-encrypted password and reloads it through Initialize.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Net;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Lorbenia.Commons.Localization;


namespace Lorbenia.Commons.Configuration
{
    public static class NetworkSettings
    {
        /// <summary>
        /// The host application supplies this to prompt the user; returning false means the user
        /// declined, and TestConnection then gives up with the proxy's error.
        /// </summary>
        public delegate bool RequestCredentialsDelegate(string message, out string userName, out string password, out string domain);

        /// <summary>
        /// Mutable holder of one proxy configuration; initializeProxy fills its fields, and
        /// TestConnection may overwrite Username and Password after a prompt.
        /// </summary>
        public class ProxySettings
        {
            /// <summary>
            /// Enum.Parse in initializeProxy is case-sensitive, so each spelling that may appear in
            /// the stored Type text needs its own name; for example "none" and "DirectConnection"
            /// both parse to DIRECT.
            /// </summary>
            public enum ProxyTypes { AUTO = 0, DIRECT = 1, MANUAL = 2, PAC = 3,
                // tie iste typy pod nazvami, ktore pouzivaju formulare nastaveni proxy
                System = AUTO, SystemProxy = AUTO, system = AUTO, IE = AUTO, AutomaticallyDetectedSettings = AUTO,
                Direct = DIRECT, none = DIRECT, None = DIRECT, DirectConnection = DIRECT,
                Manual = MANUAL, manual = MANUAL, ManualConnection = MANUAL,
                Pac = PAC, automatic = PAC, URL = PAC, ConfigurationScriptConnection = PAC }
            
            public ProxyTypes ProxyType;
            /// <summary>
            /// Host names for which MANUAL mode skips the proxy; List.Contains compares them with
            /// the destination host by exact string equality, with no wildcards or suffix matching.
            /// </summary>
            public List<string> Bypass;
            public string Server;
            /// <summary>
            /// Used with Server only in MANUAL mode; it is 0 when the Port element is absent.
            /// </summary>
            public Int32 Port;
            public string PacUrl;
            public string Username;
            public string Password;

            /// <summary>
            /// Returns null for DIRECT and for a bypassed MANUAL host; a null Proxy on a request
            /// means no proxy. Any failure, including one from the probe, is rethrown as a
            /// WebException that carries destinationUrl.
            /// </summary>
            public IWebProxy GetWebProxyInstance(string destinationUrl)
            {
                try
                {
                    IWebProxy webProxy = null;
                    switch(this.ProxyType)
                    {
                        case ProxyTypes.AUTO:
                            webProxy = WebRequest.GetSystemWebProxy();
                            break;
                        case ProxyTypes.DIRECT:
                            webProxy = null;
                            break;
                        case ProxyTypes.MANUAL:
                            if(this.Bypass != null && this.Bypass.Count > 0 && Uri.IsWellFormedUriString(destinationUrl, UriKind.RelativeOrAbsolute))
                            {
                                Uri uri = new Uri(destinationUrl);
                                if (this.Bypass.Contains(uri.Host))
                                {
                                    break;
                                }
                            }
                            // WebProxy(host, port) builds the proxy address from Server and Port;
                            // a Server that is not a well-formed URI string aborts here, and the
                            // catch below wraps the exception.
                            if(!Uri.IsWellFormedUriString(this.Server, UriKind.RelativeOrAbsolute))
                            {
                                throw new Exception("Invalid proxy URL.");
                            }
                            webProxy = new WebProxy(this.Server, this.Port);
                            break;
                        case ProxyTypes.PAC:
                            // The PAC script is run for this particular destination, and the first
                            // proxy it names becomes the WebProxy address.
                            webProxy = new WebProxy(getProxyForUrlUsingPac(destinationUrl, this.PacUrl));
                            break;
                    }
                    
                    // The system proxy gets the logged-on user's default credentials; other types
                    // get the stored Username and Password, but only when a user name exists and
                    // there is a proxy object to hold them.
                    if(this.ProxyType == ProxyTypes.AUTO)
                    {
                        webProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                    else
                    {
                        string userName;
                        string domain;
                        // For example, "CORP\jdoe" gives domain "CORP" and user "jdoe"; "jdoe"
                        // gives an empty domain, which selects the two-argument NetworkCredential
                        // below.
                        GetUsernameAndDomain(this.Username, out domain, out userName);
                        if (!string.IsNullOrEmpty(userName) && webProxy != null)
                        {
                            if (string.IsNullOrWhiteSpace(domain))
                            {
                                webProxy.Credentials = new NetworkCredential(userName, this.Password);
                            }
                            else
                            {
                                webProxy.Credentials = new NetworkCredential(userName, this.Password, domain);
                            }
                        }
                    }

                    // The probe may prompt for new credentials and store them on this instance
                    // before it returns true.
                    string error;
                    if (TestConnection(destinationUrl, ref webProxy, out error))
                    {
                        //ak bolo treba pouzit credentials, tak by sme mali nastavenia ulozit
                        SaveProxy();
                    }

                    return webProxy;
                }
                catch(Exception ex)
                {
                    throw new WebException("Lorbenia.Commons.Configuration.ProxySettings.GetWebProxyInstance: " + ex.Message + System.Environment.NewLine + "destinationUrl=" + destinationUrl, ex);
                }
            }

            /// <summary>
            /// Splits at the first backslash, so "A\B\C" gives domain "A" and user "B\C". A
            /// backslash at position 0 is not a separator: "\jdoe" comes back whole as the user
            /// name with an empty domain. Null or whitespace input gives two empty strings.
            /// </summary>
            internal static void GetUsernameAndDomain(string domainAndUserName, out string domain, out string username)
            {
                if (string.IsNullOrWhiteSpace(domainAndUserName))
                {
                    domain = string.Empty;
                    username = string.Empty;
                    return;
                }

                int slashPos = domainAndUserName.IndexOf('\\');
                if (slashPos > 0)
                {
                    domain = domainAndUserName.Substring(0, slashPos);
                    username = domainAndUserName.Substring(slashPos + 1);
                }
                else
                {
                    domain = string.Empty;
                    username = domainAndUserName;
                }
            }


            /// <summary>
            /// Sends a request to address through proxy and loops until it succeeds, or fails for
            /// any reason other than a 407 that the user answered. Each accepted prompt replaces
            /// the proxy credentials and retries. error stays empty on success.
            /// </summary>
            internal bool TestConnection(string address, ref IWebProxy proxy, out string error)
            {
                error = "";
                // The proxy address shown in the prompt is resolved once, before the loop; with a
                // null proxy it stays null.
                string proxyUrl = (proxy == null) ? null : proxy.GetProxy(new Uri(address)).AbsoluteUri;

                while (true)
                {
                    var req = (HttpWebRequest)WebRequest.Create(address);
                    req.Proxy = proxy;

                    try
                    {
                        // GetResponse throws WebException for error statuses, so reaching the
                        // return means the request got a non-error response; the body is disposed
                        // unread.
                        using (req.GetResponse()) { }
                        return true;
                    }
                    catch (WebException ex)
                    {
                        // Only a 407 from the proxy leads to a credential prompt; any other
                        // WebException, including one without a Response such as a timeout, ends
                        // the probe with false.
                        if (ex.Response != null && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            string realm;
                            bool realmRead = getRealm((HttpWebResponse)ex.Response, out realm, out error);
                            // The error response is closed to release its connection before the
                            // return or the retry.
                            ex.Response.Close();
                            if (!realmRead)
                            {
                                error = "TestConnection: " + error;
                                return false;
                            }

                            string msg;
                            // proxyUrl and realm are passed as format arguments 0 and 1 of the
                            // localized template; a missing resource key gives an empty template
                            // and so an empty prompt.
                            if (string.IsNullOrWhiteSpace(realm))
                            {
                                msg = string.Format(LanguageReader.GetString("NetworkSettings.ProxySettings.ProxyAuthenticationRequired"), proxyUrl);
                            }
                            else
                            {
                                msg = string.Format(LanguageReader.GetString("NetworkSettings.ProxySettings.ProxyAuthenticationRequiredWithRealm"), proxyUrl, realm);
                            }

                            // Without a prompt handler a 407 cannot be answered, so the probe
                            // fails instead of retrying.
                            if (NetworkSettings.RequestCredentials == null)
                            {
                                error = "TestConnection: RequestCredentials delegate not set.";
                                return false;
                            }

                            string uname, pass, domain;
                            if (NetworkSettings.RequestCredentials(msg, out uname, out pass, out domain))
                            {
                                proxy.Credentials = new NetworkCredential(uname, pass, domain);
                                this.Username = (string.IsNullOrWhiteSpace(domain)) ? uname : domain + "\\" + uname;
                                this.Password = pass;
                                // The request is retried with the new credentials, and every
                                // further 407 prompts again.
                                continue;
                            }

                            error = "TestConnection: " + ex.Message;
                            return false;
                        }
                        else
                        {
                            if (ex.Response != null)
                            {
                                ex.Response.Close();
                            }
                            error = "TestConnection: " + ex.Message;
                            return false;
                        }
                    }
                }
            }


            /// <summary>
            /// Returns false only when the Proxy-Authenticate header is missing or its scheme is
            /// not Basic (for example NTLM or Negotiate), and TestConnection reports that as
            /// failure. A Basic header without a realm returns true with a null realm.
            /// </summary>
            private static bool getRealm(HttpWebResponse response, out string realm, out string error)
            {
                error = null;
                string proxyAuthenticate = response.Headers[System.Net.HttpResponseHeader.ProxyAuthenticate];
                if (string.IsNullOrWhiteSpace(proxyAuthenticate))
                {
                    error = "Response does not contain Proxy-Authenticate header field";
                    realm = null;
                    return false;
                }
                else if (!proxyAuthenticate.ToLower().StartsWith("basic"))
                {
                    error = "Unsupported Proxy-Authenticate scheme";
                    realm = null;
                    return false;
                }


                // The quoted realm must end the header value; for example, Basic realm="corp
                // proxy" matches realm="corp proxy", and removing "realm=" and the quotes leaves
                // corp proxy.
                var m = Regex.Match(proxyAuthenticate, "realm=\"(.+)\"$", RegexOptions.Singleline);
                if (!m.Success)
                {
                    realm = null;
                    return true;
                }
                realm = m.Value.Replace("realm=", "").Trim('"');
                return true;
            }
        }


        /// <summary>
        /// Static field initializers, PROXY_NS and RequestCredentials among them, run before this
        /// body, so Initialize can use them; an exception here surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        static NetworkSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Replaces the static Proxy each time it runs; SaveProxy also calls it to reload what it
        /// just wrote.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                var configXmlPath = getProxyConfigXmlPath();
                if (!File.Exists(configXmlPath))
                {
                    Proxy = new ProxySettings() { ProxyType = ProxySettings.ProxyTypes.AUTO };
                }
                else
                {

                    //initialize proxy
                    {
                        string error;
                        // LoadXmlDocument throws XmlException on unparsable content or on a
                        // missing or different root namespace, and the handler below deals with it
                        // by deleting the file.
                        XmlDocument document = Lorbenia.Commons.Xml.Tools.LoadXmlDocument(configXmlPath, PROXY_NS, out error);
                        if (document == null)
                        {
                            throw new System.Exception("Network settings initialization error 1: " + error + " Path: " + configXmlPath);
                        }

                        // initializeProxy traps its own exceptions, such as an unknown Type name
                        // or a Password that will not decrypt, so they arrive here as error 3 and
                        // are wrapped in a WebException without deleting the file.
                        if (!initializeProxy(document, out error))
                        {
                            throw new System.Exception("Network settings initialization error 3: " + error + " Path: " + configXmlPath);
                        }
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
                // An XmlException marks the file as unusable, so it is removed and system settings
                // are assumed; a failed delete is ignored and AUTO is still assigned.
                var configXmlPath = getProxyConfigXmlPath();
                if (File.Exists(configXmlPath))
                {
                    try
                    {
                        File.Delete(configXmlPath);
                    }
                    catch { }

                    Proxy = new ProxySettings() { ProxyType = ProxySettings.ProxyTypes.AUTO };
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Net.WebException("Lorbenia.Commons.Configuration.NetworkSettings.Initialize: " + ex.Message, ex);
            }
        }


        /// <summary>
        /// The current settings shared by the whole process; Initialize replaces the instance
        /// wholesale, and SaveProxy reads from it.
        /// </summary>
        public static ProxySettings Proxy;

        /// <summary>
        /// Writes the static Proxy to network.xml in the namespace that LoadXmlDocument checks,
        /// then reloads it, so Proxy becomes a new instance built from the file. An existing file
        /// is deleted first; the directory is created only when the file is absent and the folder
        /// is missing.
        /// </summary>
        public static void SaveProxy()
        {
            string userProfileDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            string configDir = System.IO.Path.Combine(userProfileDir, ".lorbenia");
            string configFile = getProxyConfigXmlPath();

            if (File.Exists(configFile))
            {
                File.Delete(configFile);
            }
            else if (!System.IO.Directory.Exists(configDir))
            {
                System.IO.Directory.CreateDirectory(configDir);
            }

            var xmlWriter = new XmlTextWriter(configFile, System.Text.Encoding.UTF8);
            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("NetworkSettings");
            xmlWriter.WriteAttributeString("xmlns", PROXY_NS);


            xmlWriter.WriteStartElement("Proxy");
            // aliasy v ProxyTypes maju rovnake hodnoty, do suboru ide povodny nazov typu
            xmlWriter.WriteElementString("Type", new[] { "AUTO", "DIRECT", "MANUAL", "PAC" }[(int)Proxy.ProxyType]);
            xmlWriter.WriteElementString("Server", Proxy.Server);
            xmlWriter.WriteElementString("Port", Proxy.Port.ToString());
            {
                xmlWriter.WriteStartElement("Bypass");
                if (Proxy.Bypass != null)
                {
                    // Entries are joined with ";", which initializeProxy splits on again together
                    // with ","; for example, ["a","b"] is written as a;b.
                    xmlWriter.WriteRaw(string.Join(";", Proxy.Bypass.ToArray()));
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteElementString("PacUrl", Proxy.PacUrl);
            xmlWriter.WriteElementString("Username", Proxy.Username);
            // The password is encrypted only when a user name is present; on load, Aes.Decrypt
            // maps an empty element back to an empty string.
            if (string.IsNullOrWhiteSpace(Proxy.Username))
            {
                xmlWriter.WriteElementString("Password", "");
            }
            else
            {
                xmlWriter.WriteElementString("Password", Cryptography.Aes.Encrypt(Proxy.Password));
            }
            xmlWriter.WriteEndElement();


            xmlWriter.WriteStartElement("CredentialsList");
            {
                xmlWriter.WriteStartElement("Credentials");
                xmlWriter.WriteElementString("Username", "");
                xmlWriter.WriteElementString("Password", "");
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Closing the writer flushes the file before Initialize reads it back.
            xmlWriter.Close();

            Initialize();
        }

        /// <summary>
        /// Stays null until the host application assigns it; TestConnection checks for null before
        /// calling it.
        /// </summary>
        public static RequestCredentialsDelegate RequestCredentials = null;

        /// <summary>
        /// The root namespace that SaveProxy writes and LoadXmlDocument requires; Initialize
        /// rejects and deletes a file with any other namespace.
        /// </summary>
        private static string PROXY_NS = "http://www.lorbenia.sk/commons/configuration/network/v1.0";


        /// <summary>
        /// Builds Proxy from the document. A document without a Proxy element yields AUTO, and any
        /// parsing exception comes back as error text with false instead of being thrown.
        /// </summary>
        private static bool initializeProxy(XmlDocument configXmlDoc, out string error)
        {
            try
            {
                error = string.Empty;
                if (configXmlDoc == null)
                {
                    error = "configXmlDoc is null";
                    return false;
                }


                // The ns prefix is needed because every element sits in PROXY_NS; unprefixed XPath
                // would match nothing.
                var nsMgr = new XmlNamespaceManager(configXmlDoc.NameTable);
                nsMgr.AddNamespace("ns", PROXY_NS);

                XmlNode proxy = configXmlDoc.SelectSingleNode("/ns:NetworkSettings/ns:Proxy", nsMgr);
                if (proxy == null)
                {
                    Proxy = new ProxySettings()
                    { ProxyType = ProxySettings.ProxyTypes.AUTO };
                }
                else
                {
                    // A missing Bypass element gives an empty list; for example, "a; b,,c" splits
                    // into "a", " b" and "c", and the Trim below gives a, b, c.
                    List<string> bypass = new List<string>((proxy.SelectSingleNode("ns:Bypass", nsMgr)?.InnerText.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries)) ?? new string[0]);
                    bypass = bypass?.ConvertAll(p => p.Trim());
                    
                    // Type is required, since a missing element throws and is caught below, and it
                    // must match an enum name. Port is 0 when absent, but an empty Port element
                    // makes Convert.ToInt32 throw.
                    Proxy = new ProxySettings()
                    {
                        ProxyType = (ProxySettings.ProxyTypes)Enum.Parse(typeof(ProxySettings.ProxyTypes), proxy.SelectSingleNode("ns:Type", nsMgr).InnerText),
                        Server = proxy.SelectSingleNode("ns:Server", nsMgr)?.InnerText,
                        Bypass = bypass,
                        Port = (proxy.SelectSingleNode("ns:Port", nsMgr) == null) ? 0 : Convert.ToInt32(proxy.SelectSingleNode("ns:Port", nsMgr)?.InnerText),
                        PacUrl = proxy.SelectSingleNode("ns:PacUrl", nsMgr)?.InnerText,
                        Username = proxy.SelectSingleNode("ns:Username", nsMgr)?.InnerText,
                        Password = Cryptography.Aes.Decrypt(proxy.SelectSingleNode("ns:Password", nsMgr)?.InnerText)
                    };
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Resolves to &lt;profile&gt;\.lorbenia\network.xml and throws when the user profile
        /// folder cannot be resolved.
        /// </summary>
        private static string getProxyConfigXmlPath()
        {
            string userProfileDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            if (string.IsNullOrWhiteSpace(userProfileDir))
            {
                throw new Exception("Unable to retrieve LocalApplicationData path.");
            }

            return System.IO.Path.Combine(userProfileDir, ".lorbenia", "network.xml");
        }

        /// <summary>
        /// P/Invoke declarations used by getProxyForUrlUsingPac; the structs are sequential with
        /// Unicode strings to match the wide-character WinHTTP functions.
        /// </summary>
        internal class Win32Api
        {
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WINHTTP_AUTOPROXY_OPTIONS
            {
                [MarshalAs(UnmanagedType.U4)]
                public int dwFlags;
                [MarshalAs(UnmanagedType.U4)]
                public int dwAutoDetectFlags;
                public string lpszAutoConfigUrl;
                public IntPtr lpvReserved;
                [MarshalAs(UnmanagedType.U4)]
                public int dwReserved;
                public bool fAutoLoginIfChallenged;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WINHTTP_PROXY_INFO
            {
                [MarshalAs(UnmanagedType.U4)]
                public int dwAccessType;
                public string lpszProxy;
                public string lpszProxyBypass;
            }

            public const int WINHTTP_ACCESS_TYPE_DEFAULT_PROXY = 0;
            public const int WINHTTP_ACCESS_TYPE_NO_PROXY = 1;
            public const int WINHTTP_ACCESS_TYPE_NAMED_PROXY = 3;

            public const int WINHTTP_AUTOPROXY_AUTO_DETECT = 0x00000001;
            public const int WINHTTP_AUTOPROXY_CONFIG_URL = 0x00000002;
            public const int WINHTTP_AUTOPROXY_RUN_INPROCESS = 0x00010000;
            public const int WINHTTP_AUTOPROXY_RUN_OUTPROCESS_ONLY = 0x00020000;
            public const int WINHTTP_AUTO_DETECT_TYPE_DHCP = 0x00000001;
            public const int WINHTTP_AUTO_DETECT_TYPE_DNS_A = 0x00000002;

            [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern bool WinHttpGetProxyForUrl(IntPtr hSession, string lpcwszUrl, ref WINHTTP_AUTOPROXY_OPTIONS pAutoProxyOptions, ref WINHTTP_PROXY_INFO pProxyInfo);

            [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern IntPtr WinHttpOpen(string pwszUserAgent, int dwAccessType, IntPtr pwszProxyName, IntPtr pwszProxyBypass, int dwFlags);

            [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern bool WinHttpCloseHandle(IntPtr hInternet);

            [DllImport("kernel32.dll", SetLastError = false)]
            public static extern int GetLastError();
        }


        /// <summary>
        /// Opens a WinHTTP session, runs the PAC script at pacUri for destinationUrl, closes the
        /// session and returns the first proxy listed. For example, "p1:8080; p2:3128" gives
        /// "p1:8080", while an empty or null list gives null. On failure it throws with the Win32
        /// error code, and GetWebProxyInstance wraps that exception.
        /// </summary>
        private static string getProxyForUrlUsingPac(string destinationUrl, string pacUri)
        {
            var hWinHttpSession = Win32Api.WinHttpOpen("Lorbenia.Beldebex.ProxySettings", Win32Api.WINHTTP_ACCESS_TYPE_DEFAULT_PROXY, System.IntPtr.Zero, System.IntPtr.Zero, 0);
            Win32Api.WINHTTP_AUTOPROXY_OPTIONS proxyOptions = new Win32Api.WINHTTP_AUTOPROXY_OPTIONS();
            Win32Api.WINHTTP_PROXY_INFO proxyInfo = new Win32Api.WINHTTP_PROXY_INFO();
            // The CONFIG_URL flag makes WinHTTP fetch the script from lpszAutoConfigUrl.
            proxyOptions.dwFlags = Win32Api.WINHTTP_AUTOPROXY_CONFIG_URL;
            proxyOptions.dwAutoDetectFlags = Win32Api.WINHTTP_AUTO_DETECT_TYPE_DHCP | Win32Api.WINHTTP_AUTO_DETECT_TYPE_DNS_A;
            proxyOptions.lpszAutoConfigUrl = pacUri;
            bool success = Win32Api.WinHttpGetProxyForUrl(hWinHttpSession, destinationUrl, ref proxyOptions, ref proxyInfo);
            Win32Api.WinHttpCloseHandle(hWinHttpSession);

            if(success)
            {
                string[] proxies = proxyInfo.lpszProxy?.Split(new char[] { ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                return (proxies != null && proxies.Length > 0) ? proxies[0] : null;
            }
            else
            {
                throw new Exception("Lorbenia.Beldebex.ProxySettings.getProxyForUrlUsingPac: " + Win32Api.GetLastError());
            }
        }
    }
}
