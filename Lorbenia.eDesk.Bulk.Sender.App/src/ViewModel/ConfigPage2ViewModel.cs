/*
 * Second wizard step, for the sending schedule. It only sets its place between steps one and three
 * and its header texts, with no commands or validated members.
 */
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigPage2ViewModel : BaseConfigPageViewModel
    {
        public ConfigPage2ViewModel(Window window) : base(window)
        {
            NextPage = typeof(ConfigPage3ViewModel);
            PreviousPage = typeof(ConfigPage1ViewModel);
            StepNumber = 2;
            StepDescription = "Nastavenie frekvencie\nodosielania správ";
            Title = "Profil spúšťania";
            Subtitle = "Nastavenie frekvencie odosielania správ";
            Icon = @"/Images/clock.png";
        }
    }
}
