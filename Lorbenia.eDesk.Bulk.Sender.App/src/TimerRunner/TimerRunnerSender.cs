/*
 * Runs the bulk sender over and over on a thread-pool timer, with the period taken from the loaded
 * configuration. Building an instance loads the configuration, points the log4net log file at the
 * configured logs folder and starts the timer, which first fires after 10 seconds. On each tick,
 * under a static lock, a console sender is built from the configuration, the stored passwords are
 * decrypted, the view model's last-run time is set and the sender is started. The timer and logger
 * are static, so StopTimer and ReStartTimer act on whichever instance assigned them last.
 */
using log4net;
using System;
using System.IO;
using System.Threading;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;

namespace Lorbenia.eDesk.Bulk.Sender.App.TimerRunner
{
    public class TimerRunnerSender
    {
        /// <summary>
        /// Stays null until a constructor sets up logging, which is why the static methods check it
        /// before use.
        /// </summary>
        private static ILog log = null;
        private ConfigurationItemModel configuration;
        private ConfigurationItemViewModel configurationView;
        /// <summary>
        /// Shared by all instances; each constructor that starts a timer overwrites this one
        /// reference.
        /// </summary>
        private static Timer startSending = null;
        /// <summary>
        /// Ticks that overlap wait here instead of running at the same time, so a send that
        /// outlasts the period holds up the next tick's thread.
        /// </summary>
        private static readonly object lockOfThread = new object();

        /// <summary>
        /// If no configuration loads, this does nothing more: there is no logging setup and no
        /// timer.
        /// </summary>
        public TimerRunnerSender()
        {
            configuration = ConfigurationHelper.LoadConfiguration();
            if (configuration != null)
            {
                configurationView = configuration.ToViewModel();

                // merge log4net properties without overwrite by .config file
                log4net.GlobalContext.Properties["LogFullName"] = Path.Combine(configuration == null ? "" : Directory.Exists(configuration.LogsFolder) ? configuration.LogsFolder : "", "eDeskBulkSender.App.log");
                // If the logs folder doesn't exist, combining with the empty string leaves a bare
                // file name, which resolves against the working directory.
                log4net.Config.XmlConfigurator.Configure();

                log = LogManager.GetLogger(typeof(TimerRunnerSender));
                log.Info("Start timer to run app.");

                // Read configuration
                log.Debug("Read configuration.");
               if (configuration != null)
               {
                    TimeSpan period = ConvertConfigToTimerPeriod(configuration);
                    log.DebugFormat("Run sender thread every {0}.", period.ToString());
                    // The configuration is passed as timer state, but the callback reads the field
                    // instead.
                    startSending = new Timer(TimerCallBack, configuration, TimeSpan.FromSeconds(10), period);
               }
               else
               {
                    log.Debug("There is not configuration file.");
               }
            }
        }

        /// <summary>
        /// Takes the view model from the caller. Logging is set up even when no configuration
        /// loads, but the timer starts only if one does.
        /// </summary>
        public TimerRunnerSender(ConfigurationItemViewModel viewItemModel)
        {
            configuration = ConfigurationHelper.LoadConfiguration();
            configurationView = viewItemModel;

            // merge log4net properties without overwrite by .config file
            log4net.GlobalContext.Properties["LogFullName"] = Path.Combine(configuration == null ? "" : Directory.Exists(configuration.LogsFolder) ? configuration.LogsFolder : "", "eDeskBulkSender.App.log");
            log4net.Config.XmlConfigurator.Configure();

            log = LogManager.GetLogger(typeof(TimerRunnerSender));
            log.Info("Start timer to run app.");

            // Read configuration
            log.Debug("Read configuration.");
            if (configuration != null)
            {
                
                TimeSpan period = ConvertConfigToTimerPeriod(configuration);
                log.DebugFormat("Run sender thread every {0}.", period.ToString());
                startSending = new Timer(TimerCallBack, configuration, TimeSpan.FromSeconds(10), period);
            }
            else
            {
                log.Debug("There is not configuration file.");
            }
        }

        public void TimerCallBack(Object stateInfo)
        {
            lock (lockOfThread)
            {
                try
                {
                    // Settings of application
                    log.Debug("Timer runner of sending - start.");
                    Sender.Console.Sender senderConsole = new Sender.Console.Sender(configuration, new string[] { }, true);             
                    configuration  = DecryptPasswords(configuration);
                    // This is set before Start, so it records the attempt even when the send then
                    // throws.
                    configurationView.LastRun = DateTime.Now;
                    senderConsole.Start();
                    log.Debug("Timer runner of sending - finish.");
                }
                catch (Exception exception)
                {
                    // The exception is logged and not rethrown, so the timer keeps firing on later
                    // ticks.
                    log.Error(exception);
                }
            }
        }

        /// <summary>
        /// Changes the given model in place and returns the same reference. A null model comes back
        /// unchanged, and null or empty password fields are left as they are.
        /// </summary>
        public static ConfigurationItemModel DecryptPasswords(ConfigurationItemModel configModel)
        {
            if (configModel != null)
            {
                if (!string.IsNullOrEmpty(configModel.OwnVPNPassword))
                {
                    configModel.OwnVPNPassword = EncryptDecryptString.ToInsecureString(EncryptDecryptString.DecryptString(configModel.OwnVPNPassword));
                }
                if (!string.IsNullOrEmpty(configModel.SMTPPassword))
                {
                    configModel.SMTPPassword = EncryptDecryptString.ToInsecureString(EncryptDecryptString.DecryptString(configModel.SMTPPassword));
                }
            }
            return configModel;
        }

        /// <summary>
        /// Starts at 30 minutes. Frequency types not listed below, and a count of zero, keep that
        /// default.
        /// </summary>
        private TimeSpan ConvertConfigToTimerPeriod(ConfigurationItemModel configuration)
        {
            TimeSpan period = TimeSpan.FromMinutes(30);
            switch ((SendingFrequencyEnum)configuration.SelectedSendingFrequencyTypeId)
            {
                case SendingFrequencyEnum.PerHour:
                    // Runs per hour become a period in minutes, so a count of 4 gives 15 minutes.
                    // A count of zero would give an infinite value, which TimeSpan.FromMinutes
                    // rejects, so it keeps the default.
                    if (configuration.SendingFrequencyCount != 0)
                        period = TimeSpan.FromMinutes(60f / configuration.SendingFrequencyCount);
                    break;
                // Runs per day become a period in hours, so a count of 3 gives 8 hours.
                case SendingFrequencyEnum.PerDay:
                    if (configuration.SendingFrequencyCount != 0)
                        period = TimeSpan.FromHours(24f / configuration.SendingFrequencyCount);
                    break;
            }
            return period;
        }

        public static void StopTimer()
        {
            if (log != null)
            {
                log.Debug("Timer runner of sending - stop.");
            }

            if (startSending != null)
            {
                // Setting both due time and period to -1 stops further callbacks before disposal,
                // though a callback already running still finishes.
                startSending.Change(-1, -1);
                startSending.Dispose();
                // Clearing the reference makes a second StopTimer call do nothing.
                startSending = null;
            }
        }

        /// <summary>
        /// Builds a new instance only for its constructor's side effects: it reloads the
        /// configuration and assigns a new static timer using the given view model.
        /// </summary>
        public static void ReStartTimer(ConfigurationItemViewModel viewModelItem)
        {
            if (log != null)
            {
                log.Debug("Timer runner of sending - restart.");
            }
            new TimerRunnerSender(viewModelItem);
        }
    }
}
