/*
 * Shared static helpers for the viewer's WPF user interface and file handling. The ShowMessage and
 * ShowMessageYesNo overloads each funnel into one method that builds a modal window, and the
 * splash pair runs a wait window on its own STA thread, kept in two static fields that ShowSplash
 * sets and CloseSplash clears. The Open methods screen content by its leading bytes and its
 * extension, write it to a temp file, register it with TmpFilesCollector and hand it to the shell,
 * while the Save methods share one pattern of a save dialog followed by WriteTempFile or
 * WriteTempTextFile. The remaining helpers clean file names and paths, normalize URIs and derive
 * names, descriptions and MIME types for data objects.
 */
using Lorbenia.Beldebex.DViewerCore.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ViewerControls;

namespace Lorbenia.Beldebex.DViewerCore
{
  public static partial class Tools
  {
    #region Splash

    /// <summary>
    /// Set by ShowSplash and read by CloseSplash; the window field is assigned on the splash
    /// thread, not on the thread that called ShowSplash.
    /// </summary>
    private static Thread m_SplashThread = null;
    private static WaitWindow m_SplashWindow = null;

      /// <summary>
      /// Zobrazi zpravu
      /// </summary>
      /// <param name="messageDesciption"></param>
      /// <param name="parent">Rodicovske okno</param>
      /// <param name="mt">Typ zpravy</param>
      public static void ShowMessage(Window parent, string messageDesciption, MessageType mt)
      {
          // Shorthand for a message with a heading only.
          ShowMessage(parent, messageDesciption, null, mt);
      }

      /// <summary>
      /// Zobrazi zpravu
      /// </summary>
      /// <param name="messageDescription">Popis zpravy</param>
      /// <param name="messageException">Obsah vyjimky</param>
      /// <param name="parent">Rodicovske okno</param>
      /// <param name="mt">Typ zpravy</param>
      public static void ShowMessage(Window parent, string messageDescription, string messageException, MessageType mt)
      {
          ShowMessage(parent, messageDescription, null, messageException, null, mt);
      }

      /// <summary>
      /// Zobrazi zpravu
      /// </summary>
      /// <param name="messageDescription">Popis zpravy</param>
      /// <param name="message2Description">Popis zpravy</param>
      /// <param name="messageException">Obsah vyjimky</param>
      /// <param name="parent">Rodicovske okno</param>
      /// <param name="mt">Typ zpravy</param>
      public static void ShowMessage(Window parent, string messageDescription, string message2Description, string messageException, MessageType mt)
      {
          ShowMessage(parent, messageDescription, message2Description, messageException, null, mt);
      }

      /// <summary>
      /// Zobrazi zpravu
      /// </summary>
      /// <param name="messageDescription">Popis zpravy</param>
      /// <param name="message2Description">Popis zpravy</param>
      /// <param name="messageException">Obsah vyjimky</param>
      /// <param name="parent">Rodicovske okno</param>
      /// <param name="mt">Typ zpravy</param>
      public static void ShowMessage(Window parent, string messageDescription, string message2Description, string messageException, string messageUrl, MessageType mt)
      {
          // Every overload ends here; a text part is set on the window only when it is non-empty,
          // so null and empty arguments both leave that part unset.
          MessageWindow messageWindow = new MessageWindow(mt);

          if (!string.IsNullOrEmpty(messageDescription))
          {
              messageWindow.SetHeadingText(string.Format("{0}", messageDescription));
          }

          if (!string.IsNullOrEmpty(message2Description))
          {
              messageWindow.SetDetailText(string.Format("{0}", message2Description));
          }

          if (!string.IsNullOrEmpty(messageException))
          {
              messageWindow.SetBodyText(messageException);
          }

          // pokud existuje URL, doplnim ji
          if (!string.IsNullOrEmpty(messageUrl))
          {
              // Pridani informace se liší podle toho zda existuje první, nebo druhe povinne textove pole
              if (!string.IsNullOrEmpty(messageDescription))
              {
                  messageWindow.SetHeadingText(string.Format("{0}", messageDescription, messageUrl));
              }
              else if (!string.IsNullOrEmpty(message2Description))
              {
                  messageWindow.SetDetailText(string.Format("{0}", message2Description, messageUrl));
              }

              messageWindow.SetBodyText(messageException);
          }

          // With a parent, the window is owned by it; in both cases ShowDialog blocks the caller
          // until the window is closed.
          if (parent != null)
          {
              messageWindow.Owner = parent;
          }

          messageWindow.ShowDialog();
      }

