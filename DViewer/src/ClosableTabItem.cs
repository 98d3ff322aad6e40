using System.Windows;
using System.Windows.Controls;

sealed class ClosableTabItem : TabItem
{
    //namiesto delegata sa definuje RoutedEvent
    public static readonly RoutedEvent CloseTabEvent = EventManager.RegisterRoutedEvent("CloseTab", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ClosableTabItem));

    //definovanie alternatívy pre delegata
    public event RoutedEventHandler CloseTab
    {
        add { this.AddHandler(CloseTabEvent, value); }
        remove { this.RemoveHandler(CloseTabEvent, value); }
    }

    //musi tu byt, inak nenajde v Generic.xaml styl pre Button
    static ClosableTabItem()
    {
        // Without this override WPF keeps using the TabItem style and ignores the ClosableTabItem
        // style in Generic.xaml.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ClosableTabItem), new FrameworkPropertyMetadata(typeof(ClosableTabItem)));
    }

    public override void OnApplyTemplate()
    {
        // Template parts exist only after the base template is applied.
        base.OnApplyTemplate();

        //najdeme v Generic.xaml jeho linie "PART_Button" (nazov mozeme nastavit lubovolne) a zaregistrujeme mu event. 
        //Wrapovanim na RoutedEvent zaregistrujeme aj tento explicitny event
        if (GetTemplateChild("PART_Button") is Button button)
        {
            button.Click += button_Click;
        }
    }

    //pri kliku na tlacitko vyvolame event zadefinovany hore
    private void button_Click(object sender, RoutedEventArgs e)
    {
        // Bubbles, so a parent TabControl or window can handle closing for all tabs.
        this.RaiseEvent(new RoutedEventArgs(CloseTabEvent, this));
    }
}
