/*
 * Static helpers for the signing run that turn an input name, the general settings and a timestamp
 * into output file and folder paths, adding a numeric index when the target already exists. They
 * also map file extensions to MIME types and strings to PDF conformance levels, rewrite error
 * messages so file names appear next to or in place of object IDs, and probe input text to tell
 * ASiC containers and XML documents apart by their root element. The file name builders call
 * GetNextUniqueFileNumber, which reads the output folder, so their result depends on what is on
 * disk at call time. BuildSuccessFileName also reads the selected signature formats from the
 * shared configuration.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Resources;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;
using System.Collections.Generic;
using System.IO;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SignUp;
using Lorbenia.Beldebex.AsicFactory;
using System.Xml;
using System.Linq;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class DoSignUpHelper
    {
	    public DoSignUpHelper()
	    {
	    }

	    /// <summary>
	    /// The returned path has no outputExtension appended; outputExtension is only used to test
	    /// whether the target already exists. The original extension stays in the name only when
	    /// UseDefaultFileExtension is set, and the timestamp only when AddTimestampToFileName is
	    /// set.
	    /// </summary>
	    public static string BuildSuccessFileName(string outPath, string fileName, string outputExtension, DateTime timeStamp, VseobecneNastaveniaModel vseobecneNastavenia)
	    {
		    string fileExtension = Path.GetExtension(fileName).ToLower();

		    bool addTimestampToFileName = vseobecneNastavenia.AddTimestampToFileName;
		    bool useDefaultFileExtension = vseobecneNastavenia.UseDefaultFileExtension;

		    bool containsFormatPAdES_PDFA = false;
		    // True when the configured signature formats contain a selected entry whose lowercased
		    // code equals FormatPAdES_BASELINE_LT_TM; only the configured code is lowercased
		    // before the comparison.
		    bool containsFormatCAdES_BASELINE_LT_TM = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.FormatyPodpisu.Any(q => q.Kod.ToLower() == AppConstants.FormatPAdES_BASELINE_LT_TM && q.Selected);

		    string result = Path.Combine(outPath, string.Format(AppConstants.OutputSuccesRename, Path.GetFileNameWithoutExtension(fileName), useDefaultFileExtension ? Path.GetExtension(fileName) : string.Empty, addTimestampToFileName ? timeStamp.ToString(AppConstants.TimeFormat) : string.Empty));

		    if (containsFormatPAdES_PDFA & containsFormatCAdES_BASELINE_LT_TM)
		    {
			    outputExtension = ContentSignedModel.Extension;
		    }

		    string resultWithExtension = result + outputExtension;
		    // When the target exists, the name is rebuilt with the second format string, which
		    // takes the next index from GetNextUniqueFileNumber as an extra argument; the indexed
		    // name is returned without another existence check.
		    if (File.Exists(resultWithExtension))
		    {
			    result = Path.Combine(outPath, string.Format(AppConstants.OutputSuccesRename_2, Path.GetFileNameWithoutExtension(fileName), useDefaultFileExtension ? Path.GetExtension(fileName) : string.Empty, addTimestampToFileName ? timeStamp.ToString(AppConstants.TimeFormat) : string.Empty, GetNextUniqueFileNumber(resultWithExtension)));
		    }  
		    return result;
	    }
        
	    /// <summary>
	    /// Built like BuildSuccessFileName, but with the fail format strings and without reading
	    /// the configured signature formats; the returned path again lacks outputExtension.
	    /// </summary>
	    public static string BuildFailFileName(string outPath, string fileName, string outputExtension, DateTime timeStamp, VseobecneNastaveniaModel vseobecneNastavenia)
	    {
		    string fileExtension = Path.GetExtension(fileName).ToLower();

		    bool addTimestampToFileName = vseobecneNastavenia.AddTimestampToFileName;
		    bool useDefaultFileExtension = vseobecneNastavenia.UseDefaultFileExtension;
		    	        
		    string filepath = Path.Combine(outPath, string.Format(AppConstants.OutputFailRename, Path.GetFileNameWithoutExtension(fileName), useDefaultFileExtension ? Path.GetExtension(fileName) : string.Empty, addTimestampToFileName ? timeStamp.ToString(AppConstants.TimeFormat) : string.Empty));

		    string fileResult = filepath + outputExtension;

		    if (File.Exists(fileResult))
		    {
			    filepath = Path.Combine(outPath, string.Format(AppConstants.OutputFailRename_2, Path.GetFileNameWithoutExtension(fileName), useDefaultFileExtension ? Path.GetExtension(fileName) : string.Empty, addTimestampToFileName ? timeStamp.ToString(AppConstants.TimeFormat) : string.Empty, GetNextUniqueFileNumber(fileResult)));
		    }
		    return filepath;
        }

	    /// <summary>
	    /// Folder names always carry the timestamp, whereas file names include it only when
	    /// AddTimestampToFileName is set.
	    /// </summary>
	    public static string BuildSuccessFolderName(string outPath, string folderName, DateTime timeStamp)
        {
	        return Path.Combine(outPath, string.Format(AppConstants.OutputFolderSuccesRename, folderName, timeStamp.ToString(AppConstants.TimeFormat)));
        }

        public static string BuildFailFolderName(string outPath, string folderName, DateTime timeStamp)
        {
	        return Path.Combine(outPath, string.Format(AppConstants.OutputFolderFailRename, folderName, timeStamp.ToString(AppConstants.TimeFormat)));
        }

        /// <summary>
        /// Splits on backslash and the platform's separator. A trailing separator leaves an empty
        /// last element, so the element before it is returned: "C:\a\b\" gives "b", "C:\a\b" gives "b".
        /// </summary>
        public static string GetLastFolderNameInPath(string inPath)
        {
            var arrDirectories = inPath.Split('\\', Path.DirectorySeparatorChar);

            // Length below 2 covers input with no separator; an empty input splits to one empty
            // element, which is returned as is.
            if (!string.IsNullOrEmpty(arrDirectories[arrDirectories.Length - 1])
                || arrDirectories.Length < 2)
            {
                return arrDirectories[arrDirectories.Length - 1];
            }

            return arrDirectories[arrDirectories.Length - 2];            
        }

	    /// <summary>
	    /// Returns an empty string when path does not exist. Otherwise it returns one more than the
	    /// highest integer index found among the sibling files that match the indexed pattern.
	    /// </summary>
	    public static string GetNextUniqueFileNumber(string path)
	    {
		    if (!File.Exists(path))
		    {
			    return string.Empty;
		    }

		    var directory = Path.GetDirectoryName(path);
		    var filename = Path.GetFileNameWithoutExtension(path);
		    var extension = Path.GetExtension(path);

		    // The search pattern is the base name, OutputFileIndexDelimitter and the extension.
		    // Each match is reduced to its index text by removing the base name, its extension and
		    // the delimiter from the file name.
		    var d = new DirectoryInfo(directory);

		    // Get a list of all files matching the filter
		    var files = d.GetFiles(filename + AppConstants.OutputFileIndexDelimitter + extension).Select(i => i.Name.Replace(filename, string.Empty).Replace(Path.GetExtension(i.Name), string.Empty).Replace(AppConstants.OutputFileIndexDelimitter, string.Empty)).ToList();
            
		    var maxNumber = 0;
		    foreach (var file in files)
		    {
			    int numberPart;
			    // A remainder that does not parse as an integer is skipped and does not affect the
			    // maximum.
			    if (!int.TryParse(file, out numberPart))
			    {
				    continue;
			    }
                        
			    if (numberPart > maxNumber)
			    {
				    maxNumber = numberPart;
			    }
		    }
                
		    // Example: siblings with indexes 1 and 3 give "4"; when no index parses, the result is
		    // "1".
		    maxNumber++;

		    return maxNumber.ToString();
	    }

	    /// <summary>
	    /// A file counts as a match only when its ObjectID occurs after the first character of the
	    /// message. Each match rebuilds the result from the original errorMessage and appends a
	    /// newline. When nothing matches, the message is returned unchanged.
	    /// </summary>
	    public static string FormatErrorMessageSignUpTogether(string errorMessage, IEnumerable<Object64Filename> files, bool fullReplacement = true)
	    {
		    string eFormated = errorMessage;

		    foreach (var item in files)
		    {
			    if (errorMessage.IndexOf(item.ObjectID) > 0)
			    {
				    eFormated = FormatErrorMessageSignUpSingle(errorMessage, item, fullReplacement) + Environment.NewLine;
			    }
		    }

		    return eFormated;
	    }

	    /// <summary>
	    /// formatne zo vstupu
	    /// ObjectID#6d199eb0-e283-4285-ac80-56826f52555b(AE_152_1_1_tester.xlsx) Unexpected Exception: Unable to cast object of type 'System.Byte[]' to type 'System.String[]'.
        /// ObjectID#d5acc7cd-558b-4cb7-ab37-c99d1cb640b8[AE_152_1_1_tester.xlsx] Unexpected Exception: Unable to cast object of type 'System.Byte[]' to type 'System.String[]'.
	    /// ObjectID#d5acc7cd-558b-4cb7-ab37-c99d1cb640b8(AE_152_1_1_tester.xlsx) Unexpected Exception: Unable to cast object of type 'System.Byte[]' to type 'System.String[]'.
	    /// na
	    /// Chyba pri spracovaní objektu &#xD; ObjectID#270 (AE_152_1_1_tester.xlsx) &#xD; Unexpected Exception: Unable to cast object of type 'System.Byte[]' to type 'System.String[]'.
	    /// </summary>
	    /// <param name="errorMessage"></param>
	    /// <param name="fileObj"></param>
	    /// <param name="fullReplacement"></param>
	    /// <returns></returns>
	    public static string FormatErrorMessageSignUpSingle(string errorMessage, Object64Filename fileObj, bool fullReplacement)
	    {
		    string eFormated = errorMessage;
		    // With fullReplacement, the ErrorFormatListItem prefix together with the ObjectID is
		    // replaced by ObjectNameForFile, the file name and CloseBracket. Otherwise the
		    // ObjectID stays and that file name part is inserted after it. String.Replace changes
		    // every occurrence.
		    if (fullReplacement)
		    {
			    eFormated = eFormated.Replace(AppConstantsNotTranslate.ErrorFormatListItem + fileObj.ObjectID, AppConstants.ObjectNameForFile + fileObj.FileName + AppConstants.CloseBracket);
		    }
		    else
		    {
			    eFormated = eFormated.Replace(fileObj.ObjectID, fileObj.ObjectID + AppConstants.ObjectNameForFile + fileObj.FileName + AppConstants.CloseBracket);
		    }

		    return eFormated;
	    }
        
	    /// <summary>
	    /// The lowercased extension keeps the leading dot from Path.GetExtension and is compared
	    /// with the case constants in that form. A name with an unlisted extension, or with no
	    /// extension, throws with the DoSignUpFileMimeUnrecignized message.
	    /// </summary>
	    public static string GetDocumentMimeType(string fileName)
	    {
		    string mimeType;
		    string extension = Path.GetExtension(fileName).ToLower();

		    switch (extension)
		    {
			    case (AppConstants.Ext_ODT):
				    mimeType = AppConstants.MimeOdt;
				    break;
			    case (AppConstants.Ext_DOC):
				    mimeType = AppConstants.MimeMsword;
				    break;
			    case (AppConstants.Ext_PDF):
				    mimeType = AppConstants.MimePdf;
				    break;
			    case (AppConstants.Ext_RTF):
				    mimeType = AppConstants.MimeRtf;
				    break;
			    // the types DoSignUp.AddObjectByType signs
			    case (FileExtensions.XML):
				    mimeType = Common.Constants._TEXT_XML;
				    break;
			    case (FileExtensions.PNG):
				    mimeType = MimeTypes.PNG;
				    break;
			    case (FileExtensions.JPG):
				    mimeType = MimeTypes.JPG;
				    break;
			    case (FileExtensions.DOCX):
				    mimeType = MimeTypes.DOCX;
				    break;
			    case (FileExtensions.TXT):
				    mimeType = MimeTypes.TXT;
				    break;
			    default:
				    throw new Exception(string.Format(ResMessages.DoSignUpFileMimeUnrecignized, fileName));
		    }
		    return mimeType;
	    }

	    /// <summary>
	    /// Any string other than the A and U constants, null included, maps to level B.
	    /// </summary>
	    public static RequiredConformanceLevel GetConformanceLevel(string str)
	    {
		    switch (str)
		    {
			    case (AppConstants.conformanceLevelA):
				    return RequiredConformanceLevel.A;
			    case (AppConstants.conformanceLevelU):
				    return RequiredConformanceLevel.U;
			    default:
				    return RequiredConformanceLevel.B;
		    }
	    }

	    /// <summary>
	    /// Walks every signature in the container and keys its signed objects by ObjectPathName;
	    /// when several signatures cover the same path, the first object met is kept.
	    /// </summary>
	    public static void GetUniqueSignedObjectsList_ASIC(out Dictionary<string, SignedObjectInfo> uniqueSignedObjects, AsicFactory asicFactory)
	    {
		    uniqueSignedObjects = new Dictionary<string, SignedObjectInfo>();
		    foreach (var signature in asicFactory.GetInfo().SignatureInfoList)
		    {
			    foreach (var signedObject in signature.SignedObjectInfoList)
			    {
				    if (!uniqueSignedObjects.ContainsKey(signedObject.ObjectPathName))
				    {
					    uniqueSignedObjects.Add(signedObject.ObjectPathName, signedObject);
				    }
			    }
		    }
	    }
        
	    /// <summary>
	    /// Builds a throwaway factory from the data; an exception during initialization makes the
	    /// method return false instead of propagating.
	    /// </summary>
	    public static bool IsAsic(string data)
	    {
		    try
		    {
			    var asicFactoryTEST = new AsicFactory();
			    asicFactoryTEST.Initialize(AppConstants.mimeType, data);

			    //tu sa kontroluje az po zadanie parametra mimeType - ak sa Init necha bez argumentu je to nie ASIC aj ked je to ASIC.
			    if (asicFactoryTEST.IsInitialized())
			    {
				    return true;
			    }
			    return false;
		    }
		    catch
		    {
			    return false;
		    }
	    }
        
	    public static bool IsBeldebex(string data)
	    {
		    XmlDocument xmlDocument = new XmlDocument();
		    // Only text that begins with the XmlDeclaration constant, after leading whitespace, is
		    // parsed. The root is compared by LocalName, so a namespace prefix does not matter.
		    // Malformed XML after the declaration makes LoadXml throw.
		    if (data.TrimStart().StartsWith(AppConstants.XmlDeclaration))
		    {
			    xmlDocument.LoadXml(data);
                
			    return xmlDocument.DocumentElement.LocalName.Equals(AppConstants.beldebexRoot1) ||
			           xmlDocument.DocumentElement.LocalName.Equals(AppConstants.beldebexRoot2);
		    }
		    else
		    {
			    return false;
		    }
                
	    }
        
	    /// <summary>
	    /// Unlike IsBeldebex, this parses without checking for a declaration, so non-XML input
	    /// throws, and it accepts only the first root name.
	    /// </summary>
	    public static bool IsBeldebexDataEnvelope(string data)
	    {
		    XmlDocument xmlDocument = new XmlDocument();
		    xmlDocument.LoadXml(data);
            
		    return xmlDocument.DocumentElement.LocalName.Equals(AppConstants.beldebexRoot1);
	    }
    }
}
