/*
 * Implements a split button: a primary button plus a drop-down toggle that opens an attached
 * context menu. Content, IsDefault and IsCancel are dependency properties whose change callbacks
 * copy the new value to PrimaryButton, while Tag and Click forward straight to it. The toggle is
 * shown only while a menu with items is attached, and the splitButtonPadding resource is widened
 * on the right to make room for it. Checking the toggle or pressing Up or Down opens the menu, and
 * closing the menu unchecks the toggle.
 */
namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Markup;

    public partial class SplitButton : UserControl
    {
        /// <summary>
        /// DataContext is the control itself, so XAML bindings resolve against its own properties.
        /// </summary>
        public SplitButton()
        {
            this.InitializeComponent();
            base.DataContext = this;
        }
        /// <summary>
        /// Content is registered with a string default, so it starts as "Split Button"
        /// until set; IsDefault and IsCancel start as false.
        /// </summary>
        private static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register("ContentProperty", typeof(object), typeof(SplitButton), new FrameworkPropertyMetadata("Split Button", new PropertyChangedCallback(OnButtonContentChanged)));
        /// <summary>
        /// Change callbacks do not run for default values, so PrimaryButton keeps its own
        /// IsDefault, IsCancel and Content until these properties are set.
        /// </summary>
        private static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register("IsDefaultProperty", typeof(object), typeof(SplitButton), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsDefaultChanged)));
        private static readonly DependencyProperty IsCancelProperty = DependencyProperty.Register("IsCancelProperty", typeof(object), typeof(SplitButton), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsCancelChanged)));

        /// <summary>
        /// On load, a missing or empty menu hides the toggle and sets equal 18-pixel side padding;
        /// a menu set later through DropDownContextMenu shows the toggle again.
        /// </summary>
        private void SplitButton_Loaded(object sender, RoutedEventArgs e)
        {
            if ((this.DropDownToggle.ContextMenu == null) || (this.DropDownToggle.ContextMenu.Items.Count == 0))
            {
                this.DropDownToggle.Visibility = Visibility.Collapsed;
                base.Resources["splitButtonPadding"] = new Thickness(18.0, 0.0, 18.0, 0.0);
            }
        }

        public object Content
        {
            get
            {
                return this.GetValue(ButtonContentProperty);
            }
            set
            {
                this.SetValue(ButtonContentProperty, value);
            }
        }

        public bool IsDefault
        {
            get
            {
                object obj2 = this.GetValue(IsDefaultProperty);
                if (obj2 == null)
                {
                    return false;
                }
                // Value is parsed through its text, so both bool and "True"/"False" strings are
                // accepted.
                return Convert.ToBoolean(obj2.ToString());
            }
            set
            {
                this.SetValue(IsDefaultProperty, value);
            }
        }

        /// <summary>
        /// Read the same way as IsDefault; a null value reads as false.
        /// </summary>
        public bool IsCancel
        {
            get
            {
                object obj2 = this.GetValue(IsCancelProperty);
                if (obj2 == null)
                {
                    return false;
                }
                return Convert.ToBoolean(obj2.ToString());
            }
            set
            {
                this.SetValue(IsCancelProperty, value);
            }
        }

        /// <summary>
        /// Tag is stored on PrimaryButton and hides the control's own Tag; because Click handlers
        /// attach to PrimaryButton, a handler that reads its sender's Tag gets this value.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.PrimaryButton.Tag;
            }
            set
            {
                this.PrimaryButton.Tag = value;
            }
        }

        private static void OnButtonContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as SplitButton).PrimaryButton.Content = e.NewValue;
        }

        /// <summary>
        /// Convert.ToBoolean accepts a bool or a string that parses as one.
        /// </summary>
        private static void OnIsDefaultChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as SplitButton).PrimaryButton.IsDefault = Convert.ToBoolean(e.NewValue);
        }

        private static void OnIsCancelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as SplitButton).PrimaryButton.IsCancel = Convert.ToBoolean(e.NewValue);
        }

        /// <summary>
        /// Handlers attach to PrimaryButton, so the drop-down toggle never raises Click.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add
            {
                this.PrimaryButton.Click += value;
            }
            remove
            {
                this.PrimaryButton.Click -= value;
            }
        }

        public ContextMenu DropDownContextMenu
        {
            get
            {
                return this.DropDownToggle.ContextMenu;
            }
            set
            {
                // A null or empty menu detaches the current one; the padding is reset only if the
                // toggle was visible.
                if ((value == null) || (value.Items.Count == 0))
                {
                    this.DropDownToggle.ContextMenu = null;
                    if (this.DropDownToggle.Visibility == Visibility.Visible)
                    {
                        this.DropDownToggle.Visibility = Visibility.Collapsed;
                        base.Resources["splitButtonPadding"] = new Thickness(18.0, 0.0, 18.0, 0.0);
                    }
                }
                else
                {
                    ContextMenu menu = value;
                    menu.Style = base.Resources["ribbonSplitButtonContextMenuStyle"] as Style;
                    // MinWidth is the control's width less 28 pixels, so 200 gives 172; before
                    // layout, while ActualWidth is 0, it stays 0.
                    menu.MinWidth = (base.ActualWidth == 0.0) ? base.ActualWidth : (base.ActualWidth - 0x1c);
                    menu.PlacementTarget = this.PrimaryButton;
                    // MenuDropAlignment true means menus align to the right edge of their item, so
                    // the menu is placed to the left.
                    if (SystemParameters.MenuDropAlignment)
                    {
                        menu.Placement = PlacementMode.Left;
                    }
                    else
                    {
                        menu.Placement = PlacementMode.Right;
                    }
                    // Handlers are added on every assignment, so assigning the same menu again
                    // adds another set.
                    menu.Closed += new RoutedEventHandler(this.ContextMenu_Closed);
                    menu.Loaded += new RoutedEventHandler(this.ContextMenu_Loaded);
                    menu.SizeChanged += new SizeChangedEventHandler(this.ContextMenu_SizeChanged);
                    this.DropDownToggle.ContextMenu = menu;
                    if (this.DropDownToggle.Visibility == Visibility.Collapsed)
                    {
                        this.DropDownToggle.Visibility = Visibility.Visible;
                        // A right padding of 58 instead of 18 leaves room for the visible toggle.
                        base.Resources["splitButtonPadding"] = new Thickness(18.0, 0.0, 58.0, 0.0);
                    }
                }
            }
        }

        /// <summary>
        /// Offsets the menu left by its own width plus 4 and up by its height, relative to
        /// PrimaryButton; a 150 x 80 menu gives offsets of -154 and -80. Loaded and SizeChanged
        /// both apply this, so the offset follows the measured size.
        /// </summary>
        private void ContextMenu_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            menu.HorizontalOffset = 0.0 - menu.ActualWidth - 4.0;
            menu.VerticalOffset = 0.0 - menu.ActualHeight;
        }

        private void ContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            menu.HorizontalOffset = 0.0 - menu.ActualWidth - 4.0;
            menu.VerticalOffset = 0.0 - menu.ActualHeight;
        }

        /// <summary>
        /// Keeps the toggle in step however the menu closes, including by a click elsewhere.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            this.DropDownToggle.IsChecked = false;
        }

        /// <summary>
        /// Checked and Unchecked drive IsOpen, so the menu follows the toggle state.
        /// </summary>
        private void DropDownToggle_Checked(object sender, RoutedEventArgs e)
        {
            if (this.DropDownToggle.ContextMenu != null)
            {
                this.DropDownToggle.ContextMenu.IsOpen = true;
            }
        }

        private void DropDownToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.DropDownToggle.ContextMenu != null)
            {
                this.DropDownToggle.ContextMenu.IsOpen = false;
            }
        }

        /// <summary>
        /// Up or Down opens the menu only when one is attached and marks the key handled; the
        /// toggle is not checked here, but ContextMenu_Closed still unchecks it when the menu
        /// closes.
        /// </summary>
        private void SplitButton_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Up) || (e.Key == Key.Down))
            {
                if (this.DropDownToggle.ContextMenu != null)
                {
                    this.DropDownToggle.ContextMenu.IsOpen = true;
                    e.Handled = true;
                }
            }
        }
    }
}
