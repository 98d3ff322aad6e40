// The 040 plug-in inside the real DBridge2 server (038, DL2_PATH at 040's output folder), called through DBridgeClient;
// its calls reach DViewerAX (042).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DBridge2Net.DViewer.Tests
{
    public sealed class ServerFixture : BridgeServerFixture
    {
        public ServerFixture() : base("Lorbenia.Beldebex.DBridge2Net.DViewer.Tests", "Lorbenia.Beldebex.DBridge2Net.DViewer") { }
    }

    public class DViewerTests : IClassFixture<ServerFixture>
    {
        const string App = "sk.lorbenia.ep.products.dviewer";
        readonly DBridgeClient client;

        public DViewerTests(ServerFixture fixture) => client = fixture.Client;

        object Call(string method, params object[] args) => client.Invoke<object>(App, method, new List<object>(args)).Result;

        [Fact]
        public void GetVersion_NamesTheComponentAndItsVersion()
        {
            // Assembly-qualified form: type, four-part version, then assembly name.
            Assert.Matches(@"^DViewer\.DViewerAX,Version=\d+\.\d+\.\d+\.\d+,DViewer$", (string)Call("getversion"));
        }

        [Theory]
        [InlineData("en", "EN")]
        [InlineData("De", "DE")]
        [InlineData("xx", "SK")]    // unknown: the default language
        public void SetLanguage_AnswersTheLanguageSet(string code, string expected)
        {
            Assert.Equal(expected, Call("setlanguage", code));
        }

        // Both overloads are found; under Mono the viewer window (WPF) can't load, which the invoker reports
        [Theory]
        [InlineData(new object[] { new object[] { "<a/>" } })]
        [InlineData(new object[] { new object[] { "<a/>", true, false } })]
        public void Show_ReachesTheViewerWindow(object[] args)
        {
            // Both overloads fail the same way, which shows each was found and invoked.
            Assert.StartsWith(": Could not load file or assembly 'PresentationFramework", Failure("show", args));
        }

        [Theory]
        [InlineData("nosuchmethod", new object[] { 1, null }, "DB210: Unknown method " + App + ": nosuchmethod(System.Int32,null)")]
        [InlineData("setlanguage", new object[0], ": Method 'Lorbenia.Beldebex.DViewer.DViewerAX.SetLanguage' not found.")]
        [InlineData("SHOW", new object[] { 1 }, ": Method 'Lorbenia.Beldebex.DViewer.DViewerAX.Show' not found.")]
        public void Failures_ReachTheClientWithTheirCode(string method, object[] args, string expected)
        {
            Assert.Equal(expected, Failure(method, args));
        }

        /// <summary>
        /// Same "code: message" form as in the other plug-in tests. An empty code yields a leading
        /// ": ".
        /// </summary>
        string Failure(string method, params object[] args)
        {
            var ex = Assert.IsAssignableFrom<GenericException>(Assert.Throws<AggregateException>(() => Call(method, args)).InnerException);
            object code = ex is AppException app ? app.GetCode() : ((DBridgeException)ex).GetCode();
            return code + ": " + ex.Message;
        }
    }
}
