/*
 * A user control that lists authorization entries and activations as rows stacked in ObjectsPanel.
 * Each constructor appends sections in a fixed order, and the panel keeps that order on screen.
 * Every section begins with a header label in a font resource, followed by one horizontal row per
 * item: a 24 by 24 image and a size 14 label. The two constructors differ in the first section: a
 * list of authorized objects, an optional single PDF entry, or nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Lorbenia.Beldebex.AuthorizationInfo;
namespace ViewerControls
{
    internal sealed partial class AuthorizationSummaryView : UserControl, ICaptioned
    {
        private string HandleX=string.Empty;
        /// <summary>
        /// Resulting order: authorized-objects header and rows, separator, then activations header
        /// and rows.
        /// </summary>
        internal AuthorizationSummaryView(List<AuthorizedObject> authorizedObjects, List<TimedName> activations, string Handle)
        {
            InitializeComponent();
            HandleX=Handle;
            addAuthorizedObjects(authorizedObjects);
            addSeparator();
            addActivations(activations);
        }
        /// <summary>
        /// When PDFOnly is false the panel holds only the activations section, with no separator
        /// above it.
        /// </summary>
        internal AuthorizationSummaryView(List<TimedName> activations, bool PDFOnly, string Handle)
        {
            InitializeComponent();
            HandleX=Handle;
            if(PDFOnly)
            {
                addAuthorizedPDF();
                addSeparator();
            }
            addActivations(activations);
        }
        public string GetViewKey()
        {
            return HandleX;
        }
        private void addAuthorizedObjects(List<AuthorizedObject> authorizedObjects)
        {
            Label newLabel=new Label();
            newLabel.Margin=new Thickness(10, 3, 10, 3);
            newLabel.FontFamily=(System.Windows.Media.FontFamily)this.FindResource(StringTable.frz(1964083088));
            newLabel.Content=Localizer.upb(StringTable.frz(1964083132));
            ObjectsPanel.Children.Add(newLabel);
            // A null or empty list still leaves the header label in place, with no rows under it.
            if(authorizedObjects!=null)
            {
                for(int i=0;i<authorizedObjects.Count;i++)
                {
                    var image=new System.Windows.Controls.Image();
                    // This image key is shared with addAuthorizedPDF, so both sections show the
                    // same icon; activations use a different key.
                    image.Source=new System.Windows.Media.Imaging.BitmapImage(new System.Uri(StringTable.frz(1964095610)));
                    image.Height=24;
                    image.Width=24;
                    image.SnapsToDevicePixels=true;
                    newLabel=new Label();
                    newLabel.FontFamily=(System.Windows.Media.FontFamily)this.FindResource(StringTable.frz(1964095706));
                    newLabel.FontSize=14;
                    newLabel.Margin=new Thickness(8, 0, 0, 0);
                    // The row text comes from each object's GetDescription.
                    newLabel.Content=authorizedObjects[i].GetDescription();
                    var stackPanel=new System.Windows.Controls.StackPanel();
                    stackPanel.Orientation=System.Windows.Controls.Orientation.Horizontal;
                    stackPanel.Margin=new Thickness(20, 3, 10, 3);
                    stackPanel.Children.Add(image);
                    stackPanel.Children.Add(newLabel);
                    ObjectsPanel.Children.Add(stackPanel);
                }
            }
        }
        /// <summary>
        /// Builds the same row layout as addAuthorizedObjects, but under its own header and with
        /// one fixed localized text in place of a description.
        /// </summary>
        private void addAuthorizedPDF()
        {
            Label newLabel=new Label();
            newLabel.Margin=new Thickness(10, 3, 10, 3);
            newLabel.FontFamily=(System.Windows.Media.FontFamily)this.FindResource(StringTable.frz(1964083088));
            newLabel.Content=Localizer.upb(StringTable.frz(1964095719));
            ObjectsPanel.Children.Add(newLabel);
            var image=new System.Windows.Controls.Image();
            image.Source=new System.Windows.Media.Imaging.BitmapImage(new System.Uri(StringTable.frz(1964095610)));
            image.Height=24;
            image.Width=24;
            image.SnapsToDevicePixels=true;
            newLabel=new Label();
            newLabel.FontFamily=(System.Windows.Media.FontFamily)this.FindResource(StringTable.frz(1964095706));
            newLabel.FontSize=14;
            newLabel.Margin=new Thickness(8, 0, 0, 0);
            newLabel.Content=Localizer.upb(StringTable.frz(1964095663));
            var stackPanel=new System.Windows.Controls.StackPanel();
            stackPanel.Orientation=System.Windows.Controls.Orientation.Horizontal;
            stackPanel.Margin=new Thickness(20, 3, 10, 3);
            stackPanel.Children.Add(image);
            stackPanel.Children.Add(newLabel);
            ObjectsPanel.Children.Add(stackPanel);
        }
        /// <summary>
        /// Only the top border is one unit thick, so the separator draws as a single line with 8
        /// units of margin on every side.
        /// </summary>
        private void addSeparator()
        {
            Separator separator=new System.Windows.Controls.Separator();
            separator.Margin=new Thickness(8);
            separator.BorderThickness=new Thickness(0, 1, 0, 0);
            separator.BorderBrush=(System.Windows.Media.Brush)this.FindResource(StringTable.frz(1964095829));
            ObjectsPanel.Children.Add(separator);
        }
        /// <summary>
        /// Unlike addAuthorizedObjects, this has no null check, so activations must not be null; an
        /// empty list yields just the header.
        /// </summary>
        private void addActivations(List<TimedName> activations)
        {
            Label newLabel=new Label();
            newLabel.Margin=new Thickness(10, 3, 10, 3);
            newLabel.FontFamily=(System.Windows.Media.FontFamily)this.FindResource(StringTable.frz(1964083088));
            newLabel.Content=Localizer.upb(StringTable.frz(1964095860));
            ObjectsPanel.Children.Add(newLabel);
            foreach(TimedName activation in activations)
            {
                var image=new System.Windows.Controls.Image();
                image.Source=new System.Windows.Media.Imaging.BitmapImage(new System.Uri(StringTable.frz(1964095805)));
                image.Height=24;
                image.Width=24;
                image.SnapsToDevicePixels=true;
                newLabel=new Label();
                newLabel.FontFamily=(System.Windows.Media.FontFamily)this.FindResource(StringTable.frz(1964095706));
                newLabel.FontSize=14;
                newLabel.Margin=new Thickness(8, 0, 0, 0);
                // Row text joins fss, a separator string from the table, and fst converted to
                // local time and formatted like the other dates.
                newLabel.Content=activation.fss+StringTable.frz(1964095903)+activation.fst.ToLocalTime().ToString(StringTable.frz(1964082619));
                var stackPanel=new System.Windows.Controls.StackPanel();
                stackPanel.Orientation=System.Windows.Controls.Orientation.Horizontal;
                stackPanel.Margin=new Thickness(20, 3, 10, 3);
                stackPanel.Children.Add(image);
                stackPanel.Children.Add(newLabel);
                ObjectsPanel.Children.Add(stackPanel);
            }
        }
    }
}
