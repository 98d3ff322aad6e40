using System.Configuration;
using System.IO;
using Lorbenia.eDesk.Bulk.Sender.App.TimerRunner;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Xunit;

namespace Lorbenia.eDesk.Bulk.Sender.App.Tests
{
    /// <summary>The window program starts its sending timer from the saved configuration.</summary>
    public sealed class TimerRunnerTests
    {
        [Theory]
        [InlineData(SendingFrequencyEnum.PerHour)]
        [InlineData(SendingFrequencyEnum.PerDay)]
        public void TimerStartsWithASendingCountOfZero(SendingFrequencyEnum frequency)
        {
            // The count is zero for both frequencies. Constructing the runner must not throw on
            // that value.
            ConfigurationHelper.SaveConfiguration(new ConfigurationItemModel { SelectedSendingFrequencyTypeId = (int)frequency, SendingFrequencyCount = 0 });
            try
            {
                Assert.Null(Record.Exception(() => new TimerRunnerSender()));
            }
            finally
            {
                // The timer is stopped in finally so it cannot keep running into later tests. The
                // shared configuration file is removed for the same reason.
                TimerRunnerSender.StopTimer();
                File.Delete(Path.Combine(ConfigurationManager.AppSettings["ConfigurationFolder"], ConfigurationManager.AppSettings["ConfigurationFile"]));
            }
        }
    }
}
