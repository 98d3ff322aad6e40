// Test helper: the smallest plug-in the 038 server can load from DL2_PATH, so a session call can be made.
using System.Collections.Generic;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;

namespace Lorbenia.Beldebex.DBridge2Net.Tests
{
    public class EchoPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin, ISession
    {
        public const string APP_ID = "test.echo";
        public Task<string> GetApplicationId() => Task.FromResult(APP_ID);
        public Task<string> GetApplicationName() => Task.FromResult("echo");
        public Task<string> GetApplicationVersion() => Task.FromResult("1");
        public Task<ISession> CreateSession(IConnection connection) => Task.FromResult<ISession>(new EchoPlugin());
        public Task<object> OnInvocation(string methodName, List<object> args) =>
            Task.Delay(methodName == "slow" ? 3000 : 0).ContinueWith(_ => (object)(methodName + ":" + args[0]));
    }
}
