/*
 * Builds 128-bit ids from four parts: the UTC day count since ReferenceDate, the ticks since
 * midnight, a per-tick counter, and a hash of the machine name and process id. The two 64-bit
 * halves are then encoded with CrockfordBase32Encoding and joined by a hyphen, the days-and-node
 * half first. The tick and counter state is static, so all instances in a process share it, and it
 * is updated under SyncRoot so concurrent callers are serialized.
 */
namespace Lorbenia.Logging.Common
{
    using System;
    using System.Diagnostics;
    using System.Threading;

    public class SimpleSequentialIdGenerator : ISequentialIdGenerator
    {
        private static readonly DateTime ReferenceDate = new DateTime(2014, 1, 1);
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Computed once per process, so every id from this process carries the same node bytes.
        /// </summary>
        private static readonly ulong Node = CalculateNode();
        private static long _lastTicks = DateTime.UtcNow.Ticks;

        private static int _lastCounter;

        public string NewId()
        {
            long counter = 0;
            int days;
            long ticks;

            // thread critical
            {
                lock (SyncRoot)
                {
                    var now = DateTime.UtcNow;

                    days = (now - ReferenceDate).Days;
                    ticks = now.Ticks - now.Date.Ticks;

                    // A tick not later than the last one seen bumps the counter; a later tick
                    // resets the counter to 0.
                    if (ticks <= Interlocked.Read(ref _lastTicks))
                    {
                        Interlocked.Increment(ref _lastCounter);
                    }
                    else
                    {
                        Interlocked.Exchange(ref _lastCounter, 0);
                    }

                    Interlocked.Exchange(ref _lastTicks, ticks);
                    Interlocked.Exchange(ref counter, _lastCounter);
                }
            }
            var buffer = new byte[16];

            var ticksBytes = BitConverter.GetBytes(ticks);
            var daysBytes = BitConverter.GetBytes(days);
            var counterBytes = BitConverter.GetBytes(counter);
            var nodeBytes = BitConverter.GetBytes(Node);

            ulong left, right;

            if (BitConverter.IsLittleEndian)
            {
                // Little-endian layout: bytes 0-2 hold the counter, 3-7 the ticks, 8-9 the days
                // and 10-15 the node, so only the low bytes of each value survive. A day has
                // 864,000,000,000 ticks, which fits in 5 bytes (below 2^40). The 3 counter bytes
                // wrap after 16,777,216 values, and 2 day bytes hold up to 65,535 days.
                Array.Copy(counterBytes, 0, buffer, 0, 3);
                Array.Copy(ticksBytes, 0, buffer, 3, 5);
                Array.Copy(daysBytes, 0, buffer, 8, 2);
                Array.Copy(nodeBytes, 0, buffer, 10, 6);
                left = BitConverter.ToUInt64(buffer, 0);
                right = BitConverter.ToUInt64(buffer, 8);
            }
            else
            {
                Array.Copy(nodeBytes, 0, buffer, 0, 6);
                Array.Copy(daysBytes, 0, buffer, 6, 2);
                Array.Copy(ticksBytes, 0, buffer, 8, 5);
                Array.Copy(counterBytes, 0, buffer, 13, 3);
                right = BitConverter.ToUInt64(buffer, 0);
                left = BitConverter.ToUInt64(buffer, 8);
            }

            return CrockfordBase32Encoding.Encode(right, false) + "-" + CrockfordBase32Encoding.Encode(left, false);
        }

        public static ulong CalculateHash(string input)
        {
            // Adds each character code and then multiplies, relying on 64-bit overflow wrapping.
            // An empty string returns the starting value, and a null one throws
            // NullReferenceException.
            var hash = 3074457345618258791uL;

            for (var index = 0; index < input.Length; index++)
            {
                hash += input[index];
                hash *= 3074457345618258799uL;
            }

            return hash;
        }

        private static ulong CalculateNode()
        {
            var processId = Process.GetCurrentProcess().Id;
            var machineRelatedName = Environment.MachineName + "_PID_" + processId;
            return CalculateHash(machineRelatedName);
        }
    }
}
