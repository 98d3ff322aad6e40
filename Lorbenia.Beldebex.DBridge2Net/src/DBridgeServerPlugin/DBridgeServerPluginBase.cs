using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin
{
    /// <summary>
    /// Contract a hosted application implements; the host calls OnCreate first and OnDestroy last.
    /// </summary>
    public interface IDBridgeServerPlugin{

    Task<String> GetApplicationId();

    Task<String> GetApplicationName();

    Task<string> GetApplicationVersion();

    /// <summary>
    /// Called once per client connection; the session receives that client's method calls.
    /// </summary>
    Task<ISession> CreateSession(IConnection connection);

    Task OnCreate(IServer server);

    Task OnDestroy();

}

    public interface IConnection
    {
        /// <summary>
        /// Invokes remote method
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        Task<T> ClientInvoke<T>(string methodName, List<Object> args);
    }

    public interface ISession
    {
        /**
        <summary>
        Custom method implementation in the application itself. Returned values should be of serializable types.
        </summary>
        @param method name of the method
        @param args an array of method arguments including of ones of missing method
        @return result of executed method, eventually null, which could be later sent to the client.
        **/

        Task<Object> OnInvocation(string methodName, List<Object> args);
        /// <summary>
        /// Called when the session ends, to release per-client state.
        /// </summary>
        Task OnDestroy();
    }

    public interface IServer
    {
        /// <summary>
        /// Gets the launch arguments that were passed to the D.Bridge plugin.
        /// </summary>
        /// <returns></returns>
        Task<List<string>> GetCommandLineArguments();
        /// <summary>
        /// Lets a plugin adapt to the protocol spoken by the host.
        /// </summary>
        int GetProtocolVersion();
    }

    /// <summary>
    /// Default no-op lifecycle methods for plugins to override as needed.
    /// </summary>
    public class DBridgeServerPluginBase
    {
        public virtual Task OnCreate(IServer server)
        {
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Called before killing plugin objects - last opportunity to save data.
        /// </summary>
        /// <returns></returns>
        public virtual Task OnDestroy()
        {
            return Task.FromResult<object>(null);
        }
    }

    /// <summary>
    /// Default no-op session teardown for sessions to override.
    /// </summary>
    public class SessionBase
    {
        public virtual Task OnDestroy()
        {
            return Task.FromResult<object>(null);
        }
    }
}
