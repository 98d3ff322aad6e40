using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorbenia.eDeskReader.Shared.Dol.Settings;

namespace Lorbenia.eDesk.Tools.Controls
{
    /// <summary>
    /// Profily spúšťania schránky: v cbJobConfig sa vyberá úloha (sťahovanie správ, prevzatie
    /// doručeniek) a dni pod ním ukazujú a upravujú jej profil.
    /// </summary>
    public class JobConfigurationControl : UserControl
    {
        public ComboBox cbJobConfig;
        private readonly DayConfigurationControl[] _days = new DayConfigurationControl[7];
        private List<DayConfiguration>[] _jobConfigurations = new List<DayConfiguration>[2];
        private static readonly string[] DayNames = { "Pondelok", "Utorok", "Streda", "Štvrtok", "Piatok", "Sobota", "Nedeľa" };

        public JobConfigurationControl()
        {
            SuspendLayout();
            for (int i = _days.Length - 1; i >= 0; i--)
            {
                _days[i] = new DayConfigurationControl { Dock = DockStyle.Top, DayText = DayNames[i], Name = "dayConfigurationControl" + (i + 1) };
                Controls.Add(_days[i]);
            }
            cbJobConfig = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Name = "cbJobConfig" };
            cbJobConfig.Items.AddRange(new object[] { "Sťahovanie správ", "Prevzatie doručeniek" });
            cbJobConfig.SelectedIndexChanged += cbJobConfigurations_SelectedIndexChanged;
            Controls.Add(cbJobConfig);
            Name = "JobConfigurationControl";
            ResumeLayout(false);
        }

        /// <summary>
        /// Nastaví profily oboch úloh (zoznamy dní od pondelka) a ukáže profil sťahovania správ.
        /// </summary>
        public void SetJobConfigurations(List<DayConfiguration> downloadMessagesConfiguration, List<DayConfiguration> authorizeDeliveryNotificationConfiguration)
        {
            _jobConfigurations = new[] { downloadMessagesConfiguration, authorizeDeliveryNotificationConfiguration };
            cbJobConfig.SelectedIndex = 0;
            cbJobConfigurations_SelectedIndexChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Zapíše rozpísané zmeny dní do profilu a naviaže dni na profil vybranej úlohy.
        /// </summary>
        public void cbJobConfigurations_SelectedIndexChanged(object sender, EventArgs e)
        {
            var days = cbJobConfig.SelectedIndex >= 0 ? _jobConfigurations[cbJobConfig.SelectedIndex] : null;
            for (int i = 0; i < _days.Length; i++)
            {
                _days[i].bsDayConfiguration.EndEdit();
                if (days != null)
                {
                    _days[i].bsDayConfiguration.DataSource = days[i];
                }
                _days[i].EnableOrDisableTimePickers();
            }
        }
    }
}
