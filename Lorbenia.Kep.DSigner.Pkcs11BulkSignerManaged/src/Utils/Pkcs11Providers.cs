/*
 * Dictionary of PKCS#11 providers keyed by name, read from Pkcs11Settings XML. Each Provider holds
 * libraries tagged with a platform. Libraries returns a filtered copy that matches the bitness of
 * the current process, while AllLibraries exposes the stored list itself for merging and saving in
 * ConfigReader. Library compares by path and platform, so List.Contains finds duplicates during
 * the merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Utils
{
  class Pkcs11Providers : Dictionary<string, Pkcs11Providers.Provider>
  {
    public Pkcs11Providers() 
    {
    }

    public Pkcs11Providers(string pkcs11Providers)
    {
      try
      {
        // read XML document
        XmlTextReader txtReader = new XmlTextReader(pkcs11Providers, XmlNodeType.Element, null);
        txtReader.Normalization = true;
        XmlDocument sigPropertiesDoc = new XmlDocument();
        sigPropertiesDoc.Load(txtReader);
        txtReader.Close();

        // read providers
        foreach(XmlNode provider in sigPropertiesDoc.SelectNodes(@"Pkcs11Settings/Provider"))
        {
          List<Provider.Library> libs = new List<Provider.Library>();
          foreach (XmlNode libPathNode in provider.SelectNodes(@"LibPath"))
          {
            // A LibPath without a platform attribute throws, and the catch below then empties the
            // whole dictionary.
            libs.Add(new Provider.Library() { LibPath = libPathNode.InnerText, Platform = libPathNode.Attributes["platform"].Value });
          }
          string name = provider.Attributes["name"].Value;
          string enabled = provider.Attributes["enabled"].Value;

          // When a provider name repeats, only its first occurrence is kept.
          if (!this.ContainsKey(name))
          {
            this.Add(name, new Provider() { Name = name, Enabled = System.Convert.ToBoolean(enabled), Libraries = libs });
          }
        }
      }
      catch
      {
        // A missing attribute or a non-boolean enabled value leaves the dictionary empty, not
        // partly filled.
        this.Clear();
      }
    }

    internal class Provider
    {
      public string Name;
      public bool Enabled;

      private List<Library> libraries = new List<Library>();

      public List<Library> Libraries
      {
        get 
        {
          // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, which selects the "x86" or
          // "x64" entries, compared case-insensitively. The result is a new list, so adding to it
          // does not change the provider.
          if(System.IntPtr.Size == 4)
          {
            return libraries.Where(x => x.Platform.ToLower() == "x86").ToList();
          }
          else if(System.IntPtr.Size == 8)
          {
            return libraries.Where(x => x.Platform.ToLower() == "x64").ToList();
          }
          else
          {
            throw new NotImplementedException();
          }
        }
        set
        {
          libraries = value;
        }
      }

      /// <summary>
      /// Returns the stored list itself, so items added through it are kept by the provider.
      /// </summary>
      internal List<Library> AllLibraries
      {
        get 
        { 
          return libraries;
        }
      }
      
      internal class Library
      {
        public string LibPath;
        public string Platform;
        public override string ToString()
        {
          return "[" + Platform + "] " + LibPath;
        }
        public override bool Equals(object obj)
        {
          if (obj == null)
          {
            return false;
          }

          if (this.GetType() != obj.GetType())
          {
            return false;
          }

          // LibPath goes through object.Equals, so two null paths are equal; both comparisons are
          // case-sensitive.
          return (obj is Library) && (object.Equals(this.LibPath, ((Library)obj).LibPath) && this.Platform == ((Library)obj).Platform);
        }
        public override int GetHashCode()
        {
          // Equal libraries have equal path and platform strings, so they also get equal hash
          // codes, as Equals requires.
          return this.LibPath.GetHashCode() + this.Platform.GetHashCode();
        }
      }
    }
  }
}
