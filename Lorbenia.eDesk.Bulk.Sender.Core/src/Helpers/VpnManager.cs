using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using log4net;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    /// <summary>
    /// Dials and hangs up the Windows VPN (RAS phone-book entry) the messages go through, with
    /// rasdial.
    /// </summary>
    public sealed class VpnManager {
        private static readonly ILog __logger = LogManager.GetLogger(typeof(VpnManager));

        public static VpnManager Manager { get; } = new VpnManager();

        private string __connectionName;

        private VpnManager() {
        }

        /// <summary>
        /// True while a network interface named like the dialled entry is up.
        /// </summary>
        public bool IsConnected {
            get {
                return __connectionName != null && NetworkInterface.GetAllNetworkInterfaces()
                    .Any(n => n.Name == __connectionName && n.OperationalStatus == OperationalStatus.Up);
            }
        }

        public bool Connect(string connectionName, string userName, string password, bool silent) {
            __connectionName = connectionName;
            return RunRasdial($"\"{connectionName}\" \"{userName}\" \"{password}\"", silent);
        }

        public bool Disconnect(bool silent) {
            return RunRasdial($"\"{__connectionName}\" /DISCONNECT", silent);
        }

        /// <summary>
        /// In silent mode rasdial runs without a window. A failure is logged and gives false.
        /// </summary>
        private static bool RunRasdial(string arguments, bool silent) {
            var startInfo = new ProcessStartInfo("rasdial", arguments);
            if (silent) {
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
            }

            try {
                using (var process = Process.Start(startInfo)) {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception ex) {
                __logger.Error("rasdial failed: " + ex.Message, ex);
                return false;
            }
        }
    }
}