      /// <summary>
      /// Zobrazi dotaz
      /// </summary>
      /// <param name="question">Dotaz</param>
      /// <param name="mt">Typ zpravy</param>
      /// <param name="parent">Rodicovske okno</param>
      /// <returns>Vraci true nebo false v zavislosti na stisknuti tlacitka</returns>
      public static bool ShowMessageYesNo(Window parent, string question, MessageType mt)
      {
          // The single text goes in as the question, with text, detail and caption left null.
          return ShowMessageYesNo(parent, null, null, question, null, mt);
      }

      public static bool ShowMessageYesNo(Window parent, string text, string question, string caption, MessageType mt)
      {
          // Same as the full overload with no detail text.
          return ShowMessageYesNo(parent, text, null, question, caption, mt);
      }

      public static bool ShowMessageYesNo(Window parent, string text, string detail, string question, string caption, MessageType mt)
      {
          // The Yes and No button labels come from the localized resources, not from the caller.
          MessageWindow2 moduleWindow = new MessageWindow2(mt, text, question, caption, Localizer.GetResource("YesButton"), Localizer.GetResource("NoButton"), detail);
          if (parent != null)
          {
              moduleWindow.Owner = parent;
          }

          // ShowDialog returns a nullable result; closing the window without a choice gives null,
          // which GetValueOrDefault turns into false, the same as No.
          return moduleWindow.ShowDialog().GetValueOrDefault();
      }

      /// <summary>
      /// Zobrazi Splash
      /// </summary>
      /// <param name="stepInfo">Informace o kroce</param>
      /// <param name="cts">Ukazatel na tasku</param>
      public static void ShowSplash(string stepInfo = null, CancellationTokenSource cts = null)
      {
          // Only one splash at a time: a call while a window is stored returns without doing
          // anything.
          if (m_SplashWindow != null)
          {
              return;
          }

          // The wait window gets its own thread and dispatcher so it keeps drawing while the
          // calling thread is busy; ShowDialog runs that thread's message loop until the window
          // closes, and any exception there ends the thread silently.
          m_SplashThread = new Thread(new ThreadStart(delegate ()
          {
              try
              {
                  m_SplashWindow = new WaitWindow(stepInfo, cts);
                  m_SplashWindow.ShowDialog();
              }
              catch
              {
              }
          }));
          // WPF windows need a single-threaded apartment thread, so this has to be set before
          // Start.
          m_SplashThread.SetApartmentState(ApartmentState.STA);
          m_SplashThread.Start();
          // Gives the new thread a short head start to create the window before the caller goes
          // on.
          Thread.Sleep(150);
      }

      public static void CloseSplash()
      {
          // Does nothing unless ShowSplash has started a thread; every failure in the close path
          // is swallowed.
          if (m_SplashThread != null)
          {
              try
              {
                  // A thread with no stored window yet is aborted and forgotten instead of closed.
                  if (m_SplashWindow == null)
                  {
                      m_SplashThread.Abort();
                      m_SplashThread = null;
                      return;
                  }

                  // Called from another thread, the method queues itself on the splash dispatcher
                  // and returns at once; the actual close then runs on the splash thread, the only
                  // thread allowed to touch the window.
                  if (!m_SplashWindow.Dispatcher.CheckAccess())
                  {
                      m_SplashWindow.Dispatcher.BeginInvoke(new Action(CloseSplash));
                  }
                  else
                  {
                      // The window is hidden before Close, and the pauses let that happen before
                      // the field is cleared; the thread field stays set, and ShowSplash checks
                      // only the window field.
                      m_SplashWindow.Visibility = Visibility.Hidden;
                      Thread.Sleep(50);
                      m_SplashWindow.Close();
                      Thread.Sleep(300);
                      m_SplashWindow = null;
                  }
              }
              catch
              {
              }
          }
      }
      #endregion

      #region TempFiles

      /// <summary>
      /// With no path, a name is built in GetTempPath from a new GUID plus the extension, with a
      /// dot added when it is missing: "pdf" and ".pdf" both give &lt;temp&gt;\&lt;guid&gt;.pdf. A
      /// given path is used as it is, the extension is then ignored, and an existing file there is
      /// overwritten.
      /// </summary>
      internal static string WriteTempFile(string path, byte[] fileData, string extension)
      {
          // musi se vytvorit soubor
          if (path == null || path == string.Empty)
          {
              path = Path.Combine(Tools.GetTempPath(), Guid.NewGuid().ToString());
              if (!string.IsNullOrWhiteSpace(extension))
              {
                  path = path + (extension.StartsWith(".") ? extension : "." + extension);
              }
          }
          File.WriteAllBytes(path, fileData);

          return path;
      }

