/*
 * Fills a WPF TreeView lazily with a browsable folder and file tree. LoadDrives adds the root
 * nodes. Each root gets an empty string placeholder child, so the tree shows an expander before
 * any contents are read. LoadFolder swaps a node's placeholder for real subfolder and file nodes,
 * reading the path stored through SetName. ClearChildren restores the single placeholder so the
 * node can be loaded again. Headers are built by expHEADER and fileHEADER as an icon beside a
 * label, and only files matching VisFormat are listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Lorbenia.Beldebex.DViewerW.Utils
{
    sealed partial class FileExplorer
    {
        public FileExplorer() { }

        /// <summary>
        /// Adds a Project node, then one node per drive. Returns true only if at least one drive
        /// node was added; the Project node alone leaves the result false. On an exception the
        /// nodes added so far stay in the tree and false is returned.
        /// </summary>
        public bool LoadDrives(TreeView trView)
        {
            var isOk = false;
            try
            {
                var project = new FolderTreeItem();
                project.Header = "Project";
                project.Tag = "Project";
                // FullPath holds the short display path while Name holds the folder LoadFolder
                // will read: here the Project folder under the user profile, with a trailing
                // backslash.
                project.SetFullPath("Project");
                project.SetName(Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), "Project") + "\\");
                // The empty string child is a placeholder; LoadFolder removes item 0 expecting it
                // to be this entry.
                project.Items.Add(string.Empty);
                trView.Items.Add(project);


                foreach (var drive in DriveInfo.GetDrives())
                {
                    var item = new FolderTreeItem();
                    item.Header = drive.Name;
                    item.SetFullPath(drive.Name);
                    item.SetName(drive.Name);
                    item.Items.Add(string.Empty);
                    trView.Items.Add(item);
                    isOk = true;
                }
            }
            catch (Exception)
            {
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// Populates a node from the folder at its stored Name and returns the same node.
        /// Exceptions, such as a missing folder or an unreadable icon path, are swallowed, leaving
        /// whatever children were added before the failure.
        /// </summary>
        public FolderTreeItem LoadFolder(FolderTreeItem @base)
        {
            try
            {
                var xPath = @base.GetName();
                var split = xPath.Split('\\');

                string newBase = string.Empty;
                // A path whose first segment is Project is rebased onto the user profile Project
                // folder, each remaining segment followed by a backslash: Project\A\B becomes
                // %USERPROFILE%\Project\A\B\.
                if (split.GetValue(0).ToString() == "Project")
                {
                    newBase = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), "Project") + "\\";
                    for (int i = 1; i < split.Length; i++)
                    {
                        newBase += split[i] + "\\";
                    }
                }
                else
                {
                    newBase = xPath;
                }

                var subDirectories = new DirectoryInfo(newBase);

                // Removes the placeholder, so the node must hold it as its first item. Call
                // ClearChildren before loading a node a second time; otherwise a real child is
                // dropped and every entry is added again.
                @base.Items.RemoveAt(0);

                // Subfolders are added before files, and each gets its own placeholder so it can
                // be expanded in turn.
                foreach (var folder in subDirectories.GetDirectories())
                {
                    var item = new FolderTreeItem();
                    item.Header = expHEADER(folder.Name);
                    item.SetFullPath(folder.Name);
                    item.SetName(folder.FullName);
                    item.Items.Add(string.Empty);
                    @base.Items.Add(item);
                }

                // VisFormat holds several search patterns separated by ';'. A file matching more
                // than one pattern is listed once.
                var files = VisFormat.Split(';');
                var list = new System.Collections.ArrayList();
                foreach (var file in files)
                {
                    list.AddRange(subDirectories.GetFiles(file));
                }
                var matchingFilesArr = (FileInfo[])list.ToArray(typeof(FileInfo));
                matchingFilesArr = matchingFilesArr.GroupBy(f => f.FullName, StringComparer.OrdinalIgnoreCase).Select(g => g.First()).ToArray();
                // Sorts files by name with the culture-sensitive string.Compare, while subfolders
                // keep the order GetDirectories returned.
                Array.Sort(matchingFilesArr, (x, y) => string.Compare(x.Name, y.Name));
                foreach (var file in matchingFilesArr)
                {
                    var item = new FolderTreeItem();
                    item.Header = fileHEADER(file.Name);
                    item.SetFullPath(file.Name);
                    item.SetName(file.FullName);
                    var extension = Path.GetExtension(file.Name).ToLower();
                    // Tag is set to true for the listed visualization extensions; any other
                    // matched file keeps a null Tag.
                    switch (extension)
                    {
                        case ".ps":
                        case ".dvsx":
                        case ".dvtx":
                        case ".dpsx":
                            item.Tag = true;
                            break;
                        case ".dvs":
                        case ".dvt":
                        case ".dps":
                            item.Tag = true;
                            break;
                        case ".vdx":
                        case ".vdp":
                            item.Tag = true;
                            break;
                    }

                    @base.Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
            return @base;
        }

        /// <summary>
        /// Builds a horizontal header of a 20 by 20 folder icon and a label. ImagesPath must form
        /// an absolute URI, otherwise the Uri constructor throws.
        /// </summary>
        private static object expHEADER(string s)
        {
            Image image = new Image();
            image.Source = new BitmapImage(new Uri(Visualizations.Parameters.Default.ImagesPath + @"\Png\yellow-folder-open-16x16.png", UriKind.Absolute));
            image.Height = 20;
            image.Width = 20;
            image.SnapsToDevicePixels = true;
            var label = new Label();
            label.Content = s;
            label.Padding = new Thickness(4, 2, 4, 0);
            label.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            return new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(2, 0, 2, 0),
                Children = { image, label }
            };
        }

        /// <summary>
        /// Same layout as expHEADER but with the document icon, used for file nodes.
        /// </summary>
        private static object fileHEADER(string s)
        {
            Image image = new Image();
            image.Source = new BitmapImage(new Uri(Visualizations.Parameters.Default.ImagesPath + @"\Png\doc-7-16x16.png", UriKind.Absolute));
            image.Height = 20;
            image.Width = 20;
            image.SnapsToDevicePixels = true;
            var label = new Label();
            label.Content = s;
            label.Padding = new Thickness(4, 2, 4, 0);
            label.VerticalAlignment = VerticalAlignment.Center;

            return new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(2, 0, 2, 0),
                Children = { image, label }
            };
        }

        /// <summary>
        /// Resets a node to the single placeholder child, the state LoadFolder expects before it
        /// repopulates the node.
        /// </summary>
        public void ClearChildren(FolderTreeItem base_)
        {
            base_.Items.Clear();
            base_.Items.Add(string.Empty);
        }
    }
}
