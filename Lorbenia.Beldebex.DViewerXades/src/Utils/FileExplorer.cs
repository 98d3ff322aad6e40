using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Management;

namespace Lorbenia.Beldebex.DViewerXades.Utils
{
	/// <summary>
	/// Fills a TreeView lazily. Each folder node gets an empty placeholder child so it shows an
	/// expand mark; EnumerateDirectory replaces it with real content.
	/// </summary>
	public class FileExplorer
	{
		public FileExplorer()
		{
		}

		/// <summary>
		/// Metodou se přidají do stromové struktury uzly s
		/// pohony. Pro rychlou navigaci jsou jsou pozžívány ikony.
		/// </summary>
		/// <param name="treeView">Takto struktura</param>
		public Boolean CreateTree(TreeView treeView)
		{
			//návratová hodnota
			Boolean returner = false;

			try
			{
				//desktop
				TreeNode treeDrives;
				treeDrives = new TreeNode();
				// Image indexes refer to the TreeView's ImageList: 4 desktop, 2 CD, 3 removable, 0
				// fixed, 1 XML file. Other drive types keep the default image.
				treeDrives.ImageIndex = 4;
				treeDrives.SelectedImageIndex = 4;
				treeDrives.Text = "Desktop";
				treeDrives.Tag = "Desktop";
				// Placeholder child, removed by EnumerateDirectory when the node is first
				// expanded.
				treeDrives.Nodes.Add("");
				treeView.Nodes.Add(treeDrives);

				TreeNode aNode;
				//jednotlivé pohony - aktuální stav, na místo je pro ikonku přidáno další zjištění stavu
				foreach (DriveInfo di in DriveInfo.GetDrives())
				{
					aNode = new TreeNode();
					if (di.DriveType.ToString() == "CDRom")
					{
						aNode.ImageIndex = 2;
						aNode.SelectedImageIndex = 2;
					}
					else if (di.DriveType.ToString() == "Removable")
					{
						aNode.ImageIndex = 3;
						aNode.SelectedImageIndex = 3;
					}
					else if (di.DriveType.ToString() == "Fixed")
					{
							aNode.ImageIndex = 0;
							aNode.SelectedImageIndex = 0;
					}
					aNode.Text = di.Name;
					aNode.Nodes.Add("");
					treeView.Nodes.Add(aNode);

					// The result is true only if at least one drive was added. An exception midway
					// leaves the nodes already added and returns false.
					returner = true;
				}
			}
			catch (Exception)
			{
				returner = false;				
			}

			return returner;
		}


        /// <summary>
        /// Mrthoda, která při akci(kliknutí ma strom) zobrazuje aktuální obsah aktuálního uzlu
        /// a zjištuje vhodnou ikonu.
        /// </summary>
        /// <param name="parentNode">Uzel, který má být rozšířen/schován</param>
        /// <returns>Vrací správně rozložený uzel</returns>
        public TreeNode EnumerateDirectory(TreeNode parentNode)
        {
            try
            {
                DirectoryInfo EnumeratedDirectory;
                //skládání string - pro rychlou navigaci
                char[] charSeparator = { '\\' };
                String[] pathArray = parentNode.FullPath.Split(charSeparator);
                String path = "";
                //testování adresáře, ověřování příslušného adresáře, solve "desktop"
                if (pathArray.GetValue(0).ToString() == "Desktop")
                {
                    // Example: node path "Desktop\Docs" maps to the USERPROFILE value plus
                    // "\Desktop\Docs\". Every segment after the first is appended with a trailing
                    // backslash.
                    path = Path.Combine(System.Environment.GetEnvironmentVariable("USERPROFILE"), "Desktop") + "\\";
                    for (int i = 1; i < pathArray.Length; i++)
                    {
                        path = path + pathArray[i] + "\\";
                    }
                    EnumeratedDirectory = new DirectoryInfo(path);
                }
                else
                {
                    // Drive nodes carry the drive name as text, so FullPath is already a usable
                    // file system path.
                    EnumeratedDirectory = new DirectoryInfo(parentNode.FullPath + @"\");
                }
                //queque zvyšující výkon
                parentNode.Nodes[0].Remove();
                
                //zobrazení adresářů
                foreach (DirectoryInfo dirInfo in EnumeratedDirectory.GetDirectories())
                {
                    TreeNode node = new TreeNode();

                    node.Text = dirInfo.Name;
                    node.Nodes.Add("");
                    parentNode.Nodes.Add(node);
                }
                //zobrazení pouze XML souborů
                foreach (FileInfo fileInfo in EnumeratedDirectory.GetFiles("*.xml"))
                {
                    // Only files matching *.xml are listed. They are added after all folders of
                    // the same node.
                    TreeNode nodeFile = new TreeNode();
                    nodeFile.Text = fileInfo.Name;
                    nodeFile.ImageIndex = 1;
                    nodeFile.SelectedImageIndex = 1;
                    parentNode.Nodes.Add(nodeFile);
                }
            }
            catch (Exception) { }

            // Any error, such as access denied or a drive not ready, is swallowed. The node keeps
            // whatever children were added before the failure, possibly none.
            return parentNode;
        }

        //metoda, která teoreticky hledá přímý síťové pohony, prakticky nefunguje
        private void SelectNetworkDrives()
        {
            ManagementScope query = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery("SELECT VolumeName FROM Win32_LogicalDisk WHERE DriveType= 4");
            ManagementObjectSearcher mos = new ManagementObjectSearcher(query, oQuery);
            ManagementObjectCollection networkDrives = mos.Get();
        }

        /// <summary>
        /// Metoda, která má funkci resetu uzlu
        /// </summary>
        /// <param name="parentNode">Uzel, který se má resetovat a tím </param>
        public void ClearNodes(TreeNode parentNode)
        {
            // Re-adding the placeholder lets the node be expanded and enumerated again from
            // scratch.
            parentNode.Nodes.Clear();
            parentNode.Nodes.Add("");
        }
    }
}
