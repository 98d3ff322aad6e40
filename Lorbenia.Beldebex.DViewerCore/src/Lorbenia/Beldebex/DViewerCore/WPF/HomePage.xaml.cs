/*
 * Code-behind for a WPF user control that lists opened signature files and shows the signed
 * objects of the selected file as tabs. Files arrive through an open-file dialog or drag and drop.
 * HomePageViewModel.ProcessFile turns each one into a FileItem, which is added to the list's
 * ObservableCollection and selected through the HomePageViewModel set as DataContext. Selecting a
 * tab rebuilds one shared ContextMenu resource: its save, open-external, print, verify and
 * visualizer entries depend on the object's MIME category, and the menu is passed to the
 * signatureDetails split button. Those entries then act on the selected tab, and most handlers
 * show any exception in an error message box instead of letting it propagate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Lorbenia.Commons.Configuration;
using Lorbenia.Commons.Localization;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.WPF.Models;
using Lorbenia.Beldebex.DViewerCore.WPF.ViewModels;
using static Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools;
using Microsoft.Win32;
using ViewerControls;
using LanguageReader = Lorbenia.Commons.Localization.LanguageReader;

namespace Lorbenia.Beldebex.DViewerCore.WPF
{
    public partial class HomePage
    {
        /// <summary>
        /// Static, so one logger is shared by every HomePage instance; it is named after the type's
        /// full name.
        /// </summary>
        private static readonly ILogger logger = LoggerFactory.GetLogger(typeof(HomePage).FullName);

        /// <summary>
        /// Kept as a field because its RequestCredentials method is handed to NetworkSettings in
        /// the constructor and must outlive that call.
        /// </summary>
        private readonly CredentialsRequestor credentialsRequestor;

        public HomePage(string langCode)
        {
            // Must run first: every later step reads named elements and resources that exist only
            // after the XAML is loaded.
            InitializeComponent();

            Localizer.SupportedLanguages language;
            // Parses the language code into the viewer's own language enum, and the next line
            // applies it.
            Localizer.upb(langCode, out language);
            Localizer.upb(new Localizer.SupportedLanguages?(language));

            LanguageReader.SupportedLanguages commonsLanguage;
            // The commons library has its own language enum, so the viewer's value is converted by
            // name through ToString; both enums need members with the same names for this parse to
            // match.
            LanguageReader.ParseLanguage(language.ToString(), out commonsLanguage);
            LanguageReader.SetLanguage(new LanguageReader.SupportedLanguages?(commonsLanguage));

            credentialsRequestor = new CredentialsRequestor(Window.GetWindow(this));
            // From here on, credential requests made through NetworkSettings go to this page's
            // requestor.
            NetworkSettings.RequestCredentials = credentialsRequestor.RequestCredentials;

            // Logs the executing assembly's version together with a second resource string, using
            // a format string taken from StringResources.frz.
            logger.Info(string.Format(StringResources.frz(1964093346), StringResources.frz(1964089408), Assembly.GetExecutingAssembly().GetName().Version));

            // LocalizeControls addresses the shared context menu by item position, so it has to
            // run here, before any visualizer entries are inserted into that menu.
            LocalizeControls();
        }

        /// <summary>
        /// Runs when the file list selection changes; it refills the tab-jump menu with the new
        /// file's tab items and selects that file's first signed object.
        /// </summary>
        private void ListBoxFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ContextMenu tabsMenu = Resources[StringResources.frz(1964089428)] as ContextMenu;
                // Clearing first removes the previous file's entries, so the menu lists only the
                // tabs of the file selected now.
                tabsMenu.Items.Clear();

                FileItem file = FileList.SelectedItem as FileItem;
                if (file != null)
                {
                    foreach (MenuItem menuItem in file.TabControlMenuItems)
                    {
                        tabsMenu.Items.Add(menuItem);
                    }

                    // A file with no signed objects leaves the current tab selection unchanged;
                    // otherwise the first object becomes the selected tab and the tab control
                    // takes focus.
                    if (file.SignedObjects.Count > 0)
                    {
                        ((HomePageViewModel)DataContext).SelectedSignedObjectItem = file.SignedObjects[0];
                        SignaturesTabs.Focus();
                    }

                    TextBlock hint = SignaturesList.FindResource(StringResources.frz(1964089463)) as TextBlock;
                    if (hint != null)
                    {
                        hint.Text = Localizer.upb(StringResources.frz(1964089375));
                    }
                }
                else
                {
                    // With no file selected, the signatures hint text is emptied.
                    TextBlock hint = SignaturesList.FindResource(StringResources.frz(1964089463)) as TextBlock;
                    if (hint != null)
                    {
                        hint.Text = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        private void ListBoxFiles_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Lets the user pick several files at once; each one goes through the same add-and-select
        /// steps as a dropped file.
        /// </summary>
        private void BtnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Multiselect = true;
                dialog.Title = Localizer.upb(StringResources.frz(1964089396));
                dialog.Filter = Localizer.upb(StringResources.frz(1964089583));

                string startDirectory = ((HomePageViewModel)DataContext).StartDirectory;
                // The view model's start directory is used only when it is non-blank and exists,
                // so a stale path does not break the dialog.
                if (!string.IsNullOrWhiteSpace(startDirectory) && Directory.Exists(startDirectory))
                {
                    dialog.InitialDirectory = startDirectory;
                }

                // ShowDialog returns a nullable bool; a null or false result (cancel) ends the
                // handler without changes.
                if (!dialog.ShowDialog().GetValueOrDefault())
                {
                    return;
                }

                foreach (string fileName in dialog.FileNames)
                {
                    // ProcessFile returning null means the file could not be turned into a
                    // FileItem; it is skipped and the remaining files are still processed.
                    FileItem file = HomePageViewModel.ProcessFile(fileName);
                    if (file == null)
                    {
                        continue;
                    }

                    // Contains relies on FileItem equality. A file already in the list is not
                    // added or selected again, but its first signed object is still selected
                    // below.
                    if (!FileList.Items.Contains(file))
                    {
                        ((ObservableCollection<FileItem>)FileList.ItemsSource).Add(file);
                        ((HomePageViewModel)DataContext).SelectedFile = file;
                        FileList.Items.Refresh();
                    }

                    if (file.SignedObjects.Count > 0)
                    {
                        ((HomePageViewModel)DataContext).SelectedSignedObjectItem = file.SignedObjects[0];
                        SignaturesTabs.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Raised when a binding on the tab control pushes a new source value. It shows the
        /// tab-jump toggle only while there are tabs; Hidden keeps the toggle's layout space,
        /// unlike Collapsed.
        /// </summary>
        private void TabControlDetails_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                ToggleButton toggle = FindVisualChild<ToggleButton>(SignaturesTabs, StringResources.frz(1964089473));
                if (toggle == null)
                {
                    return;
                }

                if (((TabControl)sender).Items.Count > 0)
                {
                    toggle.Visibility = Visibility.Visible;
                }
                else
                {
                    toggle.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Unchecks the toggle when its menu closes. Checked fires only on a change to true, so
        /// without this the next click would not open the menu again.
        /// </summary>
        private void ToggleContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                ToggleButton toggle = FindVisualChild<ToggleButton>(SignaturesTabs, StringResources.frz(1964089473));
                if (toggle != null)
                {
                    toggle.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Opens the shared tab-jump menu next to the toggle that was checked.
        /// </summary>
        private void TabControlDetails_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ContextMenu tabsMenu = Resources[StringResources.frz(1964089428)] as ContextMenu;
                tabsMenu.Style = FindResource(StringResources.frz(1964089512)) as Style;
                tabsMenu.PlacementTarget = (ToggleButton)sender;

                // SystemParameters.MenuDropAlignment is true when the system aligns pop-up menus
                // to the right of their menu item; the placement side follows that setting.
                if (SystemParameters.MenuDropAlignment)
                {
                    tabsMenu.Placement = PlacementMode.Right;
                }
                else
                {
                    tabsMenu.Placement = PlacementMode.Left;
                }

                tabsMenu.HorizontalOffset = 68d;
                tabsMenu.VerticalOffset = 36d;
                tabsMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Jumps to the tab whose content matches the clicked menu item. The item's Tag holds the
        /// tab's UserControl, and this is compared with each tab's TabItemContent using Equals.
        /// </summary>
        private void TabMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                if (menuItem == null)
                {
                    return;
                }

                UserControl content = menuItem.Tag as UserControl;
                foreach (object tab in SignaturesTabs.Items)
                {
                    // A direct cast, so every item of SignaturesTabs must be a SignedObjectItem;
                    // any other item type throws and ends in the error message box.
                    SignedObjectItem signedItem = (SignedObjectItem)tab;
                    if (signedItem.TabItemContent == null || !signedItem.TabItemContent.Equals(content))
                    {
                        continue;
                    }

                    ((HomePageViewModel)DataContext).SelectedSignedObjectItem = tab as SignedObjectItem;

                    // When the first tab is chosen, the header strip is also scrolled to its left
                    // end so that tab is fully visible.
                    if (SignaturesTabs.Items[0].Equals(tab))
                    {
                        ScrollViewer headerScroll = FindVisualChild<ScrollViewer>(SignaturesTabs, StringResources.frz(1964089528));
                        if (headerScroll != null)
                        {
                            headerScroll.ScrollToLeftEnd();
                        }
                    }

                    SignaturesTabs.Focus();
                    // Stops at the first matching tab; if none matches, nothing changes.
                    return;
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Turns vertical wheel motion into horizontal scrolling of the tab header strip. For
        /// example, at offset 300 a Delta of 120 (one notch forward) scrolls to 180. Marking the
        /// event handled keeps the ScrollViewer from also scrolling vertically.
        /// </summary>
        private void TabControlHeaderAreaScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer scrollViewer = (ScrollViewer)sender;
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        private void TabPanel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Left and right arrows move the tab selection by one and stop at either end. With
                // 3 tabs at index 2, Right gives 2 + 1 < 3, which is false, so the selection
                // stays.
                if (e.Key == Key.Left)
                {
                    if (SignaturesTabs.SelectedIndex > 0)
                    {
                        SignaturesTabs.SelectedIndex -= 1;
                    }
                }
                else if (e.Key == Key.Right && SignaturesTabs.SelectedIndex + 1 < SignaturesTabs.Items.Count)
                {
                    SignaturesTabs.SelectedIndex += 1;
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first element of type T, optionally with a
        /// given Name; returns null for a null parent or when nothing matches.
        /// </summary>
        internal static T FindVisualChild<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            T found = null;
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // Only children that are not T are searched beneath; the first match found in a
                // subtree ends the loop.
                if (!(child is T))
                {
                    found = FindVisualChild<T>(child, name);
                    if (found != null)
                    {
                        break;
                    }
                    continue;
                }

                // A null or empty name accepts the first T found. Otherwise a T child with a
                // different name is skipped, and the search does not look beneath it.
                if (!string.IsNullOrEmpty(name))
                {
                    FrameworkElement element = child as FrameworkElement;
                    if (element == null || element.Name != name)
                    {
                        continue;
                    }
                }

                found = (T)child;
                break;
            }

            return found;
        }

        /// <summary>
        /// Shows the details area and a freshly built menu for the selected tab, or collapses the
        /// details area when no tab is selected.
        /// </summary>
        private void TabControlDetails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (SignaturesTabs.SelectedItem != null)
                {
                    if (SignaturesTabs.SelectedIndex == 0)
                    {
                        // Selecting index 0 also resets the header strip to its left end, matching
                        // what TabMenuItem_Click does for the first tab.
                        ScrollViewer headerScroll = FindVisualChild<ScrollViewer>(SignaturesTabs, StringResources.frz(1964089528));
                        if (headerScroll != null)
                        {
                            headerScroll.ScrollToLeftEnd();
                        }
                    }

                    SignatureDetailsBorder.Visibility = Visibility.Visible;
                    signatureDetails.Visibility = Visibility.Visible;
                    // BuildSignedObjectMenu returns null when the item or its MIME type is
                    // missing, so the split button then receives no menu.
                    signatureDetails.SetMenu(BuildSignedObjectMenu(SignaturesTabs.SelectedItem as SignedObjectItem));
                    SignaturesTabs.Focus();
                }
                else
                {
                    signatureDetails.Visibility = Visibility.Collapsed;
                    SignatureDetailsBorder.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Reconfigures the one shared ContextMenu resource for a signed object rather than
        /// creating a new menu. Each call first removes the visualizer entries added by earlier
        /// calls and then sets item visibility by MIME category.
        /// </summary>
        private ContextMenu BuildSignedObjectMenu(SignedObjectItem signedItem)
        {
            MenuBuildState state = new MenuBuildState();
            state.SignedItem = signedItem;

            if (state.SignedItem == null || string.IsNullOrWhiteSpace(state.SignedItem.MimeType))
            {
                return null;
            }

            ContextMenu menu = FindResource(StringResources.frz(1964089677)) as ContextMenu;
            RemoveVisualizerMenuItems(menu);

            // Image and Tiff share the PDF branch; any category not listed here falls to default.
            switch (MimeClassifier.Parse(state.SignedItem.MimeType))
            {
                case MimeCategory.Pdf:
                case MimeCategory.Image:
                case MimeCategory.Tiff:
                    SetMenuItemVisibility(menu, MenuAction.Save, Visibility.Visible);
                    SetMenuItemVisibility(menu, MenuAction.OpenExternal, Visibility.Visible);
                    SetMenuItemVisibility(menu, MenuAction.VerifySignature, Visibility.Visible);
                    break;

                case MimeCategory.Xml:
                case MimeCategory.XmlDataContainer:
                case MimeCategory.Text:
                    SetMenuItemVisibility(menu, MenuAction.Save, Visibility.Visible);
                    SetMenuItemVisibility(menu, MenuAction.OpenExternal, Visibility.Visible);
                    SetMenuItemVisibility(menu, MenuAction.VerifySignature, Visibility.Visible);

                    if (state.SignedItem.GetVisualizers() != null)
                    {
                        // Inserting each visualizer at index 2 reverses their order. With
                        // visualizers A and B, the menu [0,1,2,3] becomes [0,1,A,2,3] and then
                        // [0,1,B,A,2,3].
                        for (state.MenuIndex = 0; state.MenuIndex < state.SignedItem.GetVisualizers().Count; state.MenuIndex++)
                        {
                            // The filter delegate is created once, stored in MenuFilter and reused
                            // on later passes. It is an instance method of the same state object,
                            // so it can read the MenuIndex that changes on each pass. The
                            // destination is added to the header only when more than one
                            // visualizer passes the filter.
                            bool hasSeveralOfFormat = state.SignedItem.GetVisualizers().Count(state.MenuFilter ?? (state.MenuFilter = state.HasMenuIndexFormat)) > 1;
                            VisualizationResult visualizer = state.SignedItem.GetVisualizers()[state.MenuIndex];

                            MenuItem visualizerItem = new MenuItem();
                            visualizerItem.Name = string.Format(StringResources.frz(1964089685), state.MenuIndex);
                            visualizerItem.Header = string.Format(StringResources.frz(1964089719), Localizer.upb(StringResources.frz(1964089601)), visualizer.Format)
                                + (string.IsNullOrWhiteSpace(visualizer.Destination) || !hasSeveralOfFormat
                                    ? string.Empty
                                    : StringResources.frz(1964005484) + visualizer.Destination + StringResources.frz(1964150422));
                            // VisualizerMenuItem_Click splits this Tag on '/' and uses its first
                            // two parts as format and file name, so the formatted values must come
                            // out separated by '/'.
                            visualizerItem.Tag = string.Format(StringResources.frz(1964089807), visualizer.Format, visualizer.Destination);
                            visualizerItem.Click += VisualizerMenuItem_Click;

                            menu.Items.Insert(2, visualizerItem);
                        }
                    }
                    break;

                default:
                    // Open-external is offered only when ContentTypeNormalizer can normalize the
                    // MIME type; a null result hides it.
                    if (ContentTypeNormalizer.Normalize(state.SignedItem.MimeType) == null)
                    {
                        SetMenuItemVisibility(menu, MenuAction.OpenExternal, Visibility.Collapsed);
                    }
                    else
                    {
                        SetMenuItemVisibility(menu, MenuAction.OpenExternal, Visibility.Visible);
                    }
                    SetMenuItemVisibility(menu, MenuAction.Save, Visibility.Visible);
                    SetMenuItemVisibility(menu, MenuAction.Print, Visibility.Collapsed);
                    SetMenuItemVisibility(menu, MenuAction.VerifySignature, Visibility.Visible);
                    break;
            }

            // This check comes after the switch, so it alone decides the final visibility of
            // Print. The Collapsed set in the default branch is overridden unless the content is a
            // FileOpenView.
            if (state.SignedItem.TabItemContent is FileOpenView)
            {
                SetMenuItemVisibility(menu, MenuAction.Print, Visibility.Collapsed);
            }
            else
            {
                SetMenuItemVisibility(menu, MenuAction.Print, Visibility.Visible);
            }

            return menu;
        }

        /// <summary>
        /// Finds the first menu item whose Tag parses as an int equal to the action's value and
        /// sets only that item. The foreach cast requires every item in the menu to be a MenuItem.
        /// </summary>
        private static void SetMenuItemVisibility(ContextMenu menu, MenuAction action, Visibility visibility)
        {
            foreach (MenuItem menuItem in menu.Items)
            {
                int tag;
                if (menuItem.Tag != null && int.TryParse(menuItem.Tag.ToString(), out tag) && tag == (int)action)
                {
                    menuItem.Visibility = visibility;
                    return;
                }
            }
        }

        /// <summary>
        /// Visualizer entries are recognized by a name prefix. They are gathered into a list first
        /// and removed afterwards, because removing items while enumerating menu.Items would throw.
        /// </summary>
        private static void RemoveVisualizerMenuItems(ContextMenu menu)
        {
            List<MenuItem> visualizerItems = new List<MenuItem>();
            foreach (MenuItem menuItem in menu.Items)
            {
                if (menuItem.Name.StartsWith(StringResources.frz(1964089817)))
                {
                    visualizerItems.Add(menuItem);
                }
            }

            foreach (MenuItem menuItem in visualizerItems)
            {
                menu.Items.Remove(menuItem);
            }
        }

        /// <summary>
        /// Saves the selected object's data through a save dialog whose kind depends on the MIME
        /// category.
        /// </summary>
        private void SaveSignedObjectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignedObjectItem signedItem = SignaturesTabs.SelectedItem as SignedObjectItem;
                string error = null;
                bool saved;

                switch (MimeClassifier.Parse(signedItem.MimeType))
                {
                    case MimeCategory.Pdf:
                        saved = Tools.SaveBinaryWithDialog(Window.GetWindow(this), signedItem.Data, signedItem.ObjectId, out error);
                        break;

                    case MimeCategory.Xml:
                    case MimeCategory.XmlDataContainer:
                    case MimeCategory.Text:
                        // Text-like objects are decoded from UTF-8 before saving; other categories
                        // keep their raw bytes.
                        saved = Tools.SaveTextWithDialog(Window.GetWindow(this), Encoding.UTF8.GetString(signedItem.Data), signedItem.ObjectId, out error);
                        break;

                    default:
                        saved = Tools.SaveBinaryWithFallback(Window.GetWindow(this), signedItem.Data, null, signedItem.ObjectId, out error);
                        break;
                }

                // When the save fails, an error box appears only if error is not empty; a success
                // shows an info box.
                if (!saved)
                {
                    if (error != string.Empty)
                    {
                        Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964082047)), error, MessageType.Error);
                    }
                }
                else
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964081943)), MessageType.Info);
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964082047)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Opens the object's bytes in an external program chosen by file extension.
        /// </summary>
        private void ShowExternalViewerButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignedObjectItem signedItem = SignaturesTabs.SelectedItem as SignedObjectItem;

                // The extension comes from the MIME type; when that gives nothing,
                // Path.GetExtension of ObjectId is used instead.
                string extension = ContentTypeNormalizer.GetExtension(signedItem.MimeType);
                if (string.IsNullOrWhiteSpace(extension))
                {
                    extension = Path.GetExtension(signedItem.ObjectId);
                }

                // XmlDataContainer always gets a fixed extension, overriding both earlier choices.
                if (MimeClassifier.Parse(signedItem.MimeType) == MimeCategory.XmlDataContainer)
                {
                    extension = StringResources.frz(1964089830);
                }

                Tools.OpenBinaryFile(Window.GetWindow(this), signedItem.Data, extension);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// The Tag was built in BuildSignedObjectMenu; part 0 is parsed as the output format and
        /// part 1 is passed on as the file name.
        /// </summary>
        private void VisualizerMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignedObjectItem signedItem = SignaturesTabs.SelectedItem as SignedObjectItem;
                string[] tagParts = ((MenuItem)sender).Tag.ToString().Split('/');
                ShowVisualization(signedItem, VisualizationResult.ParseFormat(tagParts[0]), tagParts[1]);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Opens the verification window modally for the selected file and signature. When it is
        /// closed with confirmation, every list entry with the same path and name is rebuilt from
        /// the window's exit data.
        /// </summary>
        private void mnuVerifySignature_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileItem file = FileList.SelectedItem as FileItem;
                if (file == null)
                {
                    return;
                }

                SignedObjectItem signedItem = SignaturesTabs.SelectedItem as SignedObjectItem;
                HomePageViewModel viewModel = DataContext as HomePageViewModel;

                // The current Localizer language is passed by its ToString name, along with the
                // validation URL, default TSA server and timestamp requester from the view model.
                Parameters parameters = new Parameters(true, true, Localizer.upb().ToString(), file.Name, viewModel.ESKEPSignatureValidationUrl, viewModel.DefaulTsaServer, viewModel.TimestampRequester);
                MainWindow verificationWindow = new MainWindow(file.AuthInfoInstance, parameters, signedItem.Thumbprint);
                verificationWindow.Owner = Window.GetWindow(this);
                verificationWindow.ShowDialog();

                // A dialog closed without confirmation leaves the file list unchanged.
                if (!verificationWindow.IsExitConfirmed())
                {
                    return;
                }

                // The loop does not break, so each entry matching both FilePath and Name is
                // replaced.
                for (int i = 0; i < viewModel.Files.Count; i++)
                {
                    if (viewModel.Files[i].FilePath != file.FilePath || viewModel.Files[i].Name != file.Name)
                    {
                        continue;
                    }

                    // The local path is passed only when the data came from a local drive;
                    // otherwise ProcessFileData receives null.
                    string localPath = file.HasDataFromLocalDrive ? Path.Combine(file.FilePath, file.Name) : null;
                    FileItem updatedFile = HomePageViewModel.ProcessFileData(verificationWindow.GetExitReason(), localPath);
                    // Trailing spaces and '*' characters are trimmed from the old name before the
                    // suffix is appended.
                    updatedFile.Name = viewModel.Files[i].Name.TrimEnd(' ', '*') + StringResources.frz(1964089852);

                    viewModel.Files[i] = updatedFile;
                    viewModel.SelectedFile = updatedFile;
                    viewModel.SelectedSignedObjectItem = signedItem;
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Dispatches printing by the tab content's concrete viewer type. Content of any other type
        /// is not printed and no message is shown.
        /// </summary>
        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignedObjectItem signedItem = SignaturesTabs.SelectedItem as SignedObjectItem;
                object content = signedItem.TabItemContent;

                if (content is TextViewer)
                {
                    ((TextViewer)content).PrintContent();
                }
                else if (content is XmlTransformView)
                {
                    ((XmlTransformView)content).PrintText();
                }
                else if (content is XslPreviewControl)
                {
                    ((XslPreviewControl)content).PrintPage();
                }
                else if (content is PdfViewerControl)
                {
                    ((PdfViewerControl)content).PrintDocument();
                }
                else if (content is ImageViewer)
                {
                    ((ImageViewer)content).PrintImage();
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964089739)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Shows a splash, finds the requested visualizer among the item's visualizers and opens a
        /// modal preview of its content next to the decoded document text.
        /// </summary>
        private void ShowVisualization(SignedObjectItem signedItem, VisualizationResult.OutputFormat format, string fileName)
        {
            VisualizerRequest request = new VisualizerRequest();
            request.VisualizerKind = format;
            request.FileName = fileName;

            DocumentPreviewWindow previewWindow = null;
            try
            {
                // The finally block closes the splash on every path, including the early returns
                // and exceptions.
                Tools.ShowSplash(null, null);

                if (signedItem == null)
                {
                    return;
                }

                // VisualizerRequest.IsRequested is the filter, and the first visualizer it accepts
                // is used.
                VisualizationResult visualizer = signedItem.GetVisualizers().Where(request.IsRequested).First();
                if (visualizer == null)
                {
                    return;
                }

                string documentText = Encoding.UTF8.GetString(signedItem.Data);
                // The preview receives the visualizer output as UTF-8 bytes and the original
                // object data decoded from UTF-8.
                previewWindow = new DocumentPreviewWindow(Encoding.UTF8.GetBytes(visualizer.Content), documentText, request.VisualizerKind);
                previewWindow.Owner = Window.GetWindow(this);
            }
            finally
            {
                // The splash is closed before the modal dialog opens, so it does not stay on
                // screen over the preview.
                Tools.CloseSplash();
                if (previewWindow != null)
                {
                    previewWindow.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Sets localized text on the shared menu, the labels, the header texts and the list hints.
        /// </summary>
        private void LocalizeControls()
        {
            // The four menu headers are set by position 0 to 3, so the menu's fixed items must
            // stay in this order.
            ContextMenu menu = FindResource(StringResources.frz(1964089677)) as ContextMenu;
            ((MenuItem)menu.Items[0]).Header = Localizer.upb(StringResources.frz(1964089786));
            ((MenuItem)menu.Items[1]).Header = Localizer.upb(StringResources.frz(1964089941));
            ((MenuItem)menu.Items[2]).Header = Localizer.upb(StringResources.frz(1964089856));
            ((MenuItem)menu.Items[3]).Header = Localizer.upb(StringResources.frz(1964089906));

            FileListLabel.Content = Localizer.upb(StringResources.frz(1964090083));
            // The file list gets the same localized text as its label as its automation name, so
            // screen readers announce it.
            AutomationProperties.SetName(FileList, Localizer.upb(StringResources.frz(1964090083)));
            AddFilesButton.Content = Localizer.upb(StringResources.frz(1964089987));
            SignaturesLabel.Content = Localizer.upb(StringResources.frz(1964090016));
            AutomationProperties.SetName(SignaturesList, Localizer.upb(StringResources.frz(1964090016)));

            HeaderTitleText.Text = Localizer.upb(StringResources.frz(1964090193));
            HeaderSubtitleText.Text = Localizer.upb(StringResources.frz(1964090227));
            HeaderInfoText.Text = Localizer.upb(StringResources.frz(1964090134));
            signatureDetails.Content = Localizer.upb(StringResources.frz(1964090160));

            TextBlock filesHint = FileList.FindResource(StringResources.frz(1964090350)) as TextBlock;
            if (filesHint != null)
            {
                filesHint.Text = Localizer.upb(StringResources.frz(1964090355));
            }

            TextBlock signaturesHint = SignaturesList.FindResource(StringResources.frz(1964089463)) as TextBlock;
            if (signaturesHint != null)
            {
                signaturesHint.Text = string.Empty;
            }
        }

        /// <summary>
        /// Handles files dropped on the page with the same add-and-select steps as
        /// BtnOpenFile_Click. Drops that carry no file list are ignored.
        /// </summary>
        private void HomePage_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    return;
                }

                foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    FileItem file = HomePageViewModel.ProcessFile(path);
                    if (file == null)
                    {
                        continue;
                    }

                    if (!FileList.Items.Contains(file))
                    {
                        ((ObservableCollection<FileItem>)FileList.ItemsSource).Add(file);
                        ((HomePageViewModel)DataContext).SelectedFile = file;
                        FileList.Items.Refresh();
                    }

                    if (file.SignedObjects.Count > 0)
                    {
                        ((HomePageViewModel)DataContext).SelectedSignedObjectItem = file.SignedObjects[0];
                        SignaturesTabs.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Limits the width of the header text blocks to what is left next to their label: MaxWidth
        /// = HeaderPanel width − label width − 20. For example, 500 − 120 − 20 = 360.
        /// </summary>
        private void SignerInfoPanel_PreviewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // labelWidth is not reset per panel. A label must come before its value texts in
            // Children, and a panel without a label reuses the width of the last label seen.
            double labelWidth = 0d;
            foreach (StackPanel panel in HeaderPanel.Children.OfType<StackPanel>())
            {
                foreach (TextBlock text in panel.Children.OfType<TextBlock>())
                {
                    if (text.Name.StartsWith(StringResources.frz(1964090261)))
                    {
                        labelWidth = text.ActualWidth;
                    }
                    else
                    {
                        text.MaxWidth = HeaderPanel.ActualWidth - labelWidth - 20d;
                    }
                }
            }
        }

        /// <summary>
        /// Values are matched against the integer Tag of menu items by SetMenuItemVisibility, so
        /// each value must equal the Tag of the item it controls.
        /// </summary>
        private enum MenuAction
        {
            Save = 0,
            OpenExternal = 1,
            Print = 2,
            VerifySignature = 3
        }

        private sealed partial class MenuBuildState
        {
            /// <summary>
            /// The signed object whose menu is being built; BuildSignedObjectMenu returns null when
            /// it is null or has no MIME type.
            /// </summary>
            public SignedObjectItem SignedItem;
            /// <summary>
            /// Index of the visualizer currently being turned into a menu item; also used in the
            /// item's name.
            /// </summary>
            public int MenuIndex;
            /// <summary>
            /// Filter delegate cached on first use so later passes of the loop reuse the same
            /// delegate.
            /// </summary>
            public Func<VisualizationResult, bool> MenuFilter;
        }

        private sealed partial class VisualizerRequest
        {
            /// <summary>
            /// Output format parsed from the clicked menu item's Tag.
            /// </summary>
            public VisualizationResult.OutputFormat VisualizerKind;
            /// <summary>
            /// Second part of the Tag, passed on as the requested file name.
            /// </summary>
            public string FileName;
        }
    }
}
