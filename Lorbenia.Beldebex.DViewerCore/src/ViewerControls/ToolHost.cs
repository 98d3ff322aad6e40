/*
 * Wraps an action button and an optional drop-down menu toggle in one control. Three dependency
 * properties mirror their values onto ActionButton through change callbacks, and ClickRaised
 * forwards subscriptions to the button's Click event. SetContextMenu and HandleLoaded show or hide
 * the toggle and switch a margin resource between a right edge of 18 and 58 units to make room for
 * it. The toggle's checked state, the menu's Closed event and the Up and Down keys keep the menu's
 * open state and the toggle in step.
 */
using System.Windows;
using System.Windows.Controls;

namespace ViewerControls {

    /// <summary>Interaction logic for init.xaml</summary>   
    internal sealed partial class ToolHost : UserControl
    {
        /// <summary>
        /// The name and default value come from the string table; the default is a string, which
        /// the Boolean getters parse through ToString.
        /// </summary>
        private static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register(StringTable.Get(1964070925), typeof(object), typeof(ToolHost), new FrameworkPropertyMetadata(StringTable.Get(1964070943), new PropertyChangedCallback(OnButtonContentChanged)));
        private static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register(StringTable.Get(1964070954), typeof(object), typeof(ToolHost), new FrameworkPropertyMetadata(StringTable.Get(1964070943), new PropertyChangedCallback(OnIsDefaultChanged)));
        private static readonly DependencyProperty IsCancelProperty = DependencyProperty.Register(StringTable.Get(1964070970), typeof(object), typeof(ToolHost), new FrameworkPropertyMetadata(StringTable.Get(1964070943), new PropertyChangedCallback(OnIsCancelChanged)));

        public ToolHost()
        {
            InitializeComponent();
            // Makes the control its own data context, so markup bindings without an explicit
            // source resolve against these properties.
            DataContext = this;
        }

        /// <summary>
        /// When no menu with items was assigned before loading, the toggle is hidden and the margin
        /// resource is narrowed to 18 on the right.
        /// </summary>
        private void HandleLoaded(object sender, RoutedEventArgs args)
        {
            if (MenuToggle.ContextMenu == null || MenuToggle.ContextMenu.Items.Count == 0)
            {
                MenuToggle.Visibility = Visibility.Collapsed;
                Resources[StringTable.Get(1964071115)] = new Thickness(18d, 0d, 18d, 0d);
            }
        }

        #region 标准功能

        public event RoutedEventHandler ClickRaised
        {
            add
            {
                // Handlers attach to the inner button, so the sender they receive is ActionButton
                // rather than this control.
                ActionButton.Click += value;
            }
            remove
            {
                ActionButton.Click -= value;
            }
        }

        public object Content
        {
            get
            {
                return GetValue(ButtonContentProperty);
            }
            set
            {
                SetValue(ButtonContentProperty, value);
            }
        }

        public bool IsDefault
        {
            get
            {
                // A null value reads as false; otherwise the value's text is parsed, so both the
                // string default and a stored bool convert.
                object raw = GetValue(IsDefaultProperty);
                if (raw == null)
                {
                    return false;
                }
                return System.Convert.ToBoolean(raw.ToString());
            }
            set
            {
                SetValue(IsDefaultProperty, value);
            }
        }

        public bool IsCancel
        {
            get
            {
                object raw = GetValue(IsCancelProperty);
                if (raw == null)
                {
                    return false;
                }
                return System.Convert.ToBoolean(raw.ToString());
            }
            set
            {
                SetValue(IsCancelProperty, value);
            }
        }

        public object GetButtonTag()
        {
            return ActionButton.Tag;
        }

        public void SetButtonTag(object tag)
        {
            ActionButton.Tag = tag;
        }

        /// <summary>
        /// Copies each new value straight onto ActionButton, which holds the visible content.
        /// </summary>
        private static void OnButtonContentChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            (target as ToolHost).ActionButton.Content = args.NewValue;
        }

