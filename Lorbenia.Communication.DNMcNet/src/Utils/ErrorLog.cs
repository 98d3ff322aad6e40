/*
 * Writes log entries to a dated text file in a configured folder and falls back to the Windows
 * Application event log. Initialize must be called before Log to set the folder and the enable
 * flag. Until Initialize finishes, each message also goes to the event log. When the dated file
 * cannot be written because of an IO error, Log tries ten numbered alternate names before falling
 * back to the event log.
 */
using Lorbenia.Communication.DNMcNet;
using System;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;

namespace Lorbenia.Communication.DNMcNet.Utils
{
    /// <summary>
    /// ErrorLog module class
    /// </summary>
    class ErrorLog
    {
        public ErrorLog()
        {
        }

        /// <summary>
        /// Configure the logging data path and flags.
        /// </summary>
        public void Initialize(string loggingPath, bool enableLogging)
        {
            // The flag stays false during setup, so a failure reported from the catch below also
            // reaches the event log.
            isInitialized = false;

            this.loggingPath = loggingPath;
            this.enableLogging = enableLogging;

            if (this.enableLogging)
            {
                try
                {
                    // Test path existence and possibility to create if not.
                    // And do more tests on logging capability.
                    if (!Directory.Exists(this.loggingPath))
                        Directory.CreateDirectory(this.loggingPath);

                    // Demand throws if the process lacks read, write or append access to the
                    // folder; the catch below reports that.
                    FileIOPermission permission = new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write | FileIOPermissionAccess.Append, this.loggingPath);
                    permission.Demand();
                }
                catch(System.Exception e)
                {
                    // The error is logged but setup still completes, so later calls keep trying to
                    // write to this folder.
                    Log("", "ErrorLog.Initialize 1: " + e.ToString());
                }
            }

            // Configuration successful
            isInitialized = true;
        }

        /// <summary>
        /// Write log on the logging base class.
        /// </summary>
        /// <param name="message">Message text.</param>
        public void Log(string appIdentification, string message, OnLogEventHandler onLogErrorEvent = null)
        {
            // save passed consumer's handler
            if (onLogErrorEvent != null)
                this.onLogErrorEvent = onLogErrorEvent;

            // Messages logged before Initialize completes go to the event log and then continue to
            // the file step below.
            if (!this.isInitialized)
            {
                eventLog(appIdentification, message);
            }

            if (!this.enableLogging)
                return;

            DateTime dt = DateTime.Now;
            string fileName = "";

            try
            {
                // The format yyMMdd gives six digits, so each day gets its own file named dnmcie,
                // then the date, then .log.
                fileName = "dnmcie" + dt.ToString("yyMMdd") + ".log";
                log(appIdentification, message, fileName, dt);
            }
            catch (IOException)
            {
                // Only an IOException, such as a file held open by another writer, starts the
                // retries over names ending .lo0 through .lo9; break stops at the first name that
                // works.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        fileName = "dnmcie" + dt.ToString("yyMMdd") + ".lo" + i.ToString();
                        log(appIdentification, message, fileName, dt);
                        break;
                    }
                    catch
                    {
                        // Once the tenth alternate name fails, the message goes to the event log
                        // instead.
                        if (i == 9)
                            eventLog(appIdentification, message);
                    }
                }
            }
            catch (Exception e)
            {
                // Any other exception skips the retries and sends the message, with the exception
                // text added, to the event log.
                eventLog(appIdentification, message + ", err=" + e.ToString());
            }
        }

        /// <summary>
        /// Writes a log message in a file.
        /// </summary>
        /// <param name="message">Message text.</param>
        /// <param name="fileName">File name.</param>
        /// <param name="dt">Date of event.</param>
        private void log(string appIdentification, string message, string fileName, DateTime dt)
        {
            TextWriter tw;
            // The first write of the day creates the file, and later writes append to it.
            if (!File.Exists(loggingPath + @"\" + fileName))
            {
                tw = File.CreateText(loggingPath + @"\" + fileName);
            }
            else
            {
                tw = File.AppendText(loggingPath + @"\" + fileName);
            }

            // Each entry is framed by BEGIN and END lines carrying the timestamp and
            // identification, then a blank line.
            tw.WriteLine("--- BEGIN ----- " + dt.ToString() + " ---");
            tw.WriteLine("  Identification: " + appIdentification);
            tw.WriteLine("  Message: " + message);
            tw.WriteLine("--- END -----");
            tw.WriteLine();

            tw.Close();
        }

        /// <summary>
        /// Any failure here is swallowed, so the event log fallback never throws back into Log.
        /// </summary>
        private void eventLog(string appIdentification, string message)
        {
            try
            {
                EventLogEntryType elet = EventLogEntryType.Error;
                EventLog eventLog = new EventLog();
                eventLog.Source = "Application";
                eventLog.WriteEntry(Environment.NewLine + "DNMcIE ErrorLog: " + appIdentification + Environment.NewLine + message, elet);
            }
            catch
            {
                // Do nothing to avoid exception
            }
        }

        private bool enableLogging;
        private string loggingPath = "";
        private bool isInitialized;
        private OnLogEventHandler onLogErrorEvent;
    }
}
