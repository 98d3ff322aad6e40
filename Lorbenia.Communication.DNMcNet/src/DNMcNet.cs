using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Lorbenia.Communication.DNMcNet.Core;
using Lorbenia.Communication.DNMcNet.Utils;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Lorbenia.Communication.DNMcNet
{
    public interface IDNMcNet
    {
        /// <summary>
        /// Connect to native application, referential in registry.
        /// </summary>
        /// <param name="application">Application identification.</param>
        void ConnectNative(string application);

        /// <summary>
        /// Post message to application.
        /// </summary>
        /// <param name="message">Message content.</param>
        void PostMessage(string message);

        /// <summary>
        /// Disconnect from application.
        /// </summary>
        void Disconnect();

        event OnConnectEventHandler OnConnect;
        event StdInOutReadWriter.OnMessageReceivedEventHandler OnMessage;
        event OnDisconnectEventHandler OnDisconnect;

        /// <summary>
        /// Event handler to log error messages recoverable from method GetLog() or from OnLog event handler.
        /// It does not log in configured file (if configured and enabled)
        /// </summary>
        event OnLogEventHandler OnLog;
    }

    public delegate void OnConnectEventHandler();

    public delegate void OnDisconnectEventHandler();

    public delegate void OnLogEventHandler(string log);

    /// <summary>
    /// DNMcNet app connection wrapper.
    /// </summary>
    public class DNMcNet : IDNMcNet
    {
        private ErrorLog err = null;
        private int errorCode = 0;
        private string errorMessage = "";

        /// <summary>
        /// Event handler to notify receive messsages.
        /// Retrievable through GetMessage method in synchronous mode.
        /// </summary>
        public event StdInOutReadWriter.OnMessageReceivedEventHandler OnMessage;
        /// <summary>
        /// Event handler to notify connect event.
        /// </summary>
        public event OnConnectEventHandler OnConnect;
        /// <summary>
        /// Event handler to notify disconnect event.
        /// </summary>
        public event OnDisconnectEventHandler OnDisconnect;
        /// <summary>
        /// Event handler to log error messages recoverable from method GetLog() or from OnLog event handler.
        /// It does not log in configured file (if configured and enabled)
        /// </summary>
        public event OnLogEventHandler OnLog;

        private string errorDetail = String.Empty;
        private string instanceId = Guid.NewGuid().ToString();

        /// <summary>
        /// DNMcIE app connection wrapper constructor.
        /// </summary>
        public DNMcNet()
        {
            // initializations to ErrorLog
            try
            {
                errorCode = 0;
                errorMessage = String.Empty;

                // try to retrieve logging configuration
                bool enabledLogging; string loggingPath;
                ConfigReader.GetLoggingConfiguration(out enabledLogging, out loggingPath);

                errorDetail += String.Format("DNMcNet.DNMcNet: Logging configuration: enabledLogging='{0}' loggingPath='{1}'", enabledLogging.ToString(), loggingPath) + Environment.NewLine;

                err = new ErrorLog();

                // initialize logging component with parameters from config
                err.Initialize(loggingPath, enabledLogging);

                err.Log(instanceId, String.Format("DNMcNet.DNMcNet: ErrorLog initialized. LoggingPath='{0}'", loggingPath), null);
            }
            catch (Exception e)
            {
                errorCode = -1;
                errorMessage = "DNMcNet.DNMcNet: ErrorLog initialization failed.";
                err?.Log(instanceId, errorMessage + " Exception=" + e.ToString(), null);
                errorDetail += ("DNMcNet.DNMcNet exception: " + e.ToString() + Environment.NewLine);
            }
        }

        /// <summary>
        /// DNMcIE app connection wrapper destructor.
        /// </summary>
        ~DNMcNet()
        {
            Disconnect();
        }

        /// <summary>
        /// Gets error code.
        /// </summary>
        public int ErrorCode { get { return this.errorCode; } }

        /// <summary>
        /// Gets error message.
        /// </summary>
        public string ErrorMessage { get { return this.errorMessage; } }
        

        /// <summary>
        /// Connects to DNMcIE, which launches the native application.
        /// </summary>
        /// <param name="application">Application identification String.</param>
        public void ConnectNative(string application)
        {
            string processDetail = String.Empty;
            bool isError = false;

            // CreateProcess
            try
            {
                errorCode = 0;
                this.appId = application + "_" + this.instanceId;

                processDetail += "\tInitialization info: " + errorDetail;

                processDetail += "\tStarting application '" + application + "'." + Environment.NewLine;


                if (String.IsNullOrWhiteSpace(application))
                    throw new Exception("Parameter application is null or empty.");

                // get application file path
                string applicationPath = ConfigReader.GetApplicationPath(application);
                if (applicationPath == null)
                {
                    errorCode = -2;
                    throw new Exception("Unable to retrieve application path.");
                }

                processDetail += "\tProcess starting... Application file path: '" + applicationPath + "'." + Environment.NewLine;

                p = new Process();

                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
                p.StartInfo.FileName = applicationPath;
                p.EnableRaisingEvents = true;
                p.Exited += new EventHandler(P_Exited);
                p.Start();

                processDetail += "\tProcess started successfully. PID=" + p.Id + Environment.NewLine;

                processDetail += "\tStdInOutReadWriter starting..." + Environment.NewLine;
                
                // init stdRW component and start it
                stdRW = new StdInOutReadWriter();
                stdRW.Read = new BinaryReader(p.StandardOutput.BaseStream);
                stdRW.Write = new BinaryWriter(p.StandardInput.BaseStream);

                stdRW.OnMessageReceived += new StdInOutReadWriter.OnMessageReceivedEventHandler(processOnMessage);

                stdRW.Start();

                processDetail += "\tStdInOutReadWriter started succesfully." + Environment.NewLine;

                isConnected = true;

                processDetail += "\tApplication '" + application + "' started successfully." + Environment.NewLine;

                OnConnect?.Invoke();
                processDetail += "\tEvent OnConnect invoked." + Environment.NewLine;

                return;
            }
            catch (Exception e)
            {
                isError = true;

                if (errorCode == 0)
                    errorCode = -1;

                errorMessage = "DNMcNet.ConnectNative: " + e.Message;

                processDetail += "ERROR Exception=" + e.ToString() + Environment.NewLine;

                isConnected = false;

                OnDisconnect?.Invoke();
                processDetail += "\tEvent OnDisconnect invoked." + Environment.NewLine;
            }
            finally
            {
                log("DNMcNet.ConnectNative: " + Environment.NewLine + processDetail, isError);
            }
        }

        /// <summary>
        /// Handle process Exited event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P_Exited(object sender, EventArgs e)
        {
            try
            {
                errorCode = -1;
                errorMessage = "DNMcNet.P_Exited: Host process exited.";

                log("DNMcNet.P_Exited: Host process exited with code: " + p.ExitCode + ". isConnected=" + isConnected.ToString(), true);

                OnDisconnect?.Invoke();
            }
            catch (Exception ex)
            {
                log("DNMcNet.P_Exited: Unexpected exception: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Posts a message containing the string to the DNMcIE.
        /// </summary>
        /// <param name="message">Message text.</param>
        public void PostMessage(string message)
        {
            string processDetail = String.Empty;
            bool isError = false;

            // SendMessage
            try
            {
                errorCode = 0;

                if (appId == null)
                    throw new Exception("Method ConnectNative must be called first.");

                processDetail += "\tPosting message='" + message + "' started. isConnected=" + isConnected.ToString() + Environment.NewLine;

                if (String.IsNullOrEmpty(message))
                    throw new Exception("Parameter message is null or empty.");

                if (isConnected == false)
                {
                    errorCode = -2; // do not connected error
                    throw new Exception("Application is not connected.");
                }

                stdRW.WriteMessage(message);

                processDetail += "\tMessage posted successfully." + Environment.NewLine;

                return; // Success
            }
            catch (Exception e)
            {
                isError = true;

                if (errorCode == 0)
                    errorCode = -1; // unexpected exception

                errorMessage = e.Message;

                processDetail += "ERROR Exception=" + e.ToString() + Environment.NewLine;
            }
            finally
            {
                log("DNMcNet.PostMessage: " + Environment.NewLine + processDetail, isError);
            }
        }

        /// <summary>
        /// Disconnects from DNMcIE.
        /// </summary>
        public void Disconnect()
        {
            string processDetail = String.Empty;
            bool isError = false;

            // Disconnect
            try
            {
                processDetail += "\tDisconnecting started..." + Environment.NewLine;

                if (appId == null)
                    throw new Exception("Method ConnectNative must be called first.");

                if (stdRW != null)
                {
                    stdRW.Stop();

                    processDetail += "\tStdInOutReadWriter stopped." + Environment.NewLine;
                }

                if (p != null && !p.HasExited)
                {
                    // if p is still running it must be killed since it is using the terminal to wait for input
                    p.Kill();

                    processDetail += "\tHost process exited." + Environment.NewLine;
                }

                OnDisconnect?.Invoke();
                processDetail += "\tEvent OnDisconnect invoked." + Environment.NewLine;

                return; // Success
            }
            catch (Exception e)
            {
                isError = true;
                errorCode = -1;
                errorMessage = e.Message;

                processDetail += "ERROR Exception=" + e.ToString();
            }
            finally
            {
                log("DNMcNet.Disconnect: " + Environment.NewLine + processDetail, isError);

                // reset previous state
                this.isConnected = false;
                this.appId = null;
            }
        }


        private Process p;
        private StdInOutReadWriter stdRW;
        private string appId;
        private bool isConnected;

        /// <summary>
        /// Method to process the received message from the component and call the consumer's event handler.
        /// </summary>
        /// <param name="message"></param>
        private void processOnMessage(string message)
        {
            string processDetail = "";
            bool isError = false;

            try
            {
                processDetail += "\tProcessing message='" + message + "' started..." + Environment.NewLine;
                
                if (OnMessage == null)
                    throw new Exception("OnMessage event handler is null. isConnected=" + isConnected.ToString());
                OnMessage(message);

                processDetail += "\tEvent OnMessage invoked." + Environment.NewLine;

                return; // Success
            }
            catch (Exception e)
            {
                isError = true;
                errorCode = -1;
                errorMessage = e.Message;
                processDetail += "ERROR Exception=" + e.ToString();
            }
            finally
            {
                log("DNMcNet.processOnMessage: " + Environment.NewLine + processDetail, isError);
            }
        }

        /// <summary>
        /// Method to log a message in log queue and calls consumer's handler.
        /// Always log to register undetermined behaviors.
        /// </summary>
        /// <param name="message"></param>
        private void log(string message, bool isError=false)
        {
            try
            {
                if (err != null)
                    err.Log(this.appId == null ? this.instanceId : this.appId, message, OnLog);

                // Log only errors
                if(isError)
                {
                    // Serializa os dados para JSON
                    Message m = new Message();
                    m.Operation = "log";
                    m.Msg = message;

                    if (OnLog != null)
                        OnLog(JsonSerialize(m));
                }
            }
            catch(Exception e)
            {
                if (err != null)
                    err.Log(this.appId == null ? this.instanceId : this.appId, "DNMcNet.log: Unexpected exception: " + e.ToString() + " Message: "+ message, OnLog);
            }
        }

        private static string JsonSerialize(Message data)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Message));

            using (MemoryStream ms = new MemoryStream())
            {
                ser.WriteObject(ms, data);

                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        [DataContract]
        private class Message
        {
            [DataMember(Name = "op", Order = 1)]
            public string Operation;

            [DataMember(Name = "msg", Order = 2)]
            public string Msg;
        }
    }
}