      internal static string WriteTempTextFile(string path, string fileData, string extension)
      {
        // musi se vytvorit soubor
        if (path == null || path == string.Empty)
        {
          path = Path.Combine(Tools.GetTempPath(), Guid.NewGuid().ToString());
          if (!string.IsNullOrWhiteSpace(extension))
          {
            path = path + (extension.StartsWith(".") ? extension : "." + extension);
          }
        }
        // UTF8Encoding(false) writes the text without a byte order mark.
        File.WriteAllText(path, fileData, new UTF8Encoding(false));

        return path;
      }

      /// <summary>
      /// A missing file is a no-op and a failed delete is ignored, so callers never get an
      /// exception from here.
      /// </summary>
      internal static void DeleteFileIfExists(string path)
      {
          if (File.Exists(path))
          {
              try
              {
                  File.Delete(path);
              }
              catch
              {
              }
          }
      }

      /// <summary>
      /// Metoda otevira soubor ve formatu utf8
      /// </summary>
      /// <param name="parent"></param>
      /// <param name="content"></param>
      /// <param name="extension"></param>
      public static void OpenUtf8File(Window parent, string content, string extension)
      {
          // The checks run in order, and each one shows a warning and returns before anything is
          // written: leading bytes, then FileExtensionChecker, then the shell's dangerous-type
          // test. Any exception, including one from a null content or extension, ends in the error
          // dialog with the exception text.
          try
          {
              // The text is checked as the UTF-8 bytes it will be written as, since those are what
              // the opened file will start with.
              if (IsPotentialRunnableFile(Encoding.UTF8.GetBytes(content)))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
                  return;
              }

              // Leading dots are stripped, so ".txt", "..txt" and "txt" all become ".txt" for the
              // checks and get a single dot again in the temp file name.
              extension = extension.TrimStart('.');
              FileExtensionChecker registryKey = new FileExtensionChecker("." + extension);
              if (!registryKey.IsValidExtension())
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cUnknownExtension"), MessageType.Warning);
                  return;
              }

              // AssocIsDangerous asks the Windows shell whether files with this extension count as
              // dangerous to open.
              if (AssocIsDangerous("." + extension))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
                  return;
              }

