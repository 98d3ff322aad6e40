/*
 * Static store for configuration read from XML files. Certificate filters and the base PKCS#11
 * library list come from the program folder; signer properties and the user's copies of the
 * provider lists come from a per-user folder under local application data. The static constructor
 * runs Initialize on first use, and Initialize can be called again to reload. The default provider
 * list merges the user copy with the program copy: providers missing from the user copy are added,
 * and libraries of providers in both are appended when absent. StoreSigProperties and
 * StoreProviders write back to the user folder and return false instead of throwing.
 */
using System;
using System.Linq;
using System.Text;

using System.Reflection;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Utils
{
  static class ConfigReader
  {
    static CertificateFilters certFilters = null;
    static SignerProperties signerProperties = new SignerProperties();
    static Pkcs11Providers defaultPkcs11Providers = null;
    static Pkcs11Providers userPkcs11Providers = null;

    static ConfigReader()
    {
      // File.ReadAllText throws when certificatefilter.xml or default-pkcs11-libs.xml is missing
      // from the program folder; raised from here, this surfaces as a TypeInitializationException
      // on any use of the class.
      Initialize();
    }

    public static void Initialize()
    {
      // EXE assembly path
      UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
      string assemblyPath = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));

      // program data path
      certFilters = new CertificateFilters(File.ReadAllText(Path.Combine(getProgramDataFolder(), @"certificatefilter.xml"), Encoding.UTF8));
      
      // user data path
      signerProperties = null;
      // signerProperties stays null when the file is absent or cannot be read. A file that reads
      // but fails to parse still yields an object, only with null fields.
      try
      {
        if (File.Exists(Path.Combine(getUserDataFolder(), @"signerproperties.xml")))
        {
          signerProperties = new SignerProperties(File.ReadAllText(Path.Combine(getUserDataFolder(), @"signerproperties.xml"), Encoding.UTF8));
        }
      }
      catch { }

      // The user copy is read first; if it fails to parse, the Pkcs11Providers constructor leaves
      // it empty, and the check below then uses the program copy.
      if (File.Exists(Path.Combine(getUserDataFolder(), @"default-pkcs11-libs.xml")))
      {
        defaultPkcs11Providers = new Pkcs11Providers(File.ReadAllText(Path.Combine(getUserDataFolder(), @"default-pkcs11-libs.xml"), Encoding.UTF8));
      }

      Pkcs11Providers defaultPkcs11Providers_ProgramData = new Pkcs11Providers(File.ReadAllText(Path.Combine(getProgramDataFolder(), @"default-pkcs11-libs.xml"), Encoding.UTF8));
      // Example: the user copy has A with [x86] a.dll, and the program copy has A with [x86] a.dll
      // and [x64] b.dll, plus B. A gains only [x64] b.dll and B is added whole. A's Enabled flag
      // comes from the user copy.
      if (defaultPkcs11Providers == null || defaultPkcs11Providers.Count == 0)
      {
        defaultPkcs11Providers = defaultPkcs11Providers_ProgramData;
      }
      else
      {
        foreach (Pkcs11Providers.Provider pkcs11Provider in defaultPkcs11Providers_ProgramData.Values)
        {
          if (defaultPkcs11Providers.ContainsKey(pkcs11Provider.Name))
          {
            foreach (Pkcs11Providers.Provider.Library libPath in pkcs11Provider.AllLibraries)
            {
              // Contains uses Library.Equals, so a library counts as present when both its path
              // and its platform match.
              if (!defaultPkcs11Providers[pkcs11Provider.Name].AllLibraries.Contains(libPath))
              {
                defaultPkcs11Providers[pkcs11Provider.Name].AllLibraries.Add(libPath);
              }
            }
          }
          else
          {
            defaultPkcs11Providers.Add(pkcs11Provider.Name, pkcs11Provider);
          }
        }        
      }

      // Never null after this point; it stays empty when the user file is absent or unreadable.
      userPkcs11Providers = new Pkcs11Providers();
      if (File.Exists(Path.Combine(getUserDataFolder(), @"user-pkcs11-libs.xml"))) 
      {
        userPkcs11Providers = new Pkcs11Providers(File.ReadAllText(Path.Combine(getUserDataFolder(), @"user-pkcs11-libs.xml"), Encoding.UTF8));
      }      
    }

    public static bool StoreSigProperties()
    {
      try
      {
        string path = Path.Combine(getUserDataFolder(), @"signerproperties.xml");
        // The folder is created only when the file is absent, since an existing file means the
        // folder exists already.
        if (File.Exists(path))
        {
          File.Delete(path);
        }
        else
        {
          if (!Directory.Exists(getUserDataFolder()))
          {
            Directory.CreateDirectory(getUserDataFolder());
          }
        }

        XmlTextWriter xmlWriter = new XmlTextWriter(path, Encoding.UTF8);
        xmlWriter.Formatting = Formatting.Indented;
        xmlWriter.WriteStartDocument();

        xmlWriter.WriteStartElement("SignerProperties");
        // Reads the static SignerProperties property. A null object or certificate throws here and
        // ends in the false return below.
        xmlWriter.WriteElementString("SigningCertificate", System.Convert.ToBase64String(SignerProperties.SigningCertificate));
        xmlWriter.WriteElementString("Pkcs11ProviderName", SignerProperties.Pkcs11ProviderName);
        xmlWriter.WriteElementString("Pkcs11ProviderLibPath", SignerProperties.Pkcs11ProviderLibPath);
        xmlWriter.WriteElementString("SlotId", SignerProperties.SlotId);
        xmlWriter.WriteEndElement();
                
        xmlWriter.WriteEndDocument();
        xmlWriter.Close();

        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// The default list is always rewritten, while the user file is deleted and written again only
    /// when the user list is non-empty. A missing file is read back by Initialize as an empty list.
    /// </summary>
    public static bool StoreProviders()
    {
      try
      {
        if (!Directory.Exists(getUserDataFolder()))
        {
          Directory.CreateDirectory(getUserDataFolder());
        }

        string path = Path.Combine(getUserDataFolder(), @"default-pkcs11-libs.xml");
        if (File.Exists(path))
        {
          File.Delete(path);
        }
        storeProviders(defaultPkcs11Providers, path);
        
        path = Path.Combine(getUserDataFolder(), @"user-pkcs11-libs.xml");
        if (File.Exists(path))
        {
          File.Delete(path);
        }
        if(userPkcs11Providers != null && userPkcs11Providers.Count > 0)
        {
          storeProviders(userPkcs11Providers, path);
        }       
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Writes the layout that the Pkcs11Providers constructor reads: Pkcs11Settings/Provider with
    /// name and enabled attributes, and LibPath children with a platform attribute. Libraries of
    /// both platforms are written. Enabled is written as "True" or "False", which Convert.ToBoolean
    /// reads back.
    /// </summary>
    static void storeProviders(Pkcs11Providers providers, string path)
    {
      XmlTextWriter xmlWriter = new XmlTextWriter(path, Encoding.UTF8);
      xmlWriter.Formatting = Formatting.Indented;
      xmlWriter.WriteStartDocument();

      xmlWriter.WriteStartElement("Pkcs11Settings");
      foreach (Pkcs11Providers.Provider p in providers.Values)
      {
        xmlWriter.WriteStartElement("Provider");
        xmlWriter.WriteAttributeString("name", p.Name);
        xmlWriter.WriteAttributeString("enabled", p.Enabled.ToString());
        foreach (Pkcs11Providers.Provider.Library lib in p.AllLibraries)
        {
          xmlWriter.WriteStartElement("LibPath");
          xmlWriter.WriteAttributeString("platform", lib.Platform);
          xmlWriter.WriteString(lib.LibPath);
          xmlWriter.WriteEndElement();
        }
        xmlWriter.WriteEndElement();
      }
      xmlWriter.WriteEndElement();

      xmlWriter.WriteEndDocument();
      xmlWriter.Close();
    }

    internal static CertificateFilters CertFilters
    {
      get { return certFilters; }
    }

    internal static SignerProperties SignerProperties
    {
      get { return signerProperties; }
      set { signerProperties = value; }
    }

    internal static Pkcs11Providers DefaultPkcs11Providers
    {
      get { return defaultPkcs11Providers; }
    }

    internal static Pkcs11Providers UserPkcs11Providers
    {
      get { return userPkcs11Providers; }
    }

    static string getProgramDataFolder()
    {
      // The program folder is the directory of the running executable.
      return Application.StartupPath;
    }

    /// <summary>
    /// Takes the "Local AppData" value from the user's Explorer Shell Folders registry key and
    /// falls back to Environment's LocalApplicationData. If both are blank it throws; otherwise it
    /// appends two fixed subfolder names.
    /// </summary>
    static string getUserDataFolder()
    {
      string path = null;
      RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
      if (rk != null) 
      {
        path = rk.GetValue("Local AppData", "").ToString();
      }

      if (string.IsNullOrWhiteSpace(path))
      {
        path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      }

      if(string.IsNullOrWhiteSpace(path))
      {
        throw new Exception("Unable to retrieve LocalApplicationData path.");
      }

      return Path.Combine(path, "Lorbenia", "D.Bulk Signer");
    }
  }
}
