/*
 * Writes diagnostic messages to one text file per day in a configured folder, and falls back to
 * numbered spare files and then to the Windows Application event log. Initialize must run first.
 * It stores the folder and the on/off switch, creates the folder, demands file permissions and
 * only then sets isInitialized. Each Log call builds a file name from the current date, and the
 * private log helper opens the file, appends one framed record and closes it again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Trieda pre logovanie udalosti.
    /// </summary>
    class ErrorLog
    {
        private string loggingPath = "";
        private bool enableLogging = false;
        private bool isInitialized = false;


        public ErrorLog()
        { }

        public void Initialize(string loggingPath, bool enableLogging)
        {
            // Cleared first so that a Log call made from the catch below still sees the object as
            // uninitialized.
            isInitialized = false;

            this.loggingPath = loggingPath;
            this.enableLogging = enableLogging;

            if (this.enableLogging)
            {
                try
                {
                    if (!Directory.Exists(this.loggingPath))
                    {
                        Directory.CreateDirectory(this.loggingPath);
                    }

                    // vytvorenie oprávnení...
                    FileIOPermission perm = new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write | FileIOPermissionAccess.Append, this.loggingPath);

                    // ak sa zlyhá práca so súborom - zistí sa tu...
                    perm.Demand();
                }
                catch (Exception e2)
                {
                    // Since isInitialized is still false and enableLogging is true here, this
                    // message goes to the event log and then also through the file steps in Log.
                    Log("", "ErrorLog.Initialize 1: " + e2.ToString());
                }
            }

            // Set even when the folder or permission step failed, so later calls skip the first
            // event-log write and rely on the file path.
            isInitialized = true;
        }


        public void Log(string appIdentification, string message)
        {
            // nenainicializovane
            if (!this.isInitialized)
            {
                // There is no return after this, so an uninitialized call with logging enabled
                // also goes on to the file steps.
                eventLog(appIdentification, message);
            }

            // With logging switched off, only the uninitialized branch above can record anything.
            if (!this.enableLogging)
            {
                return;
            }

            DateTime dt = DateTime.Now;
            String fileName = "";
            try
            {
                // The date format yields six digits, so each day gets its own "lo" + digits +
                // ".log" file, and the same file is reused for the rest of that day.
                fileName = "lo" + dt.ToString("yyMMdd") + ".log";
                log(appIdentification, message, fileName, dt);
            }
            catch (IOException)
            {
                // pokus zapisat do 10 nahradnych suborov
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        // On an IOException the spare files ".lo0" to ".lo9" of the same day are
                        // tried in order. The first success stops the loop, and only after the
                        // tenth failure does the message go to the event log, without the error
                        // text.
                        fileName = "lo" + dt.ToString("yyMMdd") + ".lo" + i.ToString();
                        log(appIdentification, message, fileName, dt);
                        break;
                    }
                    catch
                    {
                        if (i == 9) // nepodarilo sa ani do zaznamu do daneho suboru
                        {
                            eventLog(appIdentification, message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors other than IOException skip the spare files and go straight to the event
                // log together with the exception text.
                eventLog(appIdentification, message + ", err=" + e.ToString());
            }
        }

        /// <summary>
        /// The path is joined with a backslash. A missing file is created and an existing one is
        /// appended to, so records from one day accumulate in one file.
        /// </summary>
        private void log(string appIdentification, string message, string fileName, DateTime dt)
        {
            TextWriter tw;
            // v pripade chyby pri zapise do suboru sa pokusi zapisat do inych suborov lo??????.lo?, kde ? su cisla 0 - 9
            if (!File.Exists(loggingPath + @"\" + fileName))
            {
                tw = File.CreateText(loggingPath + @"\" + fileName);
            }
            else
            {
                tw = File.AppendText(loggingPath + @"\" + fileName);
            }

            // Each record is a BEGIN line with the local timestamp, the identification, the
            // message, an END line and a blank separator line.
            tw.WriteLine("--- BEGIN ----- " + dt.ToString() + " ---");
            tw.WriteLine("  Identification: " + appIdentification);
            tw.WriteLine("  Message: " + message);
            tw.WriteLine("--- END -----");
            tw.WriteLine("");
            tw.Close();
        }

        /// <summary>
        /// Writes an Error-level entry under the "Application" source. Any failure here is
        /// swallowed, so this last fallback never throws back into Log.
        /// </summary>
        private void eventLog(string appIdentification, string message)
        {
            try
            {
                EventLogEntryType lvl = EventLogEntryType.Error;
                EventLog eventLog = new EventLog();
                eventLog.Source = "Application";
                eventLog.WriteEntry(System.Environment.NewLine + "D.Bulk Signer/Xades ErrorLog: " + appIdentification + System.Environment.NewLine + message, lvl);
            }
            catch
            {
                return;
            }
        }
    }
}
