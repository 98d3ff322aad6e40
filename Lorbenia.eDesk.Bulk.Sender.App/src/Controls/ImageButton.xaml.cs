/*
 * Image-based WPF button that exposes its two images, caption, command and command parameter as
 * dependency properties so XAML can bind them, and declares a bubbling Click routed event. On load
 * it takes keyboard focus. Because each instance does this, the one that loads last ends up
 * holding focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lorbenia.eDesk.Bulk.Sender.App.Controls
{
    /// <summary>
    /// Interaction logic for ImageButton.xaml
    /// </summary>
    public partial class ImageButton : UserControl
    {
        /// <summary>
        /// Both image properties default to null. Nothing in this class reads them, so choosing
        /// which image is shown is left to whatever binds them.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata());

        public ImageSource ImageSourceHover
        {
            get { return (ImageSource)GetValue(ImageSourceHoverProperty); }
            set { SetValue(ImageSourceHoverProperty, value); }
        }

        public static readonly DependencyProperty ImageSourceHoverProperty = DependencyProperty.Register("ImageSourceHover", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata());

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ImageButton), new PropertyMetadata());

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The default is null, so the control has no command until one is bound.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ImageButton), new PropertyMetadata(null));


        /// <summary>
        /// The type is System.Type rather than object, so the property system accepts only a Type
        /// value here and rejects anything else on assignment.
        /// </summary>
        public Type CommandParameter
        {
            get { return (Type)GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(Type), typeof(ImageButton), new PropertyMetadata());


        public ImageButton()
        {
            InitializeComponent();
            Focusable = true;
            // Focus is requested in Loaded because the control must be in the visual tree before
            // Keyboard.Focus can move focus to it. Focusable is set just above so that this call
            // can succeed.
            this.Loaded += (s, e) => { Keyboard.Focus(this); };

        }




        // Using a RoutedEvent  
        public static readonly RoutedEvent ClickEvent =
           EventManager.RegisterRoutedEvent(
               "Click",
               RoutingStrategy.Bubble,
               typeof(RoutedEventHandler),
               typeof(ImageButton));

        // Provide CLR accessors for the event  
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        void RaiseClickEvent()
        {
        }

        void OnClick()
        {
            RaiseClickEvent();
        }
    }
}
