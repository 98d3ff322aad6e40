using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils
{
    /// <summary>
    /// Finds a component by its ProgID: through COM where it is registered, else (no COM activation,
    /// as under Mono) among the managed assemblies loaded or lying beside the program, by their
    /// [ProgId] attribute.
    /// </summary>
    internal static class ProgIdTypes
    {
        /// <summary>
        /// Keys are compared without regard to case. A null result is cached too, so a ProgID that
        /// was not found is never searched for again in this process, even if a matching DLL
        /// appears later.
        /// </summary>
        private static readonly Dictionary<string, Type> found = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        internal static Type GetTypeFromProgID(string progID, bool throwOnError)
        {
            try
            {
                // The COM lookup runs on every call and is not cached. With throwOnError false, an
                // unregistered ProgID yields null here and falls through to the managed search.
                Type comType = Type.GetTypeFromProgID(progID, false);
                if (comType != null)
                {
                    return comType;
                }
            }
            catch (NotImplementedException)
            {
            }
            // The lock makes concurrent first lookups run findManaged only once per ProgID.
            lock (found)
            {
                if (!found.ContainsKey(progID))
                {
                    found[progID] = findManaged(progID);
                }
                if (found[progID] == null && throwOnError)
                {
                    throw new TypeLoadException("ProgID " + progID + " is not available.");
                }
                return found[progID];
            }
        }

        private static Type findManaged(string progID)
        {
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try
                {
                    assemblies.Add(Assembly.Load(AssemblyName.GetAssemblyName(file)));
                }
                catch (Exception)
                {
                    // not a managed assembly
                }
            }
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // ex.Types holds null for each type that failed to load, hence the null check
                    // below.
                    types = ex.Types;
                }
                foreach (Type type in types)
                {
                    ProgIdAttribute progId = type == null ? null : (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
                    if (progId != null && string.Equals(progId.Value, progID, StringComparison.OrdinalIgnoreCase))
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