              string tempFile = WriteTempTextFile(null, content, extension);
              // The temp file is registered with TmpFilesCollector, and Process.Start then opens
              // it with the application associated with its extension.
              TmpFilesCollector.TrackFile(tempFile);
              Process.Start(tempFile);
          }
          catch (Exception e)
          {
              Tools.ShowMessage(parent, Localizer.GetResource("cOpenFileException"), e.ToString(), MessageType.Error);
          }
      }

      /// <summary>
      /// Metoda otevira binarni soubor
      /// </summary>
      /// <param name="parent"></param>
      /// <param name="fileData"></param>
      /// <param name="extension"></param>
      public static void OpenBinaryFile(Window parent, byte[] fileData, string extension)
      {
          try
          {
              // Same checks in the same order as OpenUtf8File, applied to the raw bytes.
              if (IsPotentialRunnableFile(fileData))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
                  return;
              }

              extension = extension.TrimStart('.');
              FileExtensionChecker registryKey = new FileExtensionChecker("." + extension);
              if (!registryKey.IsValidExtension())
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cUnknownExtension"), MessageType.Warning);
                  return;
              }

              if (AssocIsDangerous("." + extension))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
                  return;
              }

              string tempFile = WriteTempFile(null, fileData, extension);
              TmpFilesCollector.TrackFile(tempFile);
              Process.Start(tempFile);
          }
          catch (Exception e)
          {
              Tools.ShowMessage(parent, Localizer.GetResource("cOpenFileException"), e.ToString(), MessageType.Error);
          }
      }

      /// <summary>
      /// Metoda otevira binarni soubor s neznamym typem dokumentu
      /// </summary>
      /// <param name="parent"></param>
      /// <param name="fileData"></param>
      /// <param name="extension"></param>
      public static void OpenUnknownBinaryFile(Window parent, byte[] fileData, string extension)
      {
          try
          {
              // Unlike OpenBinaryFile, this method has no FileExtensionChecker step, so an
              // extension that step would reject still opens when the byte check and the shell
              // check pass.
              if (IsPotentialRunnableFile(fileData))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
                  return;
              }

              extension = extension.TrimStart('.');
              if (AssocIsDangerous("." + extension))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
                  return;
              }

              string tempFile = WriteTempFile(null, fileData, extension);
              TmpFilesCollector.TrackFile(tempFile);
              Process.Start(tempFile);
          }
          catch (Exception e)
          {
              Tools.ShowMessage(parent, Localizer.GetResource("cOpenFileException"), e.ToString(), MessageType.Error);
          }
      }

      /// <summary>
      /// Imports the shell function directly; Unicode marshalling matches its wide-string
      /// parameter, and the Bool attribute maps its BOOL return to bool.
      /// </summary>
      [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
      [return: MarshalAs(UnmanagedType.Bool)]
      private static extern bool AssocIsDangerous(string pszAssoc);

      public static bool IsPotentialRunnableFile(byte[] fileData)
      {
          // Fewer than two bytes cannot hold even the shortest signature, so null and tiny inputs
          // count as not runnable.
          if (fileData == null || fileData.Length < 2)
          {
              return false;
          }

          byte[][] specialCharsList = new byte[][]{
          new byte[]{0x23, 0x21}, // shell script              // #!
          new byte[]{0x4D, 0x5A}, // 16-bit windows-dos        // MZ
          new byte[]{0x5A, 0x4D}, // 16-bit windows-dos        // ZM
          new byte[]{0x7F, 0x45, 0x4C, 0x46}, // linux-elf                 // \177ELF
          new byte[]{0xFE, 0xED, 0xFA, 0xCE}, // 32-bit code               // 0xfe 0xed 0xfa 0xce
          new byte[]{0xFE, 0xED, 0xFA, 0xCF}, // 64-bit code               // 0xfe 0xed 0xfa 0xcf
          new byte[]{0xCE, 0xFA, 0xED, 0xFE}, // 32-bit code, other endian // 0xce 0xfa 0xed 0xfe
          new byte[]{0xCF, 0xFA, 0xED, 0xFE}, // 64-bit code, other endian // 0xcf 0xfa 0xed 0xfe
          new byte[]{0xCA, 0xFE, 0xBA, 0xBE}, // java bytecode             // 0xca 0xfe 0xba 0xbe
          new byte[]{0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1} // office file format        //0xd0 0xcf 0x11 0xe0 0xa1 0xb1 0x1a 0xe1
        };

          // Each signature is compared with the start of the data only, and the first full match
          // returns true. Example: data 4D 5A 90 00 matches the second entry after two byte
          // comparisons, while three-byte data is compared only with the two-byte entries, because
          // the longer ones fail the length check.
          foreach (byte[] runnableSignature in specialCharsList)
          {
              if (fileData.Length >= runnableSignature.Length)
              {
                  bool matching = true;
                  for (int i = 0; i < runnableSignature.Length; i++)
                  {
                      if (fileData[i] != runnableSignature[i])
                      {
                          matching = false;
                          break;
                      }
                  }

                  if (matching)
                  {
                      return true;
                  }
              }
          }

          return false;
      }

      #endregion

      #region Certificate

      // Zobrazeni informaci o certifikatu
      public static void ShowCertificateDetail(byte[] bCertificate)
      {
          string tempCertFile = WriteTempFile(null, bCertificate, ".cer");
          // rundll32 loads the Windows certificate extension, which shows the certificate dialog
          // for the temp file.
          Process.Start("rundll32.exe", "cryptext.dll CryptExtOpenCER " + tempCertFile);
          // The one-second pause gives the viewer time to open the file before it is deleted; a
          // delete that fails, for example while the file is still open, is ignored and the file
          // stays.
          Thread.Sleep(1000);
          try
          {
              if (File.Exists(tempCertFile))
              {
                  File.Delete(tempCertFile);
              }
          }
          catch
          {
          }
      }

      internal static void OpenCertificateCopy(byte[] bCertificate)
      {
          // Same write, open, wait and delete sequence as ShowCertificateDetail, but the file is
          // opened through the shell association for its extension.
          string tempBeldebexCertFile = WriteTempFile(null, bCertificate, ".zepcert");
          Process.Start(tempBeldebexCertFile);
          Thread.Sleep(1000);
          try
          {
              if (File.Exists(tempBeldebexCertFile))
              {
                  File.Delete(tempBeldebexCertFile);
              }
          }
          catch
          {
          }
      }

      internal static void OpenVerifiedFile(Window parent, byte[] data)
      {
          // The data is written to a temp .crl file first, and the extension check then decides
          // whether it is opened.
          string tempFile = WriteTempFile(null, data, ".crl");
          try
          {
              FileExtensionChecker registryKey = new FileExtensionChecker(".crl");
              if (!registryKey.IsValidExtension())
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cUnknownExtension"), MessageType.Warning);
                  return;
              }

              Process.Start(tempFile);
          }
          catch (Exception e)
          {
              Tools.ShowMessage(parent, Localizer.GetResource("cOpenFileException"), e.ToString(), MessageType.Error);
          }
      }

      /// <summary>
      /// Pattern shared by the save dialogs below: OK writes the data to the chosen path and
      /// returns true, Cancel returns false with messageEx left empty, and an exception returns
      /// false with its full text in messageEx, so callers can tell a cancel from a failure.
      /// OverwritePrompt makes the dialog confirm before an existing file is replaced.
      /// </summary>
      internal static bool SaveBytesWithDialog(byte[] data, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cZIP_SaveDialog";
              sfd.Filter = "Certificate (*.cer)|*.cer|All files (*.*)|*.*";
              sfd.FileName = "Certificate.cer";
              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  // A path is passed, so WriteTempFile writes straight to the chosen file and not
                  // to the temp folder.
                  WriteTempFile(sfd.FileName, data, null);
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

      /// <summary>
      /// Same as SaveBytesWithDialog, with a revocation-list filter and default name.
      /// </summary>
      internal static bool SaveBytesWithPromptDialog(byte[] data, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cZIP_SaveRLDialog";
              sfd.Filter = "Revocation list (*.crl)|*.crl|All files (*.*)|*.*";
              sfd.FileName = "RevocationList.crl";
              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  WriteTempFile(sfd.FileName, data, null);
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

      /// <summary>
      /// Same pattern, with the certificate-copy extension as filter and default name.
      /// </summary>
      internal static bool SaveBytesWithFilterDialog(byte[] data, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cZIP_SaveDialog";
              sfd.Filter = "Certificate (*.zepcert)|*.zepcert|All files (*.*)|*.*";
              sfd.FileName = "Certificate.zepcert";
              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  WriteTempFile(sfd.FileName, data, null);
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

    /// <summary>
    /// Metoda vraci hodnotu substringu z X500 distinguished name.
    /// Napriklad ze subject "CN=Common Name" je vracena hodnota "Common Name".
    /// </summary>
    /// <param name="subject"></param>
    /// <returns></returns>
    public static string GetSubjectCN(string subject)
    {
      // Null gives an empty string; otherwise the first value DistinguishedNameParser returns for
      // the common name is used, and a subject with none gives an empty string.
      if (subject == null)
      {
        return string.Empty;
      }

      DistinguishedNameParser distinguishedNames = new DistinguishedNameParser(subject);
      IList<string> results = distinguishedNames.GetValues(DistinguishedNameParser.CommonName);
      return (results != null && results.Count > 0)
        ? results[0].ToString()
        : string.Empty;
    }
    #endregion

    #region Save file

    /// <summary>
    /// Same dialog pattern for PKCS#7 data.
    /// </summary>
    internal static bool SaveBytesWithNameDialog(byte[] data, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cZIP_SaveDialog";
              sfd.Filter = "PKCS#7 (*.pkcs7)|*.pkcs7|All files (*.*)|*.*";
              sfd.FileName = "File.pkcs7";
              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  // Because a path is passed, WriteTempFile does not apply the ".pkcs7" argument;
                  // the file name comes from the dialog as chosen.
                  WriteTempFile(sfd.FileName, data, ".pkcs7");
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

      internal static bool SaveTextWithDialog(Window parent, string fileData, string filename, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              byte[] data = Encoding.UTF8.GetBytes(fileData);

              // ocheckuju potencialni spusteny soubor
              if (parent != null && IsPotentialRunnableFile(data))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
              }

              data = null;

              // The suggested name is cleaned and then cut to at most 256 characters; a null or
              // blank name becomes "Attachment".
              filename = RemoveInvalidFileNameChars(filename);
              filename = TruncatedAttachFileName(filename, null);

              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cHTML_SaveDialog";
              sfd.Filter = "All files (*.*)|*.*";
              if (!string.IsNullOrWhiteSpace(filename))
              {
                  sfd.FileName = filename;
              }

              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  WriteTempTextFile(sfd.FileName, fileData, null);
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

      /// <summary>
      /// Like SaveTextWithDialog without the runnable warning.
      /// </summary>
      internal static bool SaveTextAsFile(string fileData, string filename, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              filename = RemoveInvalidFileNameChars(filename);
              filename = TruncatedAttachFileName(filename, null);

              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cHTML_SaveDialog";
              sfd.Filter = "All files (*.*)|*.*";
              if (!string.IsNullOrWhiteSpace(filename))
              {
                  sfd.FileName = filename;
              }

              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  WriteTempTextFile(sfd.FileName, fileData, null);
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

      /// <summary>
      /// Binary counterpart of SaveTextWithDialog: it warns about runnable content when a parent is
      /// given, then saves to whatever path the user confirms.
      /// </summary>
      internal static bool SaveBinaryWithDialog(Window parent, byte[] data, string filename, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              // ocheckuju potencialni spusteny soubor
              if (parent != null && IsPotentialRunnableFile(data))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
              }

              filename = RemoveInvalidFileNameChars(filename);
              filename = TruncatedAttachFileName(filename, null);

              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cSave_SaveDialog";
              sfd.Filter = "All files (*.*)|*.*";
              if (!string.IsNullOrWhiteSpace(filename))
              {
                  sfd.FileName = filename;
              }

              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  WriteTempFile(sfd.FileName, data, null);
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

      internal static bool SaveBinaryWithFallback(Window parent, byte[] fileData, string path, string filename, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              // ocheckuju potencialni spusteny soubor
              if (parent != null && IsPotentialRunnableFile(fileData))
              {
                  Tools.ShowMessage(parent, Localizer.GetResource("cFileTypeRunnable"), MessageType.Warning);
              }

              filename = RemoveInvalidFileNameChars(filename);
              filename = TruncatedAttachFileName(filename, null);

              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cSave_SaveDialog";
              sfd.Filter = "All files (*.*)|*.*";
              if (!string.IsNullOrWhiteSpace(filename))
              {
                  sfd.FileName = filename;
              }

              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  // An empty byte array switches to writing the path string as UTF-8 text in place
                  // of the data.
                  if (fileData.Length == 0)
                  {
                      WriteTempTextFile(sfd.FileName, path, null);
                  }
                  else
                  {
                      WriteTempFile(sfd.FileName, fileData, null);
                  }
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

      /// <summary>
      /// Binary save with a cleaned name and no runnable warning.
      /// </summary>
      internal static bool SaveBytesAsFile(byte[] fileData, string filename, out string messageEx)
      {
          messageEx = string.Empty;
          try
          {
              filename = RemoveInvalidFileNameChars(filename);
              filename = TruncatedAttachFileName(filename, null);

              System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
              sfd.CheckPathExists = true;
              sfd.OverwritePrompt = true;
              sfd.Title = "cSave_SaveDialog";
              sfd.Filter = "All files (*.*)|*.*";
              if (!string.IsNullOrWhiteSpace(filename))
              {
                  sfd.FileName = filename;
              }

              if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  WriteTempFile(sfd.FileName, fileData, null);
              }
              else
              {
                  return false;
              }
          }
          catch (Exception e)
          {
              messageEx = e.ToString();
              return false;
          }

          return true;
      }

    /// <summary>
    /// Odstrani neplatne znaky pro nazev souboru
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    private static string RemoveInvalidFileNameChars(string filename)
    {
      if (filename == null)
      {
        return string.Empty;
      }

      // Characters listed by Path.GetInvalidFileNameChars are dropped, so "a/b:c.txt" becomes
      // "abc.txt"; null gives an empty string.
      char[] invalidChars = Path.GetInvalidFileNameChars();
      string result = string.Empty;
      foreach (char c in filename)
      {
        if (Array.IndexOf(invalidChars, c) == -1)
        {
          result += c.ToString();
        }
      }

      return result;
    }

    /// <summary>
    /// Metoda zaciste nazev souboru na 256 znaku
    /// </summary>
    /// <param name="path">Nazev soubory v cele formatim s priponou</param>
    /// <param name="fileExtension">Preferovana pripona s teckou na zacatku</param>
    /// <returns></returns>
    private static string TruncatedAttachFileName(string path, string fileExtension)
    {
      const int MAX_FILE_NAME_LENGTH = 256;

      // Blank names become "Attachment", and names of 256 characters or fewer are returned
      // unchanged.
      if (string.IsNullOrWhiteSpace(path))
      {
        return "Attachment";
      }

      if (path.Length <= MAX_FILE_NAME_LENGTH)
      {
        return path;
      }

      // provedu jeste priponu souboru
      if (!string.IsNullOrEmpty(fileExtension))
      {
        // A preferred extension is lowercased and given a leading dot.
        fileExtension = fileExtension.ToLower();
        if (!fileExtension.StartsWith("."))
        {
          fileExtension = "." + fileExtension;
        }
      }

      // Without a preferred extension, the name's own extension is kept.
      string extensionFromFile = Path.GetExtension(path);
      if (!string.IsNullOrEmpty(extensionFromFile))
      {

        if (string.IsNullOrEmpty(fileExtension))
        {
          fileExtension = extensionFromFile;
          var fooFileName = Path.GetFileNameWithoutExtension(path);
        }
        else
        {
          // pouziju cas na pripony
          if (fileExtension == extensionFromFile)
          {
            var fooFileName = Path.GetFileNameWithoutExtension(path);
          }
        }
      }

      // priponu musim preusporydal do nazvu souboru

      if (string.IsNullOrEmpty(fileExtension))
      {
        // The name is cut so the result has exactly 256 characters with the extension kept at its
        // end. Example: a 300-character name ending in ".pdf" keeps its first 252 characters plus
        // ".pdf"; a name with no extension keeps its first 256 characters.
        path = path.Substring(0, MAX_FILE_NAME_LENGTH);
      }
      else
      {
        path = path.Substring(0, MAX_FILE_NAME_LENGTH - fileExtension.Length) + fileExtension;
      }

      return path;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Odstrani neplatne znaky pro adresar
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string RemoveInvalidPathChars(string path)
    {
      // Drops characters listed by Path.GetInvalidPathChars; if only whitespace is left,
      // "Attachment" is returned. A null path throws.
      char[] invalidChars = Path.GetInvalidPathChars();
      path = new string(path.Where(m => Array.IndexOf(invalidChars, m) == -1).ToArray());

      if (string.IsNullOrWhiteSpace(path))
      {
        path = "Attachment";
      }

      return path;
    }

    public static string NormalizeUri(string uri)
    {
        return NormalizeUri(uri, false);
    }

    public static string NormalizeUri(string uri, bool isPath)
    {
        // Backslashes become slashes first, then any invalid path character throws; unless isPath
        // is set, percent escapes are decoded last, so "a\b%20c" gives "a/b c".
        uri = uri.Replace('\\', '/');

        // kontrola neplatnych znaku
        if (uri.IndexOfAny(Path.GetInvalidPathChars()) != -1)
        {
            throw new Exception("NormalizeUri_Error");
        }

        if (!isPath)
        {
            uri = UriDecode(uri);
        }

        return uri;
    }

    public static string UriEncode(string str)
    {
        // EscapeUriString escapes the string, then each remaining UTF-16 surrogate code unit is
        // written as % and its hex value, for example U+D83D as %D83D.
        return Regex.Replace(Uri.EscapeUriString(str), @"\p{Cs}", m => "%" + Convert.ToUInt16(m.Value[0]).ToString("X", CultureInfo.InvariantCulture));
    }

    public static string UriDecode(string str)
    {
        // Uri.UnescapeDataString decodes every %XX escape, reserved characters included.
        return Uri.UnescapeDataString(str);
    }

    internal static string StripBeforeAngleBracket(string fileData)
    {
        // Text before the first '<' is removed, so "xx<a/>" gives "<a/>"; text that starts with
        // '<' or has none is returned unchanged.
        int index = fileData.IndexOf('<');
        if (index > 0)
        {
            fileData = fileData.Substring(index, fileData.Length - index);
        }

        return fileData;
    }

        #endregion

        /// <summary>
        /// Vrati retezec referujici na systemovou promennou pro docasne soubory
        /// </summary>
        /// <returns>Retezec s promenne pro docasne soubory</returns>
        public static string GetTempPath()
        {
            // Tries TEMP, then TP when TEMP is null or empty, and last the root of the system
            // folder, such as "C:\", when TP is null too.
            string root = Environment.GetEnvironmentVariable("TEMP");
            if (root == null || root == string.Empty)  // Win CE
            {
                root = Environment.GetEnvironmentVariable("TP");
            }

            if (root == null)
            {
                root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
            }

            return root;
        }

        /// <summary>
        /// Metoda vraci systoem platformu
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentPlatform()
        {
            // Uses the pointer size of the running process: 4 bytes gives "x86", 8 gives "x64",
            // any other size an empty string.
            if (IntPtr.Size == 4)
            {
                // 32
                return "x86";
            }
            else if (IntPtr.Size == 8)
            {
                // 64
                return "x64";
            }

            return string.Empty;
        }

    /// <summary>
    /// Vrati cestu k nadradenemu adresari
    /// </summary>
    /// <param name="path">Cesta, ve ktere je hledan adresar vyse</param>
    /// <returns>Adresar vyse</returns>
    internal static string GetParentDirectory(string path)
    {
      // Null or empty gives null. Slashes become backslashes, and trailing ones are trimmed only
      // when the path is longer than three characters, so "C:\a\b\" gives "C:\a" and "C:\" gives
      // "C:"; a path with no separator, or one only at index 0, gives null.
      if (string.IsNullOrEmpty(path))
      {
        return null;
      }

      path = path.Replace('/', '\\');
      if (path.Length > 3 && path.EndsWith("\\"))
      {
        path = path.TrimEnd('\\');
      }

      int sepIndex = path.LastIndexOf('\\');
      if (sepIndex > 0)
      {
        return path.Substring(0, sepIndex);
      }

      return null;
    }

    #region Information about document
    /// <summary>
    /// Metoda zjisti popis, nazev a typ souboru
    /// </summary>
    /// <param name="data"></param>
    /// <param name="description"></param>
    /// <param name="attachmentName"></param>
    /// <param name="mimeType"></param>
    /// <returns></returns>
    internal static void ResolveDataObjectDetails(Lorbenia.Beldebex.AuthorizationInfo.IDataObject data, out string description, out string attachmentName, out string mimeType)
    {
      // A null object gives three empty strings.
      if (data == null)
      {
        description = string.Empty;
        attachmentName = string.Empty;
        mimeType = string.Empty;
        return;
      }

      description = data.GetDescription();
      // With no description, the object id is used: the whole id when GetParentDirectory finds no
      // directory part, otherwise only its file name, so "docs/a.pdf" gives "a.pdf"; if that
      // lookup throws, the whole id is used.
      if (string.IsNullOrWhiteSpace(description) && !string.IsNullOrWhiteSpace(data.GetObjectId()))
      {
            try
            {
                if (string.IsNullOrWhiteSpace(Tools.GetParentDirectory(data.GetObjectId())))
                {
                    description = data.GetObjectId();
                }
                else
                {
                    description = Path.GetFileName(data.GetObjectId());
                }
            }
            catch
            {
                description = data.GetObjectId();
            }
      }

        // The description is never left blank.
        if (string.IsNullOrWhiteSpace(description))
        {
            // rozhodne ne prazdny
            description = "File";
        }

        // The attachment name is the object id, or the thumbprint when there is no id, or an empty
        // string when neither exists.
        if (!string.IsNullOrWhiteSpace(data.GetObjectId()))
        {
            attachmentName = data.GetObjectId() ?? string.Empty;
        }
        else
        {
            attachmentName = data.GetThumbprint() ?? string.Empty;
        }

        // zjistim odpovidajici typ souboru
        mimeType = Tools.ResolveMimeType(data);

        // Nacteni platneho http prefixu. Ne pokud je jiny.
        string httpPrefix = ContentTypeNormalizer.GetPrefix(mimeType);
        // The name is extended by the separator, the prefix and HttpHost.MAP_POSTFIX only when
        // ContentTypeNormalizer gives a prefix for the MIME type.
        if (!string.IsNullOrWhiteSpace(httpPrefix))
        {
            attachmentName = attachmentName + ATTACHMENT_SEPARATOR + httpPrefix + HttpHost.MAP_POSTFIX;
        }
    }

    /// <summary>
    /// Zjisti typ souboory
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    internal static string ResolveMimeType(Lorbenia.Beldebex.AuthorizationInfo.IDataObject data)
    {
      // A declared MIME type is kept unless it is blank or application/octet-stream in any letter
      // case; in that case, if the object id has an extension, the type is looked up from that
      // extension. Example: octet-stream with id "report.pdf" is looked up for ".pdf"; with no
      // extension the declared value is returned, even when blank.
      string mimeType = data.GetMimeType();
      string extension = Path.GetExtension(RemoveInvalidPathChars(data.GetObjectId()));
      if (string.IsNullOrWhiteSpace(mimeType) && !string.IsNullOrWhiteSpace(extension))
      {
        mimeType = ContentTypeNormalizer.RegExtension2MimeType(extension);
      }
      else if (!string.IsNullOrWhiteSpace(mimeType) && mimeType.ToLower() == "application/octet-stream" && !string.IsNullOrWhiteSpace(extension))
      {
        // zjistim typ souboru z pripony
        mimeType = ContentTypeNormalizer.RegExtension2MimeType(extension);
      }

      return mimeType;
    }

    /// <summary>
    /// Zjisti obsah podepsaneho dokumentu
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    internal static string DetectDataFormat(Lorbenia.Beldebex.AuthorizationInfo.IDataObject data)
    {
      SignatureDocument document;
      // Byte data is used when present, otherwise the string data as UTF-8; either way it is
      // base64-encoded for the parser.
      string base64Data = Convert.ToBase64String(data.GetByteData() == null ? Encoding.UTF8.GetBytes(data.GetStringData()) : data.GetByteData());
      try
      {
        document = new SignatureDocument();
        // A non-zero result from ParseBase64 and any exception both count as failure, and the
        // method then returns null instead of content.
        if (document.ParseBase64(base64Data) != 0)
        {
          document = null;
        }
      }
      catch
      {
        document = null;
      }

      if (document != null)
      {
        return document.GetContent();
      }

      return null;
    }
    #endregion
  }
}
