/*
 * Lets the user choose a proxy mode (none, system, manual server and port, or a PAC URL), fills
 * its controls from a given ProxySettings, validates the input and saves it. A constructor stores
 * the settings, the Loaded handler copies them into the radio buttons and text boxes, and only
 * then sets _checkButtons, so later edits enable the Save button. Key releases and radio changes
 * re-run CheckAll, which shows or hides the error labels. Saving runs CheckAll, builds a new
 * ProxySettings with GetValues, stores and persists it through NetworkSettings, then returns to
 * the home page. The checked radio button, read through GetSelectedProxy, decides the proxy type
 * for visibility, validation and the saved result.
 */
using Lorbenia.Commons.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    using System.Windows;

    using ProxySettings = global::Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings;

    /// <summary>
    /// Interaction logic for frmProxySettings.xaml
    /// </summary>
    internal sealed partial class frmProxySettings : UserControl
    {
        #region Fields

        /// <summary>
        /// Előző oldal
        /// </summary>
        private string _returnPage;
        /// <summary>
        /// Beolvasott proxy beállítások
        /// </summary>
        private Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings _proxy;

        /// <summary>
        /// Gombok aktiválhatóságának vizsgálata
        /// </summary>
        bool _checkButtons;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The FrmProxySettings constructor
        /// </summary>
        /// <param name="returnUri">Visszatérés helye</param>
        public frmProxySettings(string returnUri)
        {
            // InitializeComponent creates the named controls, so it must run before anything that
            // touches them.
            this.InitializeComponent();
            this._returnPage = returnUri;
        }

        /// <summary>
        /// The FrmProxySettings constructor
        /// </summary>
        public frmProxySettings()
        {
            // No proxy is supplied here, so _proxy stays null and InitProxySettings leaves the
            // controls at their markup defaults.
            this.InitializeComponent();

            this.SetLabels();
        }

        /// <summary>
        /// The frmProxySettings constructor
        /// </summary>
        /// <param name="returnUri">Visszatérési hely</param>
        /// <param name="proxy">Proxy beállítások</param>
        internal frmProxySettings(string returnUri, ProxySettings proxy)
        {
            this.InitializeComponent();
            this._returnPage = returnUri;
            // _proxy is read only once, by InitProxySettings when the control loads.
            this._proxy = proxy;
            this.SetLabels();
        }
        #endregion Constructors

        #region Events
        /// <summary>
        /// A user control load eseménykezelője
        /// </summary>
        /// <param name="sender">Küldő objektum</param>
        /// <param name="e">Esemény paraméterek</param>
        void frmProxySettings_Loaded(object sender, RoutedEventArgs e)
        {
            // The stored settings are copied in while _checkButtons is still false, so SetVisible,
            // reached through rb_changeChecked, does not enable Save for values that were only
            // loaded.
            InitProxySettings();
            this._checkButtons = true;
            this.SetLabels();
            // Error labels appear at once for invalid loaded values; the result is not needed
            // here.
            this.CheckAll();
        }
        /// <summary>
        /// A rádio gombok lenyomásakor lezajló események
        /// </summary>
        /// <param name="sender">Küldő objektum</param>
        /// <param name="e">Esemény paraméterek</param>
        private void rb_changeChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Panel changes are skipped until the control has loaded; InitProxySettings makes its
            // own call afterwards.
            if (this.IsLoaded)
                this.SetVisible();
        }
        /// <summary>
        /// Mentés gomb kezelése
        /// </summary>
        /// <param name="sender">Küldő objektum</param>
        /// <param name="e">Esemény paraméterek</param>
        void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If any field is invalid, its error label is already visible and nothing is
                // saved.
                if (!CheckAll())
                    return;

                // GetValues throws for a missing or malformed server or PAC address, so the
                // assignment and SaveProxy happen only for values that passed its checks.
                Lorbenia.Commons.Configuration.NetworkSettings.Proxy = GetValues();
                Lorbenia.Commons.Configuration.NetworkSettings.SaveProxy();

                // The user returns home only after saving succeeded.
                MainWindowSwitcher.Home(false);
            }
            catch (Exception ex)
            {
                // Any exception from building, saving or navigating is shown as its full text in
                // an error dialog owned by the containing window.
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("Error"), ex.ToString(), Tools.MessageType.Error);
            }
        }
        /// <summary>
        /// Adat módosítás ellenőrzés
        /// </summary>
        /// <param name="sender">Küldő objektum</param>
        /// <param name="e">Esemény paraméterek</param>
        private void value_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Once loading has finished, any key release enables Save; CheckAll then refreshes the
            // error labels but never disables the button.
            if (this._checkButtons)
                saveButton.IsEnabled = true;
            this.CheckAll();
        }
        /// <summary>
        /// Proxy típus módosításkor lezajló események
        /// </summary>
        /// <param name="sender">Küldő objektum</param>
        /// <param name="e">Esemény paraméterek</param>
        private void rb_change_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The list order sets the arrow-key focus order, top to bottom.
            List<System.Windows.Controls.RadioButton> rbs = new List<System.Windows.Controls.RadioButton> {noProxyRadio, systemProxyRadio, manualProxyRadio, pacProxyRadio};
            if (e.Key == System.Windows.Input.Key.Down)
            {
                for (int i = 0; i < rbs.Count; i++)
                {
                    // Down moves focus from the focused button to the next; for example, from
                    // systemProxyRadio (index 1) to manualProxyRadio. On the last button nothing
                    // moves, but the key is still marked handled.
                    if (!rbs[i].IsFocused || i + 1 >= rbs.Count)
                        continue;
                    rbs[i + 1].Focus();
                    break;
                }
                e.Handled = true;
                return;
            }

            // Up mirrors Down: focus moves to the previous button and stays put on the first.
            if (e.Key == System.Windows.Input.Key.Up)
            {
                for (int i = 0; i < rbs.Count; i++)
                {
                    if (!rbs[i].IsFocused || i <= 0)
                        continue;
                    rbs[i - 1].Focus();
                    break;
                }
                // Other keys are left unhandled and keep their default behaviour.
                e.Handled = true;
            }
        }
        #endregion Events

        #region Methods

        /// <summary>
        /// Az UI elemeinek megadása a kívánt proxy típusnak megfelelően
        /// </summary>
        private void SetVisible()
        {
            // None and IE hide both panels; Manual shows only the server panel and URL only the
            // PAC panel.
            switch (GetSelectedProxy())
            {
                case Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings.ProxyTypes.None:
                    manualPanel.Visibility = System.Windows.Visibility.Collapsed;
                    pacPanel.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings.ProxyTypes.IE:
                    manualPanel.Visibility = System.Windows.Visibility.Collapsed;
                    pacPanel.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings.ProxyTypes.Manual:
                    manualPanel.Visibility = System.Windows.Visibility.Visible;
                    pacPanel.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings.ProxyTypes.URL:
                    manualPanel.Visibility = System.Windows.Visibility.Collapsed;
                    pacPanel.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
            // ha beolvasás lefutott és módosítjuk a proxy típusát, akk visszaállítjuk a mentés gombot
            if (this._checkButtons)
            {
                saveButton.IsEnabled = true;
            }
        }
        /// <summary>
        /// Visszatér a kiválasztott proxy típusával
        /// </summary>
        /// <returns></returns>
        private ProxySettings.ProxyTypes GetSelectedProxy()
        {
            // The checks run in order PAC, system, manual; with no radio checked the result is
            // None.
            if (pacProxyRadio.IsChecked.GetValueOrDefault())
                return ProxySettings.ProxyTypes.URL;
            if (systemProxyRadio.IsChecked.GetValueOrDefault())
                return ProxySettings.ProxyTypes.IE;
            if (manualProxyRadio.IsChecked.GetValueOrDefault())
                return ProxySettings.ProxyTypes.Manual;
            return ProxySettings.ProxyTypes.None;
        }
        /// <summary>
        /// Beállítja az értékeket.
        /// </summary>
        private void InitProxySettings()
        {
            // With no settings given, the controls and panels are left as they are.
            if (this._proxy == null)
                return;

            switch (this._proxy.ProxyType)
            {
                case ProxySettings.ProxyTypes.None:
                    noProxyRadio.IsChecked = true;
                    break;

                case ProxySettings.ProxyTypes.IE:
                    systemProxyRadio.IsChecked = true;
                    break;

                case ProxySettings.ProxyTypes.Manual:
                    manualProxyRadio.IsChecked = true;
                    // The bypass list is joined with ';', which GetValues splits on again, so
                    // ["a","b"] becomes "a;b" and back.
                    if (this._proxy.Bypass != null && this._proxy.Bypass.Count > 0)
                        bypassTextBox.Text = string.Join(";", this._proxy.Bypass);
                    serverTextBox.Text = this._proxy.Server;
                    portTextBox.Text = this._proxy.Port.ToString();
                    break;
                case ProxySettings.ProxyTypes.URL:
                    pacProxyRadio.IsChecked = true;
                    pacUrlTextBox.Text = this._proxy.PacUrl;
                    break;
            }
            // Called directly with null arguments, which it does not use, so the panels match the
            // loaded proxy type.
            rb_changeChecked(null, null);
        }
        /// <summary>
        /// Paraméterben megadott nyelv oldalának címkéit írja be.
        /// </summary>
        private void SetLabels()
        {
            this.titleText.Text = LanguageReader.GetString("Proxy");            
            this.headerLabel.Content = LanguageReader.GetString("Proxy-Chanhge-Type");
            this.pacProxyRadio.Content = LanguageReader.GetString("Proxy-URL");
            // Colons are removed from these label texts before display.
            this.bypassLabel.Content = LanguageReader.GetString("Proxy-Bypass-Servers").Replace(":", string.Empty);
            this.pacLabel.Content = LanguageReader.GetString("Proxy-File-Location").Replace(":", string.Empty);
            this.portLabel.Content = LanguageReader.GetString("Proxy-Use-Proxy-Server").Replace(":", string.Empty);
            this.serverLabel.Content = LanguageReader.GetString("Proxy-Manual-Proxy-Server").Replace(":", string.Empty);

            this.manualProxyRadio.Content = LanguageReader.GetString("Proxy-Manual-Config");
            this.systemProxyRadio.Content = LanguageReader.GetString("Proxy-Auto-Config");
            this.noProxyRadio.Content = LanguageReader.GetString("Proxy-Direct");
            this.saveButton.Content = LanguageReader.GetString("Save");
            this.serverError.Content = LanguageReader.GetString("Settings-No-Proxy-Server");
            this.portError.Content = LanguageReader.GetString("Settings-No-Valid-Port");
            this.pacError.Content = LanguageReader.GetString("Settings-No-File-Location");
        }

        /// <summary>
        /// Page aktuális adatainak összeállítása a visszatérési objektumba
        /// </summary>
        /// <returns>Visszatérési objektum</returns>
        internal ProxySettings GetValues()
        {
            // A new object is built on each call; fields belonging to other proxy types keep their
            // defaults.
            ProxySettings result = new ProxySettings();
            result.ProxyType = this.GetSelectedProxy();
            switch (result.ProxyType)
            {
                case ProxySettings.ProxyTypes.Manual:
                    if (!string.IsNullOrWhiteSpace(bypassTextBox.Text))
                    {
                        result.Bypass = new List<string>();
                        // Splits on ',' and ';', drops empty pieces, then trims each: " a.local ,
                        // b.local;;c" gives ["a.local","b.local","c"]. A piece of only spaces
                        // survives the split and becomes "" after trimming.
                        result.Bypass.AddRange(bypassTextBox.Text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
                        result.Bypass = result.Bypass.ConvertAll(x => x.Trim());
                    }
                    if (string.IsNullOrWhiteSpace(serverTextBox.Text))
                    {
                        // The message is a key-like text that btnSave_Click shows as part of the
                        // exception text.
                        throw new Exception("ProxySettings-NoProxyServer");
                    }
                    // RelativeOrAbsolute accepts well-formed relative strings as well as absolute
                    // URIs, so a bare host name passes.
                    if (!Uri.IsWellFormedUriString(serverTextBox.Text, UriKind.RelativeOrAbsolute))
                    {
                        throw new Exception("ProxySettings-WrongLocation");
                    }
                    result.Server = serverTextBox.Text;
                    // An empty port becomes 0; non-numeric or overflowing text makes
                    // Convert.ToInt32 throw, and the range is not checked here, which is why Save
                    // runs CheckAll first.
                    result.Port = string.IsNullOrWhiteSpace(portTextBox.Text) ? 0 : Convert.ToInt32(portTextBox.Text);

                    break;
                case ProxySettings.ProxyTypes.URL:
                    if (string.IsNullOrWhiteSpace(pacUrlTextBox.Text))
                    {
                        throw new Exception("ProxySettings-NoProxyServer");
                    }
                    if (!Uri.IsWellFormedUriString(pacUrlTextBox.Text, UriKind.RelativeOrAbsolute))
                    {
                        throw new Exception("ProxySettings-WrongLocation");
                    }
                    result.PacUrl = pacUrlTextBox.Text;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Megvizsgálja az összes elemet
        /// </summary>
        /// <returns>Visszatérési objektum</returns>
        private bool CheckAll()
        {
            bool isSuccess = true;
            // Every error label is hidden first, so only the problems found in this pass stay
            // visible.
            this.serverError.Visibility = System.Windows.Visibility.Collapsed;
            this.portError.Visibility = System.Windows.Visibility.Collapsed;
            this.pacError.Visibility = System.Windows.Visibility.Collapsed;

            switch (GetSelectedProxy())
            {
                case ProxySettings.ProxyTypes.Manual:
                    // An empty port is allowed, since GetValues stores it as 0. "70000" fails the
                    // range check and "abc" throws in Convert.ToInt32; both show portError.
                    if (!string.IsNullOrWhiteSpace(portTextBox.Text))
                    {
                        try
                        {
                            int port = Convert.ToInt32(portTextBox.Text);
                            if (port < 0 || port > 65535)
                            {
                                this.portError.Visibility = System.Windows.Visibility.Visible;
                                isSuccess = false;
                            }
                        }
                        catch
                        {
                            this.portError.Visibility = System.Windows.Visibility.Visible;
                            isSuccess = false;
                        }
                    }
                    // The server is required and must pass the same well-formed check that
                    // GetValues applies.
                    if (string.IsNullOrWhiteSpace(serverTextBox.Text) || !Uri.IsWellFormedUriString(serverTextBox.Text, UriKind.RelativeOrAbsolute))
                    {
                        this.serverError.Visibility = System.Windows.Visibility.Visible;
                        isSuccess = false;
                    }
                    break;
                case ProxySettings.ProxyTypes.URL:
                    // The PAC address is held to the same rules as the manual server.
                    if (string.IsNullOrWhiteSpace(pacUrlTextBox.Text) || !Uri.IsWellFormedUriString(pacUrlTextBox.Text, UriKind.RelativeOrAbsolute))
                    {
                        this.pacError.Visibility = System.Windows.Visibility.Visible;
                        isSuccess = false;
                    }
                    break;
            }
            // None and IE have nothing to validate, so they always return true.
            return isSuccess;
        }
        #endregion Methods
    }
}
