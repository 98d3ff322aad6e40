using Lorbenia.Communication.DNMcNet.Utils;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Lorbenia.Communication.DNMcNet
{
    /// <summary>
    /// Wrapper to enable communication through COM Automation.
    /// Uses buffers to wrap and make non-blocking communication 
    /// between COM and DNMcNet (in C#) to avoid deadlocks.
    /// </summary>
    [Guid("7B8CEAED-6C4B-4301-BDEF-EBBC51B002A9"),
    ClassInterface(ClassInterfaceType.AutoDual),
    ProgId("DORRIVIO.DNMcNetCom")]
    public class DNMcNetCom : IDNMcNetCom, IObjectSafety
    {
        /// <summary>
        /// Incoming messages queue.
        /// </summary>
        private Queue<string> incomingMessages;
        /// <summary>
        /// Logs queue.
        /// </summary>
        private string logs;
        /// <summary>
        /// Flag to warn if connected.
        /// </summary>
        private bool isConnected;
        private ErrorLog err = null;
        private DNMcNet dnmc;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DNMcNetCom()
        {
            try
            {
                // setup ErroLog 
                bool enabledLogging; string loggingPath;
                ConfigReader.GetLoggingConfiguration(out enabledLogging, out loggingPath);

                err = new ErrorLog();

                err.Initialize(loggingPath, enabledLogging);

                incomingMessages = new Queue<string>();
                logs = String.Empty;

                dnmc = new DNMcNet();
                dnmc.OnConnect += onConnect;
                dnmc.OnMessage += onMessage;
                dnmc.OnDisconnect += onDisconnect;
                dnmc.OnLog += onLog;

                err.Log("DNMcNetCom", "DNMcNetCom wrapper initialized.");
            }
            catch(Exception e)
            {
                if (err != null)
                    err.Log("DNMcNetCom", "DNMcNetCom initialization exception=" + e.ToString());
            }
        }

        /// <summary>
        /// Connects to DNMcIE, which launches the native application.
        /// </summary>
        /// <param name="application">Application identification String.</param>
        public void ConnectNative(string application)
        {
            try
            {
                dnmc.ConnectNative(application);
            }
            catch(Exception e)
            {
                err.Log("DNMcNetCom", "DNMcNetCom.ConnectNative exception=" + e.ToString());
            }
        }

        /// <summary>
        /// Posts a message containing the string to the DNMcIE.
        /// </summary>
        /// <param name="message">Message text.</param>
        public void PostMessage(string message)
        {
            try
            {
                dnmc.PostMessage(message);
            }
            catch (Exception e)
            {
                err.Log("DNMcNetCom", "DNMcNetCom.PostMessage exception=" + e.ToString());
            }
        }

        /// <summary>
        /// Disconnects from DNMcIE.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                dnmc.Disconnect();
            }
            catch (Exception e)
            {
                err.Log("DNMcNetCom", "DNMcNetCom.Disconnect exception=" + e.ToString());
            }
        }

        public string GetMessage()
        {
            try
            {
                return incomingMessages.Dequeue();
            }
            catch (System.InvalidOperationException)
            {
                return ""; // empty list
            }
            catch (Exception e)
            {
                err.Log("DNMcNetCom", "DNMcNetCom.GetMessage exception=" + e.ToString());
                return null;
            }
        }

        public int GetErrorCode()
        {
            if (dnmc == null)
                return -2;

            return dnmc.ErrorCode;
        }

        public string GetErrorMessage()
        {
            if (dnmc == null)
                return "DNMcNetCom.GetErrorMessage: Instance of DNMcNet is null.";

            return dnmc.ErrorMessage;
        }

        public string GetLog()
        {
            try
            {
                lock (logs)
                {
                    string result = logs;
                    logs = String.Empty;
                    return result;
                }
            }
            catch (Exception e)
            {
                err.Log("DNMcNetCom", "DNMcNetCom.GetLog exception=" + e.ToString());
                return "";
            }
        }

        /// <summary>
        /// Use only for Browser App connectivity debug
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            return isConnected;
        }

        private void onConnect()
        {
            isConnected = true;
        }

        private void onDisconnect()
        {
            isConnected = false;
        }

        private void onMessage(string message)
        {
            try
            {
                incomingMessages.Enqueue(message);
            }
            catch (Exception e)
            {
                err.Log("DNMcNetCom", "DNMcNetCom.onMessage exception=" + e.ToString());
            }
        }

        private void onLog(string message)
        {
            try
            {
                lock (logs)
                {
                    logs += message + Environment.NewLine;
                }
            }
            catch (Exception e)
            {
                err.Log("DNMcNetCom", "DNMcNetCom.onLog exception=" + e.ToString());
            }
        }

        #region COM Registration
        // Register & Unregister CLR assembly to COM
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.CreateSubKey("Control").Close();

            // path to your dll
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            k.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.DeleteSubKey("Control", false);
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            k.DeleteSubKey("CodeBase", false);
            k.Close();
        }

        #endregion

        #region IObjectSafety method implementation

        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_CALLER | NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_DATA;
            pdwEnabledOptions = NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_CALLER | NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_DATA;

            return NativeMethods.S_OK;
        }

        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            // we don't actually do anything in here, but simply return success
            return NativeMethods.S_OK;
        }

        #endregion
    }

    // COM Iterface to exposure interoperation
    [Guid("71FEEBE7-0B12-48FE-A863-F0B1FF61E277"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDNMcNetCom
    {
        /// <summary>
        /// Connect to native application, referential in registry.
        /// </summary>
        /// <param name="application">Application identification.</param>
        [DispId(1)]
        void ConnectNative(string application);

        /// <summary>
        /// Post message to application.
        /// </summary>
        /// <param name="message">Message content.</param>
        [DispId(2)]
        void PostMessage(string message);

        /// <summary>
        /// Disconnect from the application.
        /// </summary>
        [DispId(3)]
        void Disconnect();

        /// <summary>
        /// Get received message.
        /// </summary>
        /// <returns>Json message data.</returns>
        [DispId(4)]
        string GetMessage();

        /// <summary>
        /// Use only for Browser App connectivity debug
        /// </summary>
        /// <returns></returns>
        [DispId(5)]
        bool IsConnected();
    }

    #region IObjectSafety implementation

    /// <summary> 
    /// This interface is used to do the safty-for-script call, implement the Interface into the custom object, 
    /// it might be decline if no IObjectSafety interface detect, whatever the DNetManagedClass implement the 
    /// IObjectSafety or not. 
    /// </summary> 
    [ComImport,
    Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(
              ref Guid riid,
              out int pdwSupportedOptions,
              out int pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(
              ref Guid riid,
              int dwOptionSetMask,
              int dwEnabledOptions);
    }

    #endregion
}
