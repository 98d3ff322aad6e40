/*
 * Fills a WinForms TreeView as a file browser that loads each folder only when asked. CreateTree
 * adds a Desktop root and one root per drive. Each root gets an empty placeholder child so that it
 * can be expanded before its contents are known. EnumerateDirectory maps a node's FullPath back to
 * a disk path. It then swaps the placeholder for subfolders, each with a new placeholder, and for
 * files with the supported extensions. ClearNodes puts a node back into the placeholder state so
 * it can be enumerated again. Image indexes refer to the image list of the TreeView passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using System.IO;
using System.Collections;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Trieda nacitava a zobrazuje zoznam moznych diskov v stromovej strukture
    /// </summary>
    public class FileExplorer
    {
        /// <summary>
        /// konstruktor triedy
        /// </summary>
        public FileExplorer() { }

        /// <summary>
        /// metoda vytvori stromovu strukturu a nacita do nej dostupne pevne disky.
        /// </summary>
        /// <param name="treeView">nasa treeView v ktrorej budu nacitane disky</param>
        public bool CreateTree(TreeView treeView)
        {
            // Becomes true only after a drive node is added. The Desktop node alone leaves it
            // false, and an exception sets it back to false while the nodes already added stay in
            // the tree.
            bool resultSuccess = false;
            try
            {
                TreeNode tnDesktop = new TreeNode();
                tnDesktop.ImageIndex = 4;
                tnDesktop.SelectedImageIndex = 4;
                tnDesktop.Text = "Desktop";
                tnDesktop.Tag = "Desktop";
                // This is the placeholder that EnumerateDirectory removes as Nodes[0] before
                // adding real children.
                tnDesktop.Nodes.Add("");

                treeView.Nodes.Add(tnDesktop);

                //获取盘符
                DriveInfo[] allDirves = DriveInfo.GetDrives();
                foreach (DriveInfo d in allDirves)
                {
                    TreeNode tn = new TreeNode();

                    // Drive types other than CD-ROM, removable and fixed get no image index of
                    // their own and keep the TreeNode default.
                    if (d.DriveType == DriveType.CDRom)
                    {
                       tn.ImageIndex = 2;
                       tn.SelectedImageIndex = 2;
                    }
                    else if (d.DriveType == DriveType.Removable)
                    {
                       tn.ImageIndex = 3;
                       tn.SelectedImageIndex = 3;
                    }
                    else if (d.DriveType == DriveType.Fixed)
                    {
                       tn.ImageIndex = 0;
                       tn.SelectedImageIndex = 0;
                    }

                       // The drive name, such as "C:\", becomes the first segment of every
                       // FullPath below this node, and EnumerateDirectory turns that path back
                       // into a folder.
                       tn.Text = d.Name;
                       tn.Nodes.Add("");
                       treeView.Nodes.Add(tn);
                       resultSuccess = true;
                }
            }
            catch (Exception) 
            {
                resultSuccess = false;
            }
            return resultSuccess;
        }


        /// <summary>
        /// Metoda nacita do zadaneho parent node jeho subresource z adresara
        /// </summary>
        /// <param name="parentNode">rodicovska zlozka</param>
        public TreeNode EnumerateDirectory(TreeNode parentNode)
        {
            try
            {
                System.IO.DirectoryInfo myDirectoryInfo;
                char[] delimiter = new char[] { '\\' };
                // FullPath joins node texts with the tree's path separator, and splitting on a
                // backslash expects the default one. For example, Desktop > Docs > Old splits into
                // "Desktop", "Docs", "Old".
                string[] nodes = parentNode.FullPath.Split(delimiter);
                string nodeString = "";


                // A path under Desktop is rebuilt from the real desktop folder, so the example
                // above becomes <desktop>\Docs\Old\ with a trailing separator.
                if (nodes.GetValue(0).ToString() == "Desktop")
                {
                    nodeString = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\";
                    for (int i = 1; i < nodes.Length; i++)
                    {
                        nodeString = nodeString + nodes[i] + "\\";
                    }

                    myDirectoryInfo = new DirectoryInfo(nodeString);
                }
                else
                {
                    // a root drive named "/" (Mono) is followed by the separator only once
                    myDirectoryInfo = new DirectoryInfo((parentNode.FullPath + "\\").Replace("/\\", "/"));
                }

                // Expects Nodes[0] to be the empty placeholder from CreateTree, from the loop
                // below or from ClearNodes. Once it is removed, a later failure leaves the node
                // with only the children added so far.
                parentNode.Nodes[0].Remove();
                foreach (DirectoryInfo subDirectory in myDirectoryInfo.GetDirectories())
                {
                    TreeNode myTreeNode = new TreeNode();
                    myTreeNode.Text = subDirectory.Name;
                    myTreeNode.Nodes.Add("");
                    parentNode.Nodes.Add(myTreeNode);
                }
                // Each pattern is a separate GetFiles call. The results are merged and then sorted
                // by name with culture-aware CompareTo, so files appear alphabetically rather than
                // grouped by extension, below the folders.
                string[] patterns = {"*.xml", "*.xzep", "*.zepx", "*.beldebex", "*.p7s", "*.p7m", "*.scs", "*.sce", "*.asics", "*.asice"};
                ArrayList files = new ArrayList();
                foreach(string pattern in patterns) {
                    files.AddRange( myDirectoryInfo.GetFiles(pattern));
                }
                FileInfo[] sortedFiles = (FileInfo[]) files.ToArray(typeof(FileInfo));
                Array.Sort(sortedFiles, delegate(FileInfo f1, FileInfo f2) { return f1.Name.CompareTo(f2.Name); });
                foreach (FileInfo file in sortedFiles)
                {
                    TreeNode myTreeNode = new TreeNode();
                    myTreeNode.Text = file.Name;

                    // The extension is lowercased before matching, so "Form.XML" gets image 1.
                    // Extensions that share an icon share a case.
                    switch (Path.GetExtension(file.Name).ToLower())
                    {
                        case ".xml":
                        case ".xzep":
                        case ".zepx":
                            myTreeNode.ImageIndex = 1;
                            myTreeNode.SelectedImageIndex = 1;
                            break;
                        case ".beldebex":
                        case ".scs":
                        case ".sce":
                        case ".asics":
                        case ".asice":
                            myTreeNode.ImageIndex = 6;
                            myTreeNode.SelectedImageIndex = 6;
                            break;
                        case ".p7s":
                        case ".p7m":
                            myTreeNode.ImageIndex = 7;
                            myTreeNode.SelectedImageIndex = 7;
                            break;

                    }

                    parentNode.Nodes.Add(myTreeNode);
                }
            }
            catch (Exception)
            {

            }
            // Errors such as a missing folder or denied access are swallowed above, and the same
            // node is returned with whatever children were added before the failure.
            return parentNode;
            
        }

        /// <summary>
        /// Nacitava sietove discy
        /// </summary>
        private void SelectNetworkDrives()
        {
            ManagementScope scope = new ManagementScope();
            // In Win32_LogicalDisk, DriveType 4 denotes a network drive.
            ObjectQuery networkDriveQuery = new ObjectQuery("SELECT VolumeName " + "FROM Win32_LogicalDisk " + "WHERE DriveType= 4");
            ManagementObjectSearcher getAllNetworkDrives = new ManagementObjectSearcher(scope, networkDriveQuery);
            getAllNetworkDrives.Get();
        }
        /// <summary>
        /// Mazanie nodes z daneho parent node
        /// </summary>
        /// <param name="parentNode">rodicovsky node</param>
        public void ClearNodes(TreeNode parentNode)
        {
            // Resets the node to its unloaded state with one empty placeholder, which
            // EnumerateDirectory replaces on the next load.
            parentNode.Nodes.Clear();
            parentNode.Nodes.Add("");
        }
    }
}
