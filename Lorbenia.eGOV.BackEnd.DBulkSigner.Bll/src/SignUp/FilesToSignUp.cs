/*
 * Gathers the items a signing run will process into the shared Files list, each wrapped in a
 * DocumentToSignUpModel. Items come from a recursive folder scan, a one-level listing that also
 * includes subfolders, a single path or an explicit list of paths. The PrepareData overloads and
 * AddFile all append to the same list, so successive calls accumulate unless clearList is passed.
 * Each returned BindingList wraps that same list. GetFiles builds a separate list and leaves Files
 * alone.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SignUp;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class FilesToSignUp
    {
	    private List<DocumentToSignUpModel> _files;
	    /// <summary>
	    /// Folder passed to the latest folder-based PrepareData call.
	    /// </summary>
	    private string _lastInFoder;

        public FilesToSignUp()
        {
	        Files = new List<DocumentToSignUpModel>();
        }

		public List<DocumentToSignUpModel> Files
		{
			get { return _files; }
			set { _files = value; }
		}
        
		protected string lastInFoder
		{
			get
			{
				return _lastInFoder;
			}
			set
			{
				_lastInFoder = value;
			}
		}
        
		/// <summary>
		/// Recursive scan: every file in every subfolder is added unselected, and the subfolders
		/// themselves are not added. Enumeration is lazy, so when an error is logged and swallowed,
		/// the files added before it stay in the list.
		/// </summary>
		public void PrepareData(string InFolder)
		{
			lastInFoder = InFolder;

			try
			{
				foreach (var file in Directory.EnumerateFiles(lastInFoder, "*.*", SearchOption.AllDirectories))
				{
					Files.Add(new DocumentToSignUpModel { FullFileName = file, IsSelected = false });
				}
			}
			catch (Exception e)
			{
				DBulkSignerLogger.logger.Error(string.Format("Nastala chyba počas preiterovania nad adresárom: {0}", InFolder), e);
			}
		}
		
		/// <summary>
		/// A missing path is logged instead of thrown, and nothing is added; this method does not
		/// check for duplicates.
		/// </summary>
		public void AddFile(string fileName)
		{
			var file = fileName;

			try
			{
				if (!File.Exists(file))
				{
					throw new FileNotFoundException();
				}

				Files.Add(new DocumentToSignUpModel { FullFileName = file, IsSelected = false });
			}
			catch (Exception e)
			{
				DBulkSignerLogger.logger.Error(string.Format("Nastala chyba pri pracovaní so súborm {0}", fileName), e);
			}
		}

		/// <summary>
		/// prepare data as binding source for files - add sub directories
		/// </summary>
		/// <param name="InFolder"></param>
		public BindingList<DocumentToSignUpModel> PrepareData(string InFolder, bool clearList = false)
        {
	        // A call that passes only a folder binds to the recursive void overload, because C#
	        // prefers the candidate that needs no default argument; pass clearList to reach this
	        // overload.
	        if (clearList)
	        {
		        Files.Clear();
	        }
            lastInFoder = InFolder;

            // Only the top level is listed: files first, then immediate subfolders flagged
            // IsSubFolder. Enumeration errors are not caught here.
            foreach (string file in Directory.EnumerateFiles(lastInFoder, "*.*"))
            {
	            Files.Add(new DocumentToSignUpModel { FullFileName = file, IsSelected = false });
            }

            foreach (string folder in Directory.EnumerateDirectories(lastInFoder))
            {
	            Files.Add(new DocumentToSignUpModel { FullFileName = folder, IsSelected = false, IsSubFolder = true });
            }

            return new BindingList<DocumentToSignUpModel>(Files);
        }

		/// <summary>
		/// Paths added here start selected. A path already in Files by exact, case-sensitive string
		/// equality is skipped, which also covers repeats within the given list.
		/// </summary>
		public BindingList<DocumentToSignUpModel> PrepareData(List<string> files, bool clearList = false)
		{
			if (clearList)
			{
				Files.Clear();
			}

			//tu sa odfiltruje aby tam nebol jeden subor viac krat
			foreach (var file in files)
			{
				if(!Files.Any(x => x.FullFileName == file))
				{
					Files.Add(new DocumentToSignUpModel { FullFileName = file, IsSelected = true, IsSubFolder = false });
				}
			}                                                                    

			return new BindingList<DocumentToSignUpModel>(Files);
		}

		/// <summary>
		/// Lists only the top-level files of InFolder into a fresh list; Files and the last folder
		/// stay unchanged.
		/// </summary>
		public BindingList<DocumentToSignUpModel> GetFiles(string InFolder)
        {
            List<DocumentToSignUpModel> filesTemp = new List<DocumentToSignUpModel>();
            
            foreach (string file in Directory.EnumerateFiles(InFolder, "*.*"))
            {
	            filesTemp.Add(new DocumentToSignUpModel { FullFileName = file, IsSelected = false });
            }

            var ret = new BindingList<DocumentToSignUpModel>(filesTemp);

            return ret;
        }
        
    }
}
