using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    public class SplitCancelButton : UserControl, IComponentConnector
    {
        internal Button MainButton;
        internal ToggleButton DropDownToggle;
        private bool _contentLoaded;

        public SplitCancelButton()
        {
            this.InitializeComponent();
            this.DataContext = (object)this;
        }

        private static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(StringDecoder.DecodeString( -467481148 ), typeof(object), typeof(SplitCancelButton), new FrameworkPropertyMetadata((object)StringDecoder.DecodeString( -467481290 ),
            new PropertyChangedCallback(ContentChanged)));

        private static readonly DependencyProperty IsDefaultProperty =
            DependencyProperty.Register(StringDecoder.DecodeString( -467481301 ), typeof(object), typeof(SplitCancelButton), new FrameworkPropertyMetadata((object)StringDecoder.DecodeString( -467481290 ),
            new PropertyChangedCallback(IsDefaultChanged)));

        private static readonly DependencyProperty IsCancelProperty =
            DependencyProperty.Register(StringDecoder.DecodeString( -467481317 ), typeof(object), typeof(SplitCancelButton), new FrameworkPropertyMetadata((object)StringDecoder.DecodeString( -467481290 ),
            new PropertyChangedCallback(IsCancelChanged)));

        // when the control is loaded without a context menu, the drop-down toggle is hidden.
        private void ToggleLoaded(object sender, RoutedEventArgs e)
        {
            if (this.DropDownToggle.ContextMenu == null || this.DropDownToggle.ContextMenu.Items.Count == 0)
            {
                this.DropDownToggle.Visibility = Visibility.Collapsed;
                this.Resources[(object)StringDecoder.DecodeString( -467481334 )] = (object)new Thickness(18.0, 0.0, 18.0, 0.0);
            }
        }

        /// <summary>
        /// Gets/sets the content of the main button.
        /// </summary>
        public object Content
        {
            get
            {
                return this.GetValue(SplitCancelButton.ContentProperty);
            }
            set
            {
                this.SetValue(SplitCancelButton.ContentProperty, value);
            }
        }

        /// <summary>
        /// Gets/sets whether the button is default
        /// </summary>
        public bool IsDefault
        {
            get
            {
                object obj = this.GetValue(SplitCancelButton.IsDefaultProperty);
                if (obj == null)
                    return false;
                return Convert.ToBoolean(obj.ToString());
            }
            set
            {
                this.SetValue(SplitCancelButton.IsDefaultProperty, (object)value);
            }
        }

        /// <summary>
        /// Gets/sets whether the button is cancel
        /// </summary>
        public bool IsCancel
        {
            get
            {
                object obj = this.GetValue(SplitCancelButton.IsCancelProperty);
                if (obj == null)
                    return false;
                return Convert.ToBoolean(obj.ToString());
            }
            set
            {
                this.SetValue(SplitCancelButton.IsCancelProperty, (object)value);
            }
        }

        /// <summary>
        /// Gets/sets optional data context for the button.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.MainButton.Tag;
            }
            set
            {
                this.MainButton.Tag = value;
            }
        }

        private static void ContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as SplitCancelButton).MainButton.Content = e.NewValue;
        }

        private static void IsDefaultChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as SplitCancelButton).MainButton.IsDefault = Convert.ToBoolean(e.NewValue);
        }

        private static void IsCancelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as SplitCancelButton).MainButton.IsCancel = Convert.ToBoolean(e.NewValue);
        }

        /// <summary>
        /// Occurs when the main button is clicked.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add
            {
                this.MainButton.Click += value;
            }
            remove
            {
                this.MainButton.Click -= value;
            }
        }

        /// <summary>
        /// Gets/sets the ContextMenu
        /// </summary>
        public ContextMenu DropDownContextMenu
        {
            get
            {
                return this.DropDownToggle.ContextMenu;
            }
            set
            {
                if (value == null || value.Items.Count == 0)
                {
                    // we have no context menu, so in this case the popup button
                    // need not be shown.
                    this.DropDownToggle.ContextMenu = (ContextMenu)null;
                    if (this.DropDownToggle.Visibility == Visibility.Visible)
                    {
                        this.DropDownToggle.Visibility = Visibility.Collapsed;
                        this.Resources[(object)StringDecoder.DecodeString( -467481334 )] = (object)new Thickness(18.0, 0.0, 18.0, 0.0);
                        return;
                    }
                    else
                        return;
                }
                else
                {
                    ContextMenu contextMenu = value;
                    contextMenu.Style = this.Resources[(object)StringDecoder.DecodeString( -467481237 )] as Style;
                    contextMenu.MinWidth = Math.Max(0.0, this.ActualWidth - 28.0);
                    contextMenu.PlacementTarget = (UIElement)this.MainButton;
                    if (SystemParameters.MenuDropAlignment)
                        contextMenu.Placement = PlacementMode.Left;
                    else
                        contextMenu.Placement = PlacementMode.Right;
                    contextMenu.Closed += new RoutedEventHandler(this.ContextMenuIsClosing);
                    contextMenu.Loaded += new RoutedEventHandler(this.ContextMenuLoaded);
                    contextMenu.SizeChanged += new SizeChangedEventHandler(this.ContextMenuSizeChanged);
                    this.DropDownToggle.ContextMenu = contextMenu;
                    if (this.DropDownToggle.Visibility == Visibility.Collapsed)
                    {
                        this.DropDownToggle.Visibility = Visibility.Visible;
                        this.Resources[(object)StringDecoder.DecodeString( -467481334 )] = (object)new Thickness(18.0, 0.0, 58.0, 0.0);
                    }
                }
            }
        }

        private void ContextMenuSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            contextMenu.HorizontalOffset = 0.0 - contextMenu.ActualWidth - 4.0;
            contextMenu.VerticalOffset = 0.0 - contextMenu.ActualHeight;
        }

        private void ContextMenuLoaded(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            contextMenu.HorizontalOffset = 0.0 - contextMenu.ActualWidth - 4.0;
            contextMenu.VerticalOffset = 0.0 - contextMenu.ActualHeight;
        }

        private void ContextMenuIsClosing(object sender, RoutedEventArgs e)
        {
            this.DropDownToggle.IsChecked = new bool?(false);
        }

        private void OpenContextMenu(object sender, RoutedEventArgs e)
        {
            if (this.DropDownToggle.ContextMenu == null)
                return;
            this.DropDownToggle.ContextMenu.IsOpen = true;
        }

        private void CloseContextMenu(object sender, RoutedEventArgs e)
        {
            if (this.DropDownToggle.ContextMenu == null)
                return;
            this.DropDownToggle.ContextMenu.IsOpen = false;
        }

        private void KeyUpKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Up && e.Key != Key.Down || this.DropDownToggle.ContextMenu == null)
                return;
            this.DropDownToggle.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            Uri resourceLocator = new Uri(StringDecoder.DecodeString( -467480946 ), UriKind.Relative);
            Application.LoadComponent((object)this, resourceLocator);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((SplitCancelButton)target).Loaded += new RoutedEventHandler(this.ToggleLoaded);
                    ((SplitCancelButton)target).KeyDown += new KeyEventHandler(this.KeyUpKeyDown);
                    break;
                case 2:
                    this.MainButton = (Button)target;
                    break;
                case 3:
                    this.DropDownToggle = (ToggleButton)target;
                    this.DropDownToggle.Checked += new RoutedEventHandler(this.OpenContextMenu);
                    this.DropDownToggle.Unchecked += new RoutedEventHandler(this.CloseContextMenu);
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
