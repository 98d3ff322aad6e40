/*
 * Builds a read-only panel that lists authorization data and can offer an export action. Each
 * constructor loads the markup, applies translated captions and stores the view tag. It then
 * appends rows to authorizedList in a fixed order: a headed list of authorized objects or an
 * optional general entry, a separator, then a headed list of names with local times. Every row is
 * a horizontal panel with a 24 by 24 icon and a label. SetExportTarget supplies the callback and
 * payload that the export button hands back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lorbenia.Beldebex.AuthorizationInfo;

namespace ViewerControls
{
    /// <summary>Interaction logic for srv.xaml</summary>   
    internal sealed partial class AuthorizationDetailsView : UserControl, ICaptioned
    {
        /// <summary>
        /// Export state set by SetExportTarget and passed unchanged to exportCallback when the
        /// export button is clicked.
        /// </summary>
        private Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback exportCallback;
        private string exportName;
        private byte[] exportData;
        /// <summary>
        /// Tag handed back by GetViewTag; it stays empty until a constructor stores the caller's
        /// value.
        /// </summary>
        private string viewTag = string.Empty;

        internal AuthorizationDetailsView(List<AuthorizedObject> objects, List<TimedName> names, string tag)
        {
            // InitializeComponent must run first, because ApplyTranslations and the Add methods
            // use the controls it creates.
            InitializeComponent();
            ApplyTranslations();

            viewTag = tag;
            // Rows are appended in call order, so this order fixes the on-screen sequence:
            // objects, separator, names.
            AddAuthorizedObjects(objects);
            AddSeparator();
            AddTimedNames(names);
        }

        internal AuthorizationDetailsView(List<TimedName> names, bool showGeneralEntry, string tag)
        {
            InitializeComponent();
            ApplyTranslations();

            viewTag = tag;
            // When false, the panel starts directly with the names heading and has no separator.
            if (showGeneralEntry)
            {
                AddGeneralEntry();
                AddSeparator();
            }
            AddTimedNames(names);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetViewTag()
        {
            return viewTag;
        }

        #region 渲染

        /// <summary>
        /// Always adds the heading; a null list leaves it with no rows below it, and each object
        /// row shows its GetObjectId value.
        /// </summary>
        private void AddAuthorizedObjects(List<AuthorizedObject> objects)
        {
            Label label = new Label
            {
                Margin = new Thickness(10d, 3d, 10d, 3d),
                FontFamily = (FontFamily)FindResource(StringTable.Get(1964083088)),
                Content = Localizer.Translate(StringTable.Get(1964083132))
            };

            authorizedList.Children.Add(label);
            if (objects != null)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    Image icon = new Image
                    {
                        Source = new BitmapImage(new Uri(StringTable.Get(1964095610))),
                        Height = 24d,
                        Width = 24d,
                        SnapsToDevicePixels = true
                    };
                    label = new Label
                    {
                        FontFamily = (FontFamily)FindResource(StringTable.Get(1964095706)),
                        FontSize = 14d,
                        Margin = new Thickness(8d, 0d, 0d, 0d),
                        Content = objects[i].GetObjectId()
                    };
                    StackPanel row = new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Margin = new Thickness(20d, 3d, 10d, 3d)
                    };

                    row.Children.Add(icon);
                    row.Children.Add(label);
                    authorizedList.Children.Add(row);
                }
            }
        }

        /// <summary>
        /// Adds a heading and one fixed row whose text is a translated table string, using the same
        /// icon as the object rows.
        /// </summary>
        private void AddGeneralEntry()
        {
            Label label = new Label
            {
                Margin = new Thickness(10d, 3d, 10d, 3d),
                FontFamily = (FontFamily)FindResource(StringTable.Get(1964083088)),
                Content = Localizer.Translate(StringTable.Get(1964095719))
            };

            authorizedList.Children.Add(label);

            Image icon = new Image
            {
                Source = new BitmapImage(new Uri(StringTable.Get(1964095610))),
                Height = 24d,
                Width = 24d,
                SnapsToDevicePixels = true
            };

            label = new Label
            {
                FontFamily = (FontFamily)FindResource(StringTable.Get(1964095706)),
                FontSize = 14d,
                Margin = new Thickness(8d, 0d, 0d, 0d),
                Content = Localizer.Translate(StringTable.Get(1964095663))
            };
            StackPanel row = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(20d, 3d, 10d, 3d)
            };

            row.Children.Add(icon);
            row.Children.Add(label);
            authorizedList.Children.Add(row);
        }

        private void AddSeparator()
        {
            Separator separator = new Separator
            {
                Margin = new Thickness(8d),
                BorderThickness = new Thickness(0, 1, 0, 0),
                BorderBrush = (Brush)FindResource(StringTable.Get(1964095829))
            };

            authorizedList.Children.Add(separator);
        }

        /// <summary>
        /// Unlike AddAuthorizedObjects, this requires names to be non-null, because foreach over
        /// null throws; an empty list leaves only the heading.
        /// </summary>
        private void AddTimedNames(List<TimedName> names)
        {
            Label label = new Label
            {
                Margin = new Thickness(10d, 3d, 10d, 3d),
                FontFamily = (FontFamily)FindResource(StringTable.Get(1964083088)),
                Content = Localizer.Translate(StringTable.Get(1964095860))
            };

            authorizedList.Children.Add(label);
            foreach (TimedName i in names)
            {
                Image icon = new Image
                {
                    Source = new BitmapImage(new Uri(StringTable.Get(1964095805))),
                    Height = 24d,
                    Width = 24d,
                    SnapsToDevicePixels = true
                };
                // Each row shows the name, then a separator string from the table, then the time
                // converted to local time and formatted with the table's date pattern.
                label = new Label
                {
                    FontFamily = (FontFamily)FindResource(StringTable.Get(1964095706)),
                    FontSize = 14d,
                    Margin = new Thickness(8d, 0d, 0d, 0d),
                    Content = i.Name + StringTable.Get(1964095903) + i.Time.ToLocalTime().ToString(StringTable.Get(1964082619))
                };
                StackPanel row = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Margin = new Thickness(20d, 3d, 10d, 3d)
                };

                row.Children.Add(icon);
                row.Children.Add(label);
                authorizedList.Children.Add(row);
            }
        }

        /// <summary>
        /// Must be called before the export button is used, because OnExportClick invokes
        /// exportCallback directly.
        /// </summary>
        internal void SetExportTarget(Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback callback, string name, byte[] data)
        {
            exportCallback = callback;
            exportName = name;
            exportData = data;

            // With no data there is nothing to export, so the content grid and the button panel
            // are both hidden; a non-null value leaves their visibility as it was.
            if (exportData == null)
            {
                contentGrid.Visibility = Visibility.Collapsed;
                buttonPanel.Visibility = Visibility.Collapsed;
            }
        }

        private void OnExportClick(object sender, RoutedEventArgs args)
        {
            exportCallback(exportName, exportData);
        }

        #endregion

        #region 多语言

        /// <summary>
        /// Sets only the title and export button text; the row headings are translated as they are
        /// built.
        /// </summary>
        private void ApplyTranslations()
        {
            titleText.Text = Localizer.Translate(StringTable.Get(1964096938));
            exportButton.Content = Localizer.Translate(StringTable.Get(1964097112));
        }

        #endregion
    }
}
