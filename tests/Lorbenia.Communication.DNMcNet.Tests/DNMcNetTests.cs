using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Lorbenia.Communication.DNMcNet.Tests
{
    public class DNMcNetTests
    {
        /// <summary>
        /// The trailing backslash lets Key + app form the subkey path.
        /// </summary>
        const string Key = @"Software\Lorbenia\DLauncher2\DNMcIE\";

        /// <summary>
        /// The helper path goes in the key's default (unnamed) value.
        /// </summary>
        static string Register(string app, string path)
        {
            using (var k = Registry.CurrentUser.CreateSubKey(Key + app))
                k.SetValue("", path);
            return app;
        }

        [Fact]
        public void ConnectNative_PostMessage_GetMessage_EchoesThroughHelper()
        {
            string app = Register("dnmc.test.echo", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DNMcNativeHelper.exe"));
            var com = new DNMcNetCom();
            try
            {
                com.ConnectNative(app);
                Assert.Equal(0, com.GetErrorCode());
                Assert.True(com.IsConnected());

                com.PostMessage("{\"msg\":\"Dobrý deň\"}");
                string reply = "";
                // Replies arrive asynchronously and GetMessage returns "" until one is there, so
                // poll for up to 15 s.
                for (var sw = Stopwatch.StartNew(); reply == "" && sw.ElapsedMilliseconds < 15000; Thread.Sleep(50))
                    reply = com.GetMessage();
                Assert.Equal("{\"msg\":\"Dobrý deň\"}", reply);
            }
            finally
            {
                com.Disconnect();
                // false: no exception if the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(Key + app, false);
            }
            // Checked after the finally block, so it is Disconnect that clears the connected
            // state.
            Assert.False(com.IsConnected());
        }

        [Fact]
        public void ErrorLogIsReadByGetLogNotByGetMessage()
        {
            var com = new DNMcNetCom();
            // The error goes to the log, while the message queue stays empty.
            com.PostMessage("x"); // before ConnectNative
            Assert.Equal("", com.GetMessage());
            Assert.Contains("ConnectNative must be called first", com.GetLog());
        }

        [Theory]
        [InlineData(null, null, 0, -1)]                                  // PostMessage before ConnectNative
        [InlineData(" ", null, -1, -2)]                                   // no application name
        [InlineData("dnmc.test.unregistered", null, -2, -2)]              // not in the registry
        [InlineData("dnmc.test.missing", "/nonexistent/helper.exe", -1, -2)] // registered file is gone
        public void FailedConnect_LeavesItDisconnected(string app, string path, int connectCode, int postCode)
        {
            var dnmc = new DNMcNet();
            try
            {
                // Only cases with a path write a key. The finally block removes it on the same
                // condition.
                if (path != null)
                    Register(app, path);
                if (app != null)
                {
                    dnmc.ConnectNative(app);
                    Assert.Equal(connectCode, dnmc.ErrorCode);
                    Assert.StartsWith("DNMcNet.ConnectNative: ", dnmc.ErrorMessage);
                }
                // -1 when ConnectNative was never called, -2 after a failed ConnectNative.
                dnmc.PostMessage("x");
                Assert.Equal(postCode, dnmc.ErrorCode);
            }
            finally
            {
                if (path != null)
                    Registry.CurrentUser.DeleteSubKeyTree(Key + app, false);
            }
        }
    }
}
