/*
 * Holds static licensing helpers. CheckLicenseWPF gives the public yes/no answer. Descriptor
 * handling reads an embedded XML resource into ValidationReport objects whose Errors list holds
 * plugin names and whose Warnings list holds format-identifier patterns. IsLicenseValid and
 * HasGoldenLicense then test a LicenseObject or the whole list against those reports. Every loader
 * and lookup here returns null instead of throwing when something fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;

namespace Lorbenia.Beldebex.DSigner.Common.Licensing
{
    public class Tools
    {
        public Tools()
        {
        }

        /// <summary>
        /// The list argument is not read. The result depends only on the local clock compared with
        /// a fixed cutoff in the code: true strictly before it, false from then on, and false if
        /// anything throws.
        /// </summary>
        public static bool CheckLicenseWPF( List<LicenseObject> licensedObjects )
        {
            try
            {
                if ( DateTime.Now < new DateTime(2027, 4, 30))
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        public static string GetPluginNameByObjectTypeName( string objectTypeName )
        {
            try
            {
                if ( String.IsNullOrWhiteSpace( objectTypeName ) )
                    return null;

                // Keeps the text after the last dot, so "A.B.Name" gives "Name". With no dot,
                // LastIndexOf returns -1 and Substring(0) keeps the whole string. A name that fits
                // no branch below gives null.
                string name = objectTypeName.Substring( objectTypeName.LastIndexOf( '.' ) + 1 );

                if ( name == StringDecoder.DecodeString( -467480592 ) )
                    return StringDecoder.DecodeString( -467480728 );

                if ( name == StringDecoder.DecodeString( -467480784 ) )
                    return StringDecoder.DecodeString( -467480738 );

                if ( name == StringDecoder.DecodeString( -467480608 ) )
                    return StringDecoder.DecodeString( -467480750 );

                if ( name == StringDecoder.DecodeString( -467480802 ) )
                    return StringDecoder.DecodeString( -467480760 );

                if ( name == StringDecoder.DecodeString( -467480624 ) )
                    return StringDecoder.DecodeString( -467482436 );

                if ( name == StringDecoder.DecodeString( -467480820 ) )
                    return StringDecoder.DecodeString( -467482446 );

                if ( name == StringDecoder.DecodeString( -467480640 ) )
                    return StringDecoder.DecodeString( -467482458 );

                if ( name == StringDecoder.DecodeString( -467480710 ) )
                    return StringDecoder.DecodeString( -467482468 );

                return null;
            }
            catch
            {
                return null;
            }
        }

        private static List<ValidationReport> LoadLicenseInfo()
        {
            try
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                // Single throws when zero or several resource names end with the suffix. That
                // failure, like a read error, makes this method return null rather than an empty
                // list.
                string s_ResouceFile = _assembly.GetManifestResourceNames()
                    .Single( i => i.EndsWith( StringDecoder.DecodeString( -467480698 ) ) );
                if ( string.IsNullOrWhiteSpace( s_ResouceFile ) )
                    throw new Exception( StringDecoder.DecodeString( -467482480 ) );

                string licenseDescriptors = null;

                using ( StreamReader sr = new StreamReader( _assembly.GetManifestResourceStream( s_ResouceFile ),
                    Encoding.UTF8 ) )
                {
                    licenseDescriptors = sr.ReadToEnd();
                }

                return LoadLicenseInfo( licenseDescriptors );
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each selected license node becomes one ValidationReport. Plugin names are lower-cased at
        /// the Errors step and patterns are kept unchanged. Any XML or XPath failure returns null,
        /// not a partial list.
        /// </summary>
        private static List<ValidationReport> LoadLicenseInfo( string licenseDescriptors )
        {
            try
            {
                List<ValidationReport> licenses = new List<ValidationReport>();

                XmlTextReader xmlreader = new XmlTextReader( Lorbenia.Beldebex.DSigner.Common.Tools.RemoveBOM( licenseDescriptors ), XmlNodeType.Element, null );
                xmlreader.Normalization = true;
                XmlDocument xd = new XmlDocument();
                xd.Load( xmlreader );
                xmlreader.Close();

                XmlNamespaceManager ns_manager = new XmlNamespaceManager( xd.NameTable );
                ns_manager.AddNamespace( StringDecoder.DecodeString( -467482397 ), StringDecoder.DecodeString( -467482408 ) );
                XmlNodeList license_nodes = xd.SelectNodes( StringDecoder.DecodeString( -467482611 ), ns_manager );

                foreach ( XmlNode license_node in license_nodes )
                {
                    ValidationReport license = new ValidationReport();

                    foreach ( XmlNode plugin_node in license_node.SelectNodes( StringDecoder.DecodeString( -467482507 ), ns_manager ) )
                    {
                        license.Errors().Add( plugin_node.InnerText.ToLower() );
                    }

                    foreach ( XmlNode formatidentifier_node in license_node.SelectNodes(
                        StringDecoder.DecodeString( -467482534 ),
                        ns_manager
                    ) )
                    {
                        license.Warnings().Add( formatidentifier_node.InnerText );
                    }

                    licenses.Add( license );
                }

                return licenses;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Descriptors are tried in order and the first match wins. A descriptor passes on plugin
        /// when HasNoErrors() is true or its Errors list contains licObj.Plugin. It then passes if
        /// it has no warnings or any pattern matches. For example, with plugins {"x"}, patterns
        /// {"^ab"} and object ("x","abc"), the result is true; with object ("y","abc"), that
        /// descriptor is skipped. An empty list gives false.
        /// </summary>
        private static bool IsLicenseValid( LicenseObject licObj, List<ValidationReport> licDescriptors )
        {
            // For each license descriptor test if the license object fits the license descriptor
            foreach ( ValidationReport licDescriptor in licDescriptors )
            {
                // If licDescriptor has no plugin and oif, then licenseobject based on this descriptor is a valid license
                // (golden license)
                if ( licDescriptor.IsEmpty() )
                    return true;

                // Test valid plugins
                if ( !licDescriptor.HasNoErrors() && !licDescriptor.Errors().Contains( licObj.Plugin ) )
                    continue;

                if ( licDescriptor.HasNoWarnings() )
                    return true;

                // Test valid ofi
                foreach ( string oif in licDescriptor.Warnings() )
                {
                    // The pattern comes from descriptor text. An invalid pattern throws
                    // ArgumentException, which this method does not catch.
                    Regex r = new Regex( oif );
                    // IsMatch is unanchored, so a pattern "ab" also matches "xaby" unless the
                    // pattern itself uses ^ or $.
                    if ( r.IsMatch( licObj.ObjectFormatIdentifier ) )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike IsLicenseValid, an empty descriptor list counts as a golden license here. A null
        /// list throws when Count is read.
        /// </summary>
        private static bool HasGoldenLicense( List<ValidationReport> licDescriptors )
        {
            // Found golden license
            if ( licDescriptors.Count == 0 )
                return true;

            foreach ( ValidationReport licDescriptor in licDescriptors )
            {
                if ( licDescriptor.IsEmpty() )
                    return true;
            }

            // Can't find golden license
            return false;
        }
    }
}
