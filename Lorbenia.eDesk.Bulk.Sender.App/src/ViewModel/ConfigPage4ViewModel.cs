/*
 * Fourth wizard step, for an optional own VPN connection. It has no commands and only declares
 * which VPN settings of the shared configuration item are validated.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System.Collections.Generic;
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigPage4ViewModel : BaseConfigPageViewModel
    {
        /// <summary>
        /// Four values, in the same order as the four names set in the constructor: the use flag,
        /// then connection name, user name and password.
        /// </summary>
        public override List<object> ValidateMemberValues
        {
            get
            {
                ConfigurationItemViewModel item = ((MainWindowViewModel)window.DataContext).ConfigurationItem;
                return new List<object>
                {
                    item.UseOwnVpn,
                    item.OwnVpnName,
                    item.OwnVpnUserName,
                    item.OwnVpnPassword
                };
            }
        }

        public ConfigPage4ViewModel(Window window) : base(window)
        {
            NextPage = typeof(ConfigPage5ViewModel);
            PreviousPage = typeof(ConfigPage3ViewModel);
            StepNumber = 4;
            StepDescription = "Nastavte vlastné\nVPN pripojenie";
            Title = "VPN pripojenie";
            Subtitle = "Nastavenie";
            Icon = @"/Images/lock.png";
            // The discarded cast makes construction fail unless DataContext is a
            // MainWindowViewModel or null.
            _ = (MainWindowViewModel)window.DataContext;
            ValidateMemberNames = new List<string>() { "UseOwnVpn", "OwnVpnName", "OwnVpnUserName", "OwnVpnPassword" };
        }
    }
}
