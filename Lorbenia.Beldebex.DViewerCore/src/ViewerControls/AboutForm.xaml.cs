/*
 * A WPF window that hosts the main viewer control and records whether that control held unsaved
 * changes when closing began. The full constructor first routes the static network credential
 * callback to a requestor bound to this window. It then builds the hosted control from the
 * authorization info, parameters and handle and places it in the content grid. When FormClosing
 * runs and the control reports modifications, the window keeps a flag and the control's document
 * data, which the two getters expose afterwards.
 */
using System;
using System.ComponentModel;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Commons.Configuration;
namespace ViewerControls
{
    internal sealed partial class MainWindow : System.Windows.Window
    {
        private Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo authInfo;
        private Lorbenia.Beldebex.DViewerCore.WPF.ucMain userControl;
        private bool exitConfirmed;
        private string exitReason;
        private CredentialsRequestor credentialsRequestor;
        /// <summary>
        /// Builds only the XAML content: no hosted control, credentials requestor or authorization
        /// info is created here.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            SourceInitialized+=SetupWindow;
        }
        public MainWindow(Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo authInfo, Parameters parameters, string Handle)
        {
            InitializeComponent();
            SourceInitialized+=SetupWindowProperties;
            credentialsRequestor=new CredentialsRequestor(this);
            // The delegate is static, so the window constructed most recently answers credential
            // requests for all network settings.
            NetworkSettings.RequestCredentials=new NetworkSettings.RequestCredentialsDelegate(credentialsRequestor.RequestCredentials);
            this.authInfo=authInfo;
            userControl=new Lorbenia.Beldebex.DViewerCore.WPF.ucMain(authInfo, parameters, Handle);
            contentGrid.Children.Add(userControl);
        }
        public bool IsExitConfirmed()
        {
            return exitConfirmed;
        }
        public string GetExitReason()
        {
            return exitReason;
        }
        private void FormClosing(object sender, CancelEventArgs e)
        {
            // Neither field is reset elsewhere, so with no modifications exitConfirmed stays false
            // and exitReason stays null.
            if (userControl.GetIsModified())
            {
                exitConfirmed=true;
                exitReason=userControl.GetDocumentData();
            }
        }
        private void SetupWindow(object sender, EventArgs e)
        {
            WindowExtensions.HideMinimizeBox(this);
        }
        private void SetupWindowProperties(object sender, EventArgs e)
        {
            WindowExtensions.HideMinimizeBox(this);
        }
    }
}
