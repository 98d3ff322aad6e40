#pragma warning disable 1591

namespace Lorbenia.Beldebex.DViewerCore.WPF {
    
    
    /// <summary>
    /// HomePage
    /// </summary>
    public partial class HomePage : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        
        #line 38 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Grid RootGrid;
        
        #line default
        #line hidden
        
        
        #line 50 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Grid ContentGrid;
        
        #line default
        #line hidden
        
        
        #line 58 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Label FileListLabel;
        
        #line default
        #line hidden
        
        
        #line 71 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.ListBox FileList;
        
        #line default
        #line hidden
        
        
        #line 84 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Button AddFilesButton;
        
        #line default
        #line hidden
        
        
        #line 96 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Label SignaturesLabel;
        
        #line default
        #line hidden
        
        
        #line 109 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.ListBox SignaturesList;
        
        #line default
        #line hidden
        
        
        #line 122 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Grid SignaturesGrid;
        
        #line default
        #line hidden
        
        
        #line 152 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.TabControl SignaturesTabs;
        
        #line default
        #line hidden
        
        
        #line 820 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Border SignatureDetailsBorder;
        
        #line default
        #line hidden
        
        
        #line 824 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.Grid DetailsGrid;
        
        #line default
        #line hidden
        
        
        #line 882 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.WrapPanel HeaderPanel;
        
        #line default
        #line hidden
        
        
        #line 885 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.TextBlock HeaderTitleText;
        
        #line default
        #line hidden
        
        
        #line 886 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.TextBlock HeaderSubtitleText;
        
        #line default
        #line hidden
        
        
        #line 887 "..\..\..\..\WPF\HomePage.xaml"
        internal System.Windows.Controls.TextBlock HeaderInfoText;
        
        #line default
        #line hidden
        
        
        #line 897 "..\..\..\..\WPF\HomePage.xaml"
        internal ViewerControls.SplitMenuButton signatureDetails;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Lorbenia.Beldebex.DViewerCore;component/wpf/homepage.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\WPF\HomePage.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateHandlerDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 23 "..\..\..\..\WPF\HomePage.xaml"
            ((Lorbenia.Beldebex.DViewerCore.WPF.HomePage)(target)).Drop += new System.Windows.DragEventHandler(this.HomePage_Drop);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 177 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.ContextMenu)(target)).Closed += new System.Windows.RoutedEventHandler(this.ToggleContextMenu_Closed);
            
            #line default
            #line hidden
            return;
            case 4:
            
            #line 182 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.SaveSignedObjectButton_Click);
            
            #line default
            #line hidden
            return;
            case 5:
            
            #line 189 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.ShowExternalViewerButton_Click);
            
            #line default
            #line hidden
            return;
            case 6:
            
            #line 196 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.PrintButton_Click);
            
            #line default
            #line hidden
            return;
            case 7:
            
            #line 204 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.mnuVerifySignature_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            this.RootGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 9:
            this.ContentGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.FileListLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 11:
            this.FileList = ((System.Windows.Controls.ListBox)(target));
            
            #line 74 "..\..\..\..\WPF\HomePage.xaml"
            this.FileList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ListBoxFiles_SelectionChanged);
            
            #line default
            #line hidden
            
            #line 75 "..\..\..\..\WPF\HomePage.xaml"
            this.FileList.Loaded += new System.Windows.RoutedEventHandler(this.ListBoxFiles_Loaded);
            
            #line default
            #line hidden
            return;
            case 12:
            this.AddFilesButton = ((System.Windows.Controls.Button)(target));
            
            #line 84 "..\..\..\..\WPF\HomePage.xaml"
            this.AddFilesButton.Click += new System.Windows.RoutedEventHandler(this.BtnOpenFile_Click);
            
            #line default
            #line hidden
            return;
            case 13:
            this.SignaturesLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 14:
            this.SignaturesList = ((System.Windows.Controls.ListBox)(target));
            return;
            case 15:
            this.SignaturesGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 16:
            this.SignaturesTabs = ((System.Windows.Controls.TabControl)(target));
            
            #line 152 "..\..\..\..\WPF\HomePage.xaml"
            this.SignaturesTabs.SourceUpdated += new System.EventHandler<System.Windows.Data.DataTransferEventArgs>(this.TabControlDetails_SourceUpdated);
            
            #line default
            #line hidden
            
            #line 156 "..\..\..\..\WPF\HomePage.xaml"
            this.SignaturesTabs.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.TabControlDetails_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 20:
            this.SignatureDetailsBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 21:
            this.DetailsGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 22:
            this.HeaderPanel = ((System.Windows.Controls.WrapPanel)(target));
            
            #line 883 "..\..\..\..\WPF\HomePage.xaml"
            this.HeaderPanel.SizeChanged += new System.Windows.SizeChangedEventHandler(this.SignerInfoPanel_PreviewSizeChanged);
            
            #line default
            #line hidden
            return;
            case 23:
            this.HeaderTitleText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 24:
            this.HeaderSubtitleText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 25:
            this.HeaderInfoText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 26:
            this.signatureDetails = ((ViewerControls.SplitMenuButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 3:
            System.Windows.EventSetter eventSetter = new System.Windows.EventSetter();
            eventSetter.Event = System.Windows.Controls.MenuItem.ClickEvent;
            eventSetter.Handler = new System.Windows.RoutedEventHandler(this.TabMenuItem_Click);
            ((System.Windows.Style)(target)).Setters.Add(eventSetter);
            break;
            case 17:
            
            #line 966 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.ScrollViewer)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.TabControlHeaderAreaScrollViewer_PreviewMouseWheel);
            
            #line default
            #line hidden
            break;
            case 18:
            
            #line 969 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.Primitives.TabPanel)(target)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TabPanel_PreviewKeyDown);
            
            #line default
            #line hidden
            break;
            case 19:
            
            #line 904 "..\..\..\..\WPF\HomePage.xaml"
            ((System.Windows.Controls.Primitives.ToggleButton)(target)).Checked += new System.Windows.RoutedEventHandler(this.TabControlDetails_Checked);
            
            #line default
            #line hidden
            break;
            }
        }
    }
}

#pragma warning restore 1591
