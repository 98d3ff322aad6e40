#pragma warning disable 1591

namespace ViewerControls {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// MessageWindow
    /// </summary>
    internal sealed partial class MessageWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        

        private string headingText, detailText, bodyText;

        private bool detailsVisible = false, copied = false;
        
        
        public MessageWindow(Lorbenia.Beldebex.DViewerCore.Utils.MessageType type) {
            InitializeComponent();
            ApplyLocalization();
            
            switch (type) {
            case Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Info:
                IconImage.Source = FindResource("ZXQxbG9uZzI=") as ImageSource;
                break;

            case Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Warning:
                IconImage.Source = FindResource("ZXQxbG9uZzEw") as ImageSource;
                this.Title = Localizer.upb("9NU9CO/4aYraMHHJqNLnQQ==");
                break;

            case Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error:
                IconImage.Source = FindResource("ZXQxbG9uZzE0") as ImageSource;
                this.Title = Localizer.upb("XrOpLmX9CYPRmr7jXKQBzA==");
                break;
            }

            detailsVisible = true;
        }        
        
        private void OnActivated(object sender, EventArgs args) {
            copied = false;
        }
        
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs args) {
            if (string.IsNullOrWhiteSpace(bodyText)) {
                BodyGrid.Visibility = System.Windows.Visibility.Collapsed;
                CopyButton.Visibility = System.Windows.Visibility.Collapsed;
                CloseButton.Style = FindResource("ZXQxbG9uZzc1") as Style;
            } else {
                BodyTextBox.Text = bodyText;
                CopyButton.Visibility = System.Windows.Visibility.Visible;
            }

            if (!string.IsNullOrWhiteSpace(headingText)) {
                HeadingText.Text = headingText;
                HeadingText.Visibility = System.Windows.Visibility.Visible;
            } else {
                HeadingText.Visibility = System.Windows.Visibility.Collapsed;
                HeadingRow.MinHeight = 0;
            }
            
            if (!string.IsNullOrWhiteSpace(detailText)) {
                DetailText.Text = detailText;
                DetailText.Visibility = System.Windows.Visibility.Visible;
            } else {
                DetailText.Visibility = System.Windows.Visibility.Collapsed;
                DetailRow.MinHeight = 0;
            }

            if (string.IsNullOrWhiteSpace(headingText))
                this.SpacerRow.Height = new GridLength(0);
            else
                this.SpacerRow.Height = new GridLength(8);

            ToggleDetails();
        }
        private void OnToggleClicked(object sender, System.Windows.RoutedEventArgs args) {
            ToggleDetails();
        }
        private void ToggleDetails() {
            if (detailsVisible) {
                ToggleArrow.RenderTransform = new RotateTransform(0, 6d, 3.5d);
                DetailsGrid.Visibility = System.Windows.Visibility.Collapsed;
                ToggleLabel.Text = Localizer.upb("HSxEy0lgXLym8ni3vo38hQ==");
            } else {
                ToggleArrow.RenderTransform = new RotateTransform(180d, 6d, 3.5d);
                DetailsGrid.Visibility = System.Windows.Visibility.Visible;
                ToggleLabel.Text = Localizer.upb("+vMJUPzleH6HlTST8d1b3Q==");
            }

            detailsVisible = !detailsVisible;
            this.UpdateLayout();
        }    
        private void ApplyLocalization() {
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(Localizer.aaxs());
            this.CloseButton.Content = Localizer.upb("UNVAESOopZBJam3Zrzh/EQ==");
            this.CloseButton.ToolTip = Localizer.upb("ZkO+ZHZ/vTdVr6SPA1RiWw==");
            this.ToggleLabel.Text = Localizer.upb("HSxEy0lgXLym8ni3vo38hQ==");
            this.ToggleLabel.ToolTip = Localizer.upb("JUQCRwoTf3A206MFgbgSGg==");
            this.CopyButton.Content = Localizer.upb("CPoyTd9j8lZNiCSJ1ugnig==");
            this.Title = Localizer.upb("WJU6WJAM6wjxfFZOlZaLzA==");
        }
        
        public string GetHeadingText() {
            return headingText;
        }

        public void SetHeadingText(string value) {
            headingText = value;
        }

        public string GetDetailText() {
            return detailText;
        }

        public void SetDetailText(string value) {
            detailText = value;
        }

        public string GetBodyText() {
            return bodyText;
        }

        public void SetBodyText(string value) {
            bodyText = value;
        }        
        private void OnCopyClicked(object sender, System.Windows.RoutedEventArgs args) {
            try {
                if (copied)
                    return;
                Clipboard.SetText(headingText + Environment.NewLine + bodyText);
                copied = true;
            } catch {
                copied = false;
            }
        }
    }
}

#pragma warning restore 1591
