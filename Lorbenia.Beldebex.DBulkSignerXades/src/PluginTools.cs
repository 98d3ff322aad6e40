/*
 * Discovers plugin assemblies next to the executing assembly by file-name pattern and loads each
 * one. It keeps only those whose public key token matches the executing assembly's token. Each
 * kept assembly is then searched for types that carry PluginDescriptionAttribute and implement
 * IPlugin or IPluginBp. Those types are instantiated and wrapped in PluginHost or PluginHostBp.
 * Every LoadPlugins or LoadBpPlugins call repeats the whole scan and creates new instances. The
 * Win32 find-file wrappers below offer native directory enumeration, while GetFilesUnmanaged lists
 * files through Directory.GetFiles and fills only the file name.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


namespace Lorbenia.Beldebex.DBulkSignerXades
{
    class PluginTools
    {
        /// <summary>
        /// Each discovered IPlugin instance is wrapped in a new PluginHost. The order follows file
        /// enumeration and then type order within each assembly.
        /// </summary>
        internal static System.Collections.ArrayList LoadPlugins()
        {
            ArrayList plugins = new ArrayList();
            foreach (IPlugin plugin in getPlugins(loadPluginAssemblies()))
            {
                plugins.Add(new PluginHost(plugin));
            }

            return plugins;
        }

        /// <summary>
        /// Same flow as LoadPlugins, but for IPluginBp types wrapped in PluginHostBp. Both share
        /// loadPluginAssemblies, so one assembly can supply both kinds.
        /// </summary>
        internal static System.Collections.ArrayList LoadBpPlugins()
        {
            ArrayList plugins = new ArrayList();
            foreach (IPluginBp plugin in getBpPlugins(loadPluginAssemblies()))
            {
                plugins.Add(new PluginHostBp(plugin));
            }

            return plugins;
        }

        #region prace s assemblami 


        /// <summary>
        /// Scans the folder of the executing assembly for "Lorbenia.Beldebex.DSignerSvrXades.*Plugin.dll"
        /// files and keeps only those signed with the same public key token as this assembly.
        /// </summary>
        private static ArrayList loadPluginAssemblies()
        {
            // CodeBase is a file URI. The path from UriBuilder is still escaped, so it is
            // unescaped (for example %20 back to a space) before its directory is taken as the
            // plugin folder.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string pluginsPath = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));

            // hladanie suborov vo formate Lorbenia.Beldebex.DSignerSvrXades.*Plugin.dll
            List<FoundFileData> fileNames = new List<FoundFileData>(PluginTools.GetFilesUnmanaged(pluginsPath, @"Lorbenia.Beldebex.DSignerSvrXades.*Plugin.dll"));
            // The "*" in the pattern is matched by Directory.GetFiles inside GetFilesUnmanaged, so
            // only file names fit this shape.
            ArrayList assemblies = new ArrayList();

            if (fileNames != null)
            {
                // The snapshot is taken once before the loop, so assemblies loaded inside the loop
                // are not added to it.
                Assembly[] currentAssemblies = AppDomain.CurrentDomain.GetAssemblies();

                foreach (FoundFileData file in fileNames)
                {
                    string path = Path.Combine(pluginsPath, file.FileName);
                    try
                    {
                        // GetAssemblyName reads the identity from the file, and Assembly.Load then
                        // binds by that identity rather than by path. Any failure, such as a
                        // non-.NET DLL, silently skips that file.
                        Assembly assembly = Assembly.Load(AssemblyName.GetAssemblyName(path));
                        for (int i = 0; i < currentAssemblies.Length; i++)
                        {
                            // When an assembly with the same full name is already loaded in the
                            // AppDomain, that existing instance is used instead.
                            if (assembly.FullName == currentAssemblies[i].FullName)
                            {
                                assembly = currentAssemblies[i];
                                break;
                            }
                        }

                        // kontrola, ci je spravny publickeytoken
                        if (checkToken(assembly, Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()))
                        {
                            // Only assemblies whose token matches the executing assembly's token
                            // are kept, and checkToken returns false on any error.
                            assemblies.Add(assembly);
                        }
                    }
                    catch (Exception)
                    {
                        // zlyhanie nacitania
                    }
                }
            }

            return assemblies;
        }

        /// <summary>
        /// Collects types from all given assemblies, then instantiates each one that qualifies as
        /// an IPlugin.
        /// </summary>
        private static ArrayList getPlugins(ArrayList assemblies)
        {
            ArrayList types = new ArrayList();
            foreach (Assembly assembly in assemblies)
            {
                // ak zavola nad assemblou GetTypes() a nema aktualne nainicializovany intefrace System.Runtime.CompilerServices.ICallSiteBinder tak to zlyha s vynimkou
                // "System.Reflection.ReflectionTypeLoadException"   System.Type[]
                // preto je tu bezpecnostny try catch
                try
                {
                    // When GetTypes throws for an assembly, none of that assembly's types are
                    // added, so a single bad type hides every plugin in it.
                    types.AddRange(assembly.GetTypes());
                }
                catch
                {
                }
            }
            // ArrayList.Remove drops only the first null entry found, if any.
            types.Remove(null);

            try
            {
                ArrayList plugins = new ArrayList();

                foreach (Type type in types)
                {
                    try
                    {
                        ArrayList assemblyInterfaces = new ArrayList(type.GetInterfaces());
                        // With inherit set to true, an attribute declared on a base class also
                        // qualifies a derived type.
                        object[] attribute = type.GetCustomAttributes(typeof(PluginDescriptionAttribute), true);
                        if (attribute != null && attribute.Length > 0 & assemblyInterfaces.Contains(typeof(IPlugin)))
                        {
                            // CreateInstance needs a public parameterless constructor. The inner
                            // catches handle only missing or unloadable dependency files.
                            IPlugin plugin = Activator.CreateInstance(type) as IPlugin;
                            plugins.Add(plugin);
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // zlyhalo nacitanie niektoreho suboru z gac
                    }
                    catch (FileLoadException)
                    {
                        // zlyhalo nacitanie niektoreho suboru z gac
                    }
                }
                // Any other exception from any type reaches the outer catch, which discards every
                // plugin found so far and returns an empty list.
                return plugins;

            }
            catch
            {
                return new ArrayList(); // vyskytla sa chyba, vrati sa prazdny zoznam
            }
        }

        /// <summary>
        /// Mirrors getPlugins step for step, but selects and instantiates types that implement
        /// IPluginBp.
        /// </summary>
        private static ArrayList getBpPlugins(ArrayList assemblies)
        {
            ArrayList types = new ArrayList();
            foreach (Assembly assembly in assemblies)
            {
                // ak zavola nad assemblou GetTypes() a nema aktualne nainicializovany intefrace System.Runtime.CompilerServices.ICallSiteBinder tak to zlyha s vynimkou
                // "System.Reflection.ReflectionTypeLoadException"   System.Type[]
                // preto je tu bezpecnostny try catch
                try
                {
                    types.AddRange(assembly.GetTypes());
                }
                catch
                {
                }
            }
            types.Remove(null);

            try
            {
                ArrayList bpPlugins = new ArrayList();

                foreach (Type type in types)
                {
                    try
                    {
                        ArrayList assemblyInterfaces = new ArrayList(type.GetInterfaces());
                        object[] attribute = type.GetCustomAttributes(typeof(PluginDescriptionAttribute), true);
                        if (attribute != null && attribute.Length > 0 & assemblyInterfaces.Contains(typeof(IPluginBp)))
                        {
                            // A failure other than the two file exceptions again empties the whole
                            // result through the outer catch.
                            IPluginBp bpPlugin = Activator.CreateInstance(type) as IPluginBp;
                            bpPlugins.Add(bpPlugin);
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // zlyhalo nacitanie niektoreho suboru z gac
                    }
                    catch (FileLoadException)
                    {
                        // zlyhalo nacitanie niektoreho suboru z gac
                    }
                }
                return bpPlugins;
            }
            catch
            {
                return new ArrayList(); // vyskytla sa chyba, vrati sa prazdny zoznam
            }
        }

        /// <summary>
        /// Returns true only when both inputs are non-null and the tokens have the same length and
        /// identical bytes. Any exception also yields false.
        /// </summary>
        private static bool checkToken(Assembly assembly, byte[] expectedToken)
        {
            if ((assembly == null) || (expectedToken == null))
            {
                return false;
            }

            try
            {
                byte[] assemblyToken = assembly.GetName().GetPublicKeyToken();

                // Tokens of different length, for example 8 bytes against 0, fail here before any
                // byte is compared.
                if (assemblyToken.Length != expectedToken.Length)
                {
                    return false;
                }

                // Compares position by position and returns on the first differing byte.
                for (int i = 0; i < assemblyToken.Length; i++)
                {
                    if (assemblyToken[i] != expectedToken[i])
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Gets the files found in the specified directory.
        /// </summary>		
        /// <param name="directory">
        /// The directory to find the files in.
        /// </param>
        /// <param name="filter">
        /// Filter for searching
        /// </param>
        public static IEnumerable<FoundFileData> GetFilesUnmanaged(string directory, string filter)
        {
            // kernel32 FindFirstFile (FilesFinder) neexistuje mimo Windows (Mono), subory hladame spravovane
            return Directory.GetFiles(directory, filter).Select(path =>
            {
                // Only cFileName is filled, so the resulting FoundFileData has zero attributes and
                // zero size, and its times are converted from zeroed FILETIME fields.
                WIN32_FIND_DATA data = new WIN32_FIND_DATA() { cFileName = Path.GetFileName(path) };
                return new FoundFileData(ref data);
            });
        }

        #region FilesFinder

        /// <summary>
        /// Enumerates files matching a pattern through the kernel32 FindFirstFile and FindNextFile
        /// calls. The search handle is opened lazily on the first MoveNext and closed by Reset or
        /// Dispose.
        /// </summary>
        public class FilesEnumerator : IEnumerator<FoundFileData>
        {
            private const int ERROR_FILE_NOT_FOUND = 2;
            private const int ERROR_NO_MORE_FILES = 18;

            readonly string _fileName;
            /// <summary>
            /// Holds INVALID_HANDLE_VALUE both before the search starts and after it is closed,
            /// which is how MoveNext decides between FindFirstFile and FindNextFile.
            /// </summary>
            IntPtr _findHandle;
            private WIN32_FIND_DATA _win32FindData;

            public FilesEnumerator(string fileName)
            {
                _fileName = fileName;
                _findHandle = INVALID_HANDLE_VALUE;
                _win32FindData = new WIN32_FIND_DATA();
            }

            public FoundFileData Current
            {
                get
                {
                    // Builds a new object from the last filled struct on every read. Before a
                    // successful MoveNext it reflects an empty struct.
                    return new FoundFileData(ref _win32FindData);
                }
            }

            object System.Collections.IEnumerator.Current
            { get { return Current; } }

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            private static extern IntPtr FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            private static extern bool FindNextFile(IntPtr hFindFile, out WIN32_FIND_DATA lpFindFileData);

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            static extern bool FindClose(IntPtr hndFindFile);

            /// <summary>
            /// An instance field set to -1, used as the sentinel for "no open search".
            /// </summary>
            IntPtr INVALID_HANDLE_VALUE = new System.IntPtr(-1);

            public bool MoveNext()
            {
                if (_findHandle == INVALID_HANDLE_VALUE)
                {
                    _findHandle = FindFirstFile(_fileName, out _win32FindData);
                    if (_findHandle == INVALID_HANDLE_VALUE)
                    {
                        int errNum = Marshal.GetLastWin32Error();
                        // No matching file at all ends the enumeration with false instead of
                        // throwing. Other errors throw a Win32Exception.
                        if (errNum == ERROR_FILE_NOT_FOUND)
                            return false;
                        throw new System.ComponentModel.Win32Exception(errNum);
                    }
                }
                else if (!FindNextFile(_findHandle, out _win32FindData))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    // The normal end of the listing. Any other failure of FindNextFile throws a
                    // Win32Exception.
                    if (lastError == ERROR_NO_MORE_FILES)
                        return false;
                    throw new System.ComponentModel.Win32Exception(lastError);
                }
                return true;
            }

            /// <summary>
            /// Closing the handle and restoring the sentinel makes the next MoveNext start over
            /// with FindFirstFile.
            /// </summary>
            public void Reset()
            {
                if (_findHandle == INVALID_HANDLE_VALUE)
                    return;
                FindClose(_findHandle);
                _findHandle = INVALID_HANDLE_VALUE;
            }

            public void Dispose()
            {
                // The handle is closed only if a search is open, so calling Dispose twice or
                // before MoveNext does nothing.
                if (_findHandle != INVALID_HANDLE_VALUE)
                {
                    FindClose(_findHandle);
                    _findHandle = INVALID_HANDLE_VALUE;
                }
            }
        }

        /// <summary>
        /// Each GetEnumerator call returns a fresh FilesEnumerator with its own search handle. The
        /// stored string is passed unchanged to FindFirstFile as the search path and pattern.
        /// </summary>
        public class FilesFinder : IEnumerable<FoundFileData>
        {
            readonly string _fileName;
            public FilesFinder(string fileName)
            {
                _fileName = fileName;
            }

            public IEnumerator<FoundFileData> GetEnumerator()
            {
                return new FilesEnumerator(_fileName);
            }

            IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }

        public class FoundFileData
        {
            public FileAttributes Attributes;
            public DateTime CreationTime;
            public DateTime LastAccessTime;
            public DateTime LastWriteTime;
            public ulong Size;
            public string FileName;
            public string AlternateFileName;

            internal FoundFileData(ref WIN32_FIND_DATA win32FindData)
            {
                this.Attributes = (FileAttributes)win32FindData.dwFileAttributes;
                // Each FILETIME is rebuilt as a 64-bit value from its high and low 32-bit halves
                // and converted to local time by DateTime.FromFileTime.
                this.CreationTime = DateTime.FromFileTime((((long)win32FindData.ftCreationTime.dwHighDateTime) << 32) + win32FindData.ftCreationTime.dwLowDateTime);
                this.LastAccessTime = DateTime.FromFileTime((((long)win32FindData.ftLastAccessTime.dwHighDateTime) << 32) + win32FindData.ftLastAccessTime.dwLowDateTime);
                this.LastWriteTime = DateTime.FromFileTime((((long)win32FindData.ftLastWriteTime.dwHighDateTime) << 32) + win32FindData.ftLastWriteTime.dwLowDateTime);
                // Size is built the same way from two 32-bit halves. For example, high 1 and low 5
                // give 4294967296 + 5 = 4294967301 bytes.
                this.Size = ((ulong)win32FindData.nFileSizeHigh << 32) + win32FindData.nFileSizeLow;
                this.FileName = win32FindData.cFileName;
                this.AlternateFileName = win32FindData.cAlternateFileName;
            }
        }

        /// <summary>
        /// Sequential layout with CharSet.Auto makes this struct match the native find-data
        /// structure that the kernel32 calls fill.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct WIN32_FIND_DATA
        {
            public UInt32 dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            public UInt32 nFileSizeHigh;
            public UInt32 nFileSizeLow;
            public UInt32 dwReserved0;
            public UInt32 dwReserved1;
            /// <summary>
            /// The names are marshalled as fixed inline character buffers of 260 and 14 characters,
            /// not as pointers.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternateFileName;
        }

        /// <summary>
        /// SafeHandle wrapper whose release closes a find handle. Its base class treats 0 and -1 as
        /// invalid, so ReleaseHandle is not called for them.
        /// </summary>
        public class SafeFindFileHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
        {
            public SafeFindFileHandle(bool ownsHandle) : base(ownsHandle)
            { }

            protected override bool ReleaseHandle()
            {
                // FindClose's result is returned as the success of the release.
                return FindClose(this);
            }

            [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
            private static extern bool FindClose(System.Runtime.InteropServices.SafeHandle hFindFile);
        }

        #endregion


        #endregion
    }
}
