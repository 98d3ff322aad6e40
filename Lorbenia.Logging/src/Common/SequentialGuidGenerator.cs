/*
 * Produces ids from the Windows UuidCreateSequential call in rpcrt4.dll, formatted as 36-character
 * hyphenated GUID strings.
 */
namespace Lorbenia.Logging.Common
{
    using System;
    using System.Runtime.InteropServices;

    public class SequentialGuidGenerator : ISequentialIdGenerator
    {
        private static class NativeMethods
        {
            [DllImport("rpcrt4.dll", SetLastError = true)]
            public static extern int UuidCreateSequential(out Guid guid);
        }

        public string NewId()
        {
            Guid result;
            var status = NativeMethods.UuidCreateSequential(out result);

            // Only status 0 counts as success; any other status returned by the native call makes
            // NewId throw.
            if (status == 0)
            {
                return result.ToString("D");
            }

            throw new Exception("Unable to generate sequential id. Call to NativeMethods.UuidCreateSequential failed.");
        }
    }
}
