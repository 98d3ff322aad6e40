/*
 * A split button made of an action button and a toggle that opens an attached context menu. Three
 * dependency properties forward their values to the inner action button through change callbacks,
 * and the Activated event forwards subscriptions to that button's Click. SetMenu shows or hides
 * the toggle depending on whether the menu has items. It also swaps the padding Thickness stored
 * in Resources so the right side leaves room for the toggle. The toggle's checked state and the
 * menu's open state are kept in step by OnToggleChecked, OnToggleUnchecked and OnMenuClosed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ViewerControls
{
    internal sealed partial class SplitMenuButton : UserControl
    {
        /// <summary>
        /// Key under which the button padding Thickness is stored in Resources. OnLoaded and
        /// SetMenu write that entry using the same resource id.
        /// </summary>
        public static readonly string ButtonPaddingKey = StringResources.GetString(1964071115);

        /// <summary>
        /// Key of the Style that SetMenu applies to each attached menu.
        /// </summary>
        public static readonly string MenuStyleKey = StringResources.GetString(1964071146);

        /// <summary>
        /// All three properties are typed object and share the same string default. Each change
        /// callback copies the new value to the inner actionButton.
        /// </summary>
        private static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register(StringResources.GetString(1964070925), typeof(object), typeof(SplitMenuButton), new FrameworkPropertyMetadata(StringResources.GetString(1964070943), OnContentChanged));

        private static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register(StringResources.GetString(1964070954), typeof(object), typeof(SplitMenuButton), new FrameworkPropertyMetadata(StringResources.GetString(1964070943), OnIsDefaultChanged));

        private static readonly DependencyProperty IsCancelProperty = DependencyProperty.Register(StringResources.GetString(1964070970), typeof(object), typeof(SplitMenuButton), new FrameworkPropertyMetadata(StringResources.GetString(1964070943), OnIsCancelChanged));

        public SplitMenuButton()
        {
            InitializeComponent();
            // DataContext points at the control itself, so bindings in its markup that have no
            // explicit source resolve against these properties.
            DataContext = this;
        }

        /// <summary>
        /// If no menu, or only an empty one, is attached when the control loads, the toggle is
        /// hidden and the padding becomes 18 on both sides.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (menuToggle.ContextMenu == null || menuToggle.ContextMenu.Items.Count == 0)
            {
                menuToggle.Visibility = Visibility.Collapsed;
                Resources[StringResources.GetString(1964071115)] = new Thickness(18.0, 0.0, 18.0, 0.0);
            }
        }

        /// <summary>
        /// Hides the inherited Content. Through this type, the value is stored in
        /// ButtonContentProperty and copied to actionButton by OnContentChanged instead of
        /// replacing the control's own layout.
        /// </summary>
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
                // The stored value is converted through its string form, so both a bool and a
                // "True"/"False" string are accepted; null reads as false.
                object value = GetValue(IsDefaultProperty);
                if (value == null)
                {
                    return false;
                }
                return Convert.ToBoolean(value.ToString());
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
                object value = GetValue(IsCancelProperty);
                if (value == null)
                {
                    return false;
                }
                return Convert.ToBoolean(value.ToString());
            }
            set
            {
                SetValue(IsCancelProperty, value);
            }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as SplitMenuButton).actionButton).Content = e.NewValue;
        }

        private static void OnIsDefaultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as SplitMenuButton).actionButton).IsDefault = Convert.ToBoolean(e.NewValue);
        }

        private static void OnIsCancelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as SplitMenuButton).actionButton).IsCancel = Convert.ToBoolean(e.NewValue);
        }

        /// <summary>
        /// Subscriptions are attached directly to actionButton.Click, so handlers receive the inner
        /// button as the sender.
        /// </summary>
        public event RoutedEventHandler Activated
        {
            add
            {
                actionButton.Click += value;
            }
            remove
            {
                actionButton.Click -= value;
            }
        }

        public ContextMenu GetMenu()
        {
            return menuToggle.ContextMenu;
        }

        public void SetMenu(ContextMenu menu)
        {
            // A null or empty menu detaches any current menu. The toggle is collapsed and the
            // padding reset only if the toggle was visible.
            if (menu == null || menu.Items.Count == 0)
            {
                menuToggle.ContextMenu = null;
                if (menuToggle.Visibility == Visibility.Visible)
                {
                    menuToggle.Visibility = Visibility.Collapsed;
                    Resources[StringResources.GetString(1964071115)] = new Thickness(18.0, 0.0, 18.0, 0.0);
                    return;
                }
            }
            else if (Visibility == Visibility.Visible)
            {
                ContextMenu contextMenu = menu;
                contextMenu.Style = Resources[StringResources.GetString(1964071146)] as Style;
                // MinWidth is the control width minus 28, so a width of 200 gives 172. Before
                // layout, ActualWidth is 0 and the minimum stays 0.
                contextMenu.MinWidth = ((ActualWidth == 0.0) ? ActualWidth : (ActualWidth - 28.0));
                contextMenu.PlacementTarget = actionButton;
                // The menu opens to the left or right according to the system menu drop alignment
                // setting.
                if (SystemParameters.MenuDropAlignment)
                {
                    contextMenu.Placement = PlacementMode.Left;
                }
                else
                {
                    contextMenu.Placement = PlacementMode.Right;
                }
                contextMenu.Closed += OnMenuClosed;
                contextMenu.Loaded += OnMenuLoaded;
                menuToggle.ContextMenu = contextMenu;
                // Showing the toggle widens the right padding from 18 to 58.
                if (menuToggle.Visibility == Visibility.Collapsed)
                {
                    menuToggle.Visibility = Visibility.Visible;
                    Resources[StringResources.GetString(1964071115)] = new Thickness(18.0, 0.0, 58.0, 0.0);
                }
            }
        }

        /// <summary>
        /// Once the menu has been measured, it is offset by its own size: a menu 150 wide and 80
        /// high gets offsets of -154 and -80.
        /// </summary>
        private void OnMenuLoaded(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            contextMenu.HorizontalOffset = 0.0 - contextMenu.ActualWidth - 4.0;
            contextMenu.VerticalOffset = 0.0 - contextMenu.ActualHeight;
        }

        /// <summary>
        /// Unchecks the toggle whenever the menu closes, however it was closed, so the next click
        /// opens it again.
        /// </summary>
        private void OnMenuClosed(object sender, RoutedEventArgs e)
        {
            menuToggle.IsChecked = false;
        }

        /// <summary>
        /// Checking the toggle opens the menu; a toggle with no menu does nothing.
        /// </summary>
        private void OnToggleChecked(object sender, RoutedEventArgs e)
        {
            if (menuToggle.ContextMenu != null)
            {
                menuToggle.ContextMenu.IsOpen = true;
            }
        }

        private void OnToggleUnchecked(object sender, RoutedEventArgs e)
        {
            if (menuToggle.ContextMenu != null)
            {
                menuToggle.ContextMenu.IsOpen = false;
            }
        }

        /// <summary>
        /// Up or Down opens the menu and marks the key as handled. Other keys pass through, and so
        /// do all keys when there is no menu.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Up || e.Key == Key.Down) && menuToggle.ContextMenu != null)
            {
                menuToggle.ContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }
    }
}