        private static void OnIsDefaultChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            (target as ToolHost).ActionButton.IsDefault = System.Convert.ToBoolean(args.NewValue);
        }

        private static void OnIsCancelChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            (target as ToolHost).ActionButton.IsCancel = System.Convert.ToBoolean(args.NewValue);
        }

        #endregion

        #region 菜单

        public ContextMenu GetContextMenu()
        {
            return MenuToggle.ContextMenu;
        }

        public void SetContextMenu(ContextMenu contextMenu)
        {
            // Null and empty menus are treated alike: the toggle loses its menu, and the margin
            // changes only if the toggle was visible.
            if (contextMenu == null || contextMenu.Items.Count == 0)
            {
                MenuToggle.ContextMenu = null;
                if (MenuToggle.Visibility == Visibility.Visible)
                {
                    MenuToggle.Visibility = Visibility.Collapsed;
                    Resources[StringTable.Get(1964071115)] = new Thickness(18d, 0d, 18d, 0d);
                }
            }
            else
            {
                ContextMenu menu = contextMenu;
                menu.Style = Resources[StringTable.Get(1964071146)] as Style;
                // Keeps the menu 28 units narrower than the control, floored at zero: a control
                // 120 wide gives 92, and one 20 wide gives 0.
                menu.MinWidth = System.Math.Max(0d, ActualWidth - 28d);
                menu.PlacementTarget = ActionButton;
                // Places the menu on the side that matches the system's menu drop alignment
                // setting.
                if (SystemParameters.MenuDropAlignment)
                {
                    menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;
                }
                else
                {
                    menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                }
                menu.Closed += new RoutedEventHandler(OnMenuClosed);
                menu.Loaded += new RoutedEventHandler(OnMenuLoaded);
                menu.SizeChanged += new System.Windows.SizeChangedEventHandler(OnMenuSizeChanged);
                MenuToggle.ContextMenu = menu;
                // The margin grows to 58 on the right only when the toggle becomes visible,
                // reserving room for it.
                if (MenuToggle.Visibility == Visibility.Collapsed)
                {
                    MenuToggle.Visibility = Visibility.Visible;
                    Resources[StringTable.Get(1964071115)] = new Thickness(18d, 0d, 58d, 0d);
                }
            }
        }

        /// <summary>
        /// Shifts the menu left by its width plus 4 and up by its height; a menu 150 by 80 gets
        /// offsets of -154 and -80. The offsets are recomputed on resize because the actual size
        /// changes after layout.
        /// </summary>
        private void OnMenuSizeChanged(object sender, System.Windows.SizeChangedEventArgs args)
        {
            ContextMenu menu = sender as ContextMenu;
            menu.HorizontalOffset = 0d - menu.ActualWidth - 4d;
            menu.VerticalOffset = 0d - menu.ActualHeight;
        }

        /// <summary>
        /// Applies the same offsets as OnMenuSizeChanged once the menu is first loaded and has a
        /// measured size.
        /// </summary>
        private void OnMenuLoaded(object sender, RoutedEventArgs args)
        {
            ContextMenu menu = sender as ContextMenu;
            menu.HorizontalOffset = 0d - menu.ActualWidth - 4d;
            menu.VerticalOffset = 0d - menu.ActualHeight;
        }

        /// <summary>
        /// Unchecks the toggle whenever the menu closes, by any means, so the next check opens it
        /// again.
        /// </summary>
        private void OnMenuClosed(object sender, RoutedEventArgs args)
        {
            MenuToggle.IsChecked = false;
        }

        private void OnMenuToggleChecked(object sender, RoutedEventArgs args)
        {
            if (MenuToggle.ContextMenu != null)
            {
                MenuToggle.ContextMenu.IsOpen = true;
            }
        }

        private void OnMenuToggleUnchecked(object sender, RoutedEventArgs args)
        {
            if (MenuToggle.ContextMenu != null)
            {
                MenuToggle.ContextMenu.IsOpen = false;
            }
        }

        /// <summary>
        /// Up or Down opens the menu when one is set and marks the key handled, so the key goes no
        /// further along its route.
        /// </summary>
        private void HandleKeyDown(object sender, System.Windows.Input.KeyEventArgs args)
        {
            if (args.Key == System.Windows.Input.Key.Up || args.Key == System.Windows.Input.Key.Down)
            {
                if (MenuToggle.ContextMenu != null)
                {
                    MenuToggle.ContextMenu.IsOpen = true;
                    args.Handled = true;
                }
            }
        }

        #endregion
    }
}
