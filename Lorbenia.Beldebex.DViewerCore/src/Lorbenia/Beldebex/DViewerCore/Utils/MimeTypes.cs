using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// This class represents mime-types mapping functionality.
    /// </summary>
    internal class MimeTypes {
    	/// <summary>Maps mimetype to extension.</summary>
    	static private Hashtable mimeTypesToExts;
    	/// <summary>Maps mimetype to desciption.</summary>
    	static private Hashtable mimeTypesToDescr;
        /// <summary>Maps extension to mimetype. It says which mimetype to return for each extension.</summary>
        static private Hashtable extsToMimeTypes;

        /// <summary>Namespace of the mimetypes.xml file.</summary>
        private const string mimeNs = "http://www.lorbenia.sk/ep/products/dviewer/configuration/mimetypes/v1.0";


    	/// <summary>
    	/// Initializes hash tables.
    	/// </summary>
    	static MimeTypes()
        {
    		// Tables are filled once per process by the static constructor; any exception here
    		// makes every later use of MimeTypes fail with TypeInitializationException.
    		mimeTypesToExts = new Hashtable();
    		mimeTypesToDescr = new Hashtable();
    		extsToMimeTypes = new Hashtable();

            //XmlDocument builds the whole tree in memory and is a little bit slow.
            //So load the document once and save extracted data in hashtables.

            string mimeTypesPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Lorbenia\\DViewer", "mimetypes.xml");

            // The file is read as UTF-8 text and stripped of a byte order mark before parsing.
            XmlTextReader mimeTypesReader = new XmlTextReader(Tools.RemoveBOM(System.IO.File.ReadAllText(mimeTypesPath, Encoding.UTF8)), XmlNodeType.Element, null);
            mimeTypesReader.Normalization = true;
    		XmlDocument doc = new XmlDocument();
    		doc.Load(mimeTypesReader);
    		mimeTypesReader.Close();

            //update namespace starymi verziami
            if (!String.IsNullOrWhiteSpace(doc.DocumentElement.NamespaceURI))
            {
                // A namespace other than the expected one stops initialisation instead of being
                // read with the wrong mapping.
                if (!Object.Equals(mimeNs, doc.DocumentElement.NamespaceURI))
                {
                    throw new Exception("Unknown mimetypes.xml namespace: " + doc.DocumentElement.NamespaceURI);
                }
            }
            else
            {
                // A file without a namespace is given one, written back to disk and reloaded, so
                // the XPath below finds its elements; this needs write access to the file.
                doc.DocumentElement.SetAttribute("xmlns", MimeTypes.mimeNs);
                doc.Save(mimeTypesPath);
                doc = new XmlDocument();
                doc.Load(mimeTypesPath);

            }

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
            nsMgr.AddNamespace("mime", mimeNs);
            
            //Treba namespace. Oni to nevolaju.
            XmlNodeList entries = doc.SelectNodes("//mime:mimetypes/mime:entry", nsMgr);


            foreach (XmlNode node in entries) {
    			// Keys are stored in lowercase; every lookup below lowercases its input to match.
    			// An entry missing any of these attributes throws.
    			String ext = node.Attributes["extension"].Value.ToLower();
    			String type = node.Attributes["mimetype"].Value.ToLower();
                String desc = node.Attributes["description"].Value;

    			if (ext.StartsWith(".")) {
    				ext = ext.Substring(1);
    			}
    			//Update mimeTypesToExts accordingly.
    			if (mimeTypesToExts.ContainsKey(type)){
    				mimeTypesToExts[type] = ext;
    			} else {
    				mimeTypesToExts.Add(type, ext);
    			}

                if (mimeTypesToDescr.ContainsKey(type)){
    				mimeTypesToDescr[type] = desc;
    			} else {
    				mimeTypesToDescr.Add(type, desc);
    			}

                //Don't remap extensions, as one extension can't have multiple mappings.
                //Add this mapping only if it isn't already in extsToMimeTypes.
                if (!extsToMimeTypes.ContainsKey(ext)){
    				extsToMimeTypes.Add(ext, type);
    			}


    		}
    	}

    	/// <summary>
    	/// Gets extension for a MIME type.
    	/// </summary>
    	/// <param name="mimeType">MIME type without charset, pl. "text/html".</param>
    	/// <returns>Extension corresponding to specified MIME type. Returned extension starts with dot.</returns>
    	public static String GetExtension(String mimeType)
        {
    		if (String.IsNullOrWhiteSpace(mimeType)) {
    			return null;
    		}
    		mimeType = mimeType.ToLower().Trim();

            // Strips parameters, e.g. "text/html; charset=utf-8" becomes "text/html". A ';' at
            // position 0 is left in place and the lookup then fails.
            int mimeTypeEnd = mimeType.IndexOf(';');

            if (mimeTypeEnd > 0)
            {
                mimeType = mimeType.Substring(0, mimeTypeEnd);
            }

    		if (!mimeTypesToExts.ContainsKey(mimeType)) {
    			return null;
    		}

            String ext = mimeTypesToExts[mimeType] as String;
            if (ext == null) {
    			return null;
    		}

    		//Make sure the returned extension starts with a dot.
            if (!ext.StartsWith(".")) {
    			ext = "." + ext;
    		}

    		//Make sure the returned extension is lower-cased.
            return ext.ToLower();
    	}

        /// <summary>
        /// zisti mimetyp suboru z pripony
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static String GetMimeType(String extension)
        {
            if (String.IsNullOrWhiteSpace(extension))
            {
                return null;
            }
            // Only one leading dot is removed, and before trimming, so " .pdf" keeps its dot and
            // is not found.
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }
            extension = extension.Trim();

            if (!extsToMimeTypes.ContainsKey(extension.ToLower()))
            {
                return null;
            }

            String ext = extsToMimeTypes[extension.ToLower()] as String;
            if (ext == null)
            {
                return null;
            }

            return ext.ToLower();
        }

        /// <summary>
        /// Returns the description from the file, or null for an empty or unlisted MIME type;
        /// parameters after ';' are ignored as in GetExtension.
        /// </summary>
        public static String GetDescription(String mimeType)
        {
            if (String.IsNullOrWhiteSpace(mimeType))
            {
                return null;
            }
            mimeType = mimeType.ToLower().Trim();

            int mimeTypeEnd = mimeType.IndexOf(';');

            if (mimeTypeEnd > 0)
            {
                mimeType = mimeType.Substring(0, mimeTypeEnd);
            }

            if (!mimeTypesToDescr.ContainsKey(mimeType))
            {
                return null;
            }

            return mimeTypesToDescr[mimeType] as String;
        }
    }
}
