/*
 * Builds a read-only summary panel in code. ListPanel gets a header label, then one icon-and-text
 * row for each requested item, then a separator, then a second header and one row for each timed
 * name. Both constructors build the same layout; they differ only in how each item's description
 * is read. Bind later supplies the callback, button name and logo that OnActionClick passes on
 * when the action button is clicked. If Bind gets no logo, it hides ContentGrid and FooterPanel.
 */
namespace ViewerControls
{
    using Lorbenia.Beldebex.AuthorizationInfo;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    internal sealed partial class AuthorizationPanel : UserControl, ICaptioned
    {
        /// <summary>
        /// Returned by Caption() for ICaptioned; it is empty until the constructor assigns the
        /// caller's value.
        /// </summary>
        private string caption;
        /// <summary>
        /// Set by Bind and invoked by OnActionClick; it stays null until Bind runs.
        /// </summary>
        private Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback callback;
        private string buttonName;
        /// <summary>
        /// Passed back unchanged through the callback; a null value here makes Bind collapse
        /// ContentGrid and FooterPanel.
        /// </summary>
        private byte[] entityLogo;

        /// <summary>
        /// Appends children to ListPanel in display order: header, item rows, separator, second
        /// header, timed rows. A null requestedItems adds only the first header. timedNames is
        /// enumerated without a null check, so it must be non-null.
        /// </summary>
        internal AuthorizationPanel(DescribedItemList requestedItems, List<TimedName> timedNames, string caption)
        {
            this.caption = string.Empty;
            this.InitializeComponent();
            this.caption = caption;
            // Localize runs after InitializeComponent because it writes into TitleText and
            // ActionButton, which InitializeComponent creates.
            this.Localize();
            // Headers use a left margin of 10 and rows use 20, so each row sits 10 units further
            // right than its header.
            Label label = new Label
            {
                Margin = new Thickness(10.0, 3.0, 10.0, 3.0),
                FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964083088)),
                Content = Localizer.upb(StringTable.frz(1964083132))
            };
            this.ListPanel.Children.Add(label);
            if (requestedItems != null)
            {
                for (int i = 0; i < requestedItems.Count; i++)
                {
                    // Each row is a horizontal StackPanel holding a 24x24 icon and a label placed
                    // 12 units to its right.
                    Image image = new Image
                    {
                        Source = new BitmapImage(new Uri(StringTable.frz(1964095610))),
                        Height = 24.0,
                        Width = 24.0,
                        SnapsToDevicePixels = true
                    };
                    label = new Label
                    {
                        FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964095706)),
                        FontSize = 14.0,
                        Margin = new Thickness(12.0, 0.0, 0.0, 0.0),
                        VerticalAlignment = VerticalAlignment.Center,
                        Content = requestedItems[i].Description
                    };
                    StackPanel panel = new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Margin = new Thickness(20.0, 3.0, 10.0, 3.0)
                    };
                    panel.Children.Add(image);
                    panel.Children.Add(label);
                    this.ListPanel.Children.Add(panel);
                }
            }
            // Only the top border is 1 unit thick, so the separator draws a single horizontal line
            // between the two sections.
            Separator separator = new Separator
            {
                Margin = new Thickness(8.0),
                BorderThickness = new Thickness(0.0, 1.0, 0.0, 0.0),
                BorderBrush = (Brush) this.FindResource(StringTable.frz(1964095829))
            };
            this.ListPanel.Children.Add(separator);
            label = new Label
            {
                Margin = new Thickness(10.0, 3.0, 10.0, 3.0),
                FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964083088)),
                Content = Localizer.upb(StringTable.frz(1964050281))
            };
            this.ListPanel.Children.Add(label);
            // Each row's text is fss, then a fixed joining string, then fst converted with
            // ToLocalTime and formatted. The time shown therefore depends on the machine's time
            // zone.
            foreach (TimedName entry in timedNames)
            {
                Image image2 = new Image
                {
                    Source = new BitmapImage(new Uri(StringTable.frz(1964095805))),
                    Height = 24.0,
                    Width = 24.0,
                    SnapsToDevicePixels = true
                };
                label = new Label
                {
                    FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964095706)),
                    FontSize = 14.0,
                    Margin = new Thickness(12.0, 0.0, 0.0, 0.0),
                    VerticalAlignment = VerticalAlignment.Center,
                    Content = entry.fss + StringTable.frz(1964095903) + entry.fst.ToLocalTime().ToString(StringTable.frz(1964082619))
                };
                StackPanel panel2 = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Margin = new Thickness(20.0, 3.0, 10.0, 3.0)
                };
                panel2.Children.Add(image2);
                panel2.Children.Add(label);
                this.ListPanel.Children.Add(panel2);
            }
        }

        /// <summary>
        /// Builds the same layout as the DescribedItemList constructor, but reads each description
        /// through GetDescription(). A layout change must be made in both constructors to keep them
        /// matching.
        /// </summary>
        internal AuthorizationPanel(List<AuthorizedObject> requestedItems, List<TimedName> timedNames, string caption)
        {
            this.caption = string.Empty;
            this.InitializeComponent();
            this.caption = caption;
            this.Localize();
            Label label = new Label
            {
                Margin = new Thickness(10.0, 3.0, 10.0, 3.0),
                FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964083088)),
                Content = Localizer.upb(StringTable.frz(1964083132))
            };
            this.ListPanel.Children.Add(label);
            if (requestedItems != null)
            {
                for (int i = 0; i < requestedItems.Count; i++)
                {
                    Image image = new Image
                    {
                        Source = new BitmapImage(new Uri(StringTable.frz(1964095610))),
                        Height = 24.0,
                        Width = 24.0,
                        SnapsToDevicePixels = true
                    };
                    label = new Label
                    {
                        FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964095706)),
                        FontSize = 14.0,
                        Margin = new Thickness(12.0, 0.0, 0.0, 0.0),
                        VerticalAlignment = VerticalAlignment.Center,
                        Content = requestedItems[i].GetDescription()
                    };
                    StackPanel panel = new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Margin = new Thickness(20.0, 3.0, 10.0, 3.0)
                    };
                    panel.Children.Add(image);
                    panel.Children.Add(label);
                    this.ListPanel.Children.Add(panel);
                }
            }
            Separator separator = new Separator
            {
                Margin = new Thickness(8.0),
                BorderThickness = new Thickness(0.0, 1.0, 0.0, 0.0),
                BorderBrush = (Brush) this.FindResource(StringTable.frz(1964095829))
            };
            this.ListPanel.Children.Add(separator);
            label = new Label
            {
                Margin = new Thickness(10.0, 3.0, 10.0, 3.0),
                FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964083088)),
                Content = Localizer.upb(StringTable.frz(1964050281))
            };
            this.ListPanel.Children.Add(label);
            foreach (TimedName entry in timedNames)
            {
                Image image2 = new Image
                {
                    Source = new BitmapImage(new Uri(StringTable.frz(1964095805))),
                    Height = 24.0,
                    Width = 24.0,
                    SnapsToDevicePixels = true
                };
                label = new Label
                {
                    FontFamily = (FontFamily) this.FindResource(StringTable.frz(1964095706)),
                    FontSize = 14.0,
                    Margin = new Thickness(12.0, 0.0, 0.0, 0.0),
                    VerticalAlignment = VerticalAlignment.Center,
                    Content = entry.fss + StringTable.frz(1964095903) + entry.fst.ToLocalTime().ToString(StringTable.frz(1964082619))
                };
                StackPanel panel2 = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Margin = new Thickness(20.0, 3.0, 10.0, 3.0)
                };
                panel2.Children.Add(image2);
                panel2.Children.Add(label);
                this.ListPanel.Children.Add(panel2);
            }
        }

        /// <summary>
        /// Returns the caption given to the constructor.
        /// </summary>
        public string Caption()
        {
            return this.caption;
        }

        /// <summary>
        /// Stores the values that OnActionClick forwards. A null logo collapses ContentGrid and
        /// FooterPanel. A non-null logo does not restore them, so calling Bind with a logo after a
        /// null one leaves them collapsed.
        /// </summary>
        internal void Bind(Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback callback, string buttonName, byte[] entityLogo)
        {
            this.callback = callback;
            this.buttonName = buttonName;
            this.entityLogo = entityLogo;
            if (this.entityLogo == null)
            {
                this.ContentGrid.Visibility = Visibility.Collapsed;
                this.FooterPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Bind must have run first; otherwise callback is null and this call throws.
        /// </summary>
        private void OnActionClick(object sender, RoutedEventArgs e)
        {
            this.callback.Invoke(this.buttonName, this.entityLogo);
        }

        /// <summary>
        /// Fills the title and the button text from StringTable.frz through Localizer.upb.
        /// </summary>
        private void Localize()
        {
            this.TitleText.Text = Localizer.upb(StringTable.frz(1964096938));
            this.ActionButton.Content = Localizer.upb(StringTable.frz(1964097112));
        }
    }
}
