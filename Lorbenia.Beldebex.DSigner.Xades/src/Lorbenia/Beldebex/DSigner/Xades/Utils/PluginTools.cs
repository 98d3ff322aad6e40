/*
 * Finds plugins at runtime. It reads a plugin folder path from a machine-wide registry value and
 * loads each DLL in that folder. It keeps only assemblies whose public key token matches that of
 * the executing assembly. It then creates an instance of each type that carries
 * PluginDescriptionAttribute and implements IPlugin or IPluginBp. LoadPluginHosts and
 * LoadPluginHostsBp each repeat the whole scan, so each call yields freshly created plugin
 * objects. A bad file or type is skipped, while an exception during filtering or construction
 * empties the result.
 */
using Lorbenia.Beldebex.DSigXades.Plugin;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigner.Xades.Utils
{
    internal static class PluginTools
    {
        #region Methods

        /// <summary>
        /// Wraps each discovered IPlugin in a PluginHost, in discovery order. It returns an empty
        /// list when the registry key is absent, when no assembly qualifies or when any plugin
        /// fails to construct.
        /// </summary>
        internal static List<PluginHost> LoadPluginHosts()
        {
            //Get the plugins.
            List<IPlugin> knownPlugins = ListPlugins(GetAssembliesList());

            //Convert.
            List<PluginHost> ret = new List<PluginHost>();
            foreach (IPlugin plug in knownPlugins)
            {
                ret.Add(new PluginHost(plug));
            }
            return ret;
        }

        /// <summary>
        /// Runs its own full scan, apart from LoadPluginHosts. A type that implements both
        /// interfaces is therefore created once by each method, as two separate objects.
        /// </summary>
        internal static List<PluginHostBp> LoadPluginHostsBp()
        {
            //Get the plugins.
            List<IPluginBp> knownPlugins = ListPluginsBp(GetAssembliesList());

            //Convert.
            List<PluginHostBp> ret = new List<PluginHostBp>();
            foreach (IPluginBp plug in knownPlugins)
            {
                ret.Add(new PluginHostBp(plug));
            }
            return ret;
        }

        #region Privadas
        /// <summary>
        /// Returns loaded assemblies from the plugin folder whose public key token equals the
        /// executing assembly's, in the order GetFiles lists them.
        /// </summary>
        private static List<Assembly> GetAssembliesList()
        {
            Assembly currentAssembly;
            var KnownAssemblies = new List<Assembly>();
            RegistryKey key;
            string pluginPath = "none";
            key = Registry.LocalMachine.OpenSubKey(@"Software\BELDEBEXHirCODES");
            if (key != null)
            {
                // When the key exists but has no PluginPath value, the string "none" is used as
                // the folder path.
                pluginPath = key.GetValue("PluginPath", "none").ToString();
                key.Close();
            }
            else
            {
                // A missing registry key means no plugins, not an error.
                return KnownAssemblies;
            }

            var directoria = new DirectoryInfo(pluginPath);
            var plugins = directoria.GetFiles("*.dll");
            // Takes a snapshot of the assemblies loaded before the loop, and each loaded plugin is
            // matched against it.
            var appAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            if (plugins != null)
            {

                foreach (var plugin in plugins)
                {
                    try
                    {
                        // Reads only the identity from the file and loads by that name, not by
                        // path, so the runtime's normal binding picks which file supplies the
                        // assembly.
                        currentAssembly = System.Reflection.Assembly.Load(AssemblyName.GetAssemblyName(plugin.FullName));

                        foreach (var appAssembly in appAssemblies)
                        {
                            // When full names match, the instance already present in the snapshot
                            // is kept instead.
                            if (currentAssembly.FullName == appAssembly.FullName)
                            {
                                currentAssembly = appAssembly;
                                break;
                            }
                        }

                        // A plugin is kept only when its token matches byte for byte.
                        if (SameKey(currentAssembly, Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()))
                        {
                            KnownAssemblies.Add(currentAssembly);
                        }
                    }
                    catch
                    {
                        //some info couldn't be read.
                    }

                }
            }
            return KnownAssemblies;
        }

        /// <summary>
        /// Get the list of dynamically loaded plugins.
        /// </summary>
        private static List<IPlugin> ListPlugins(List<Assembly> assemblies)
        {
            List<Type> knownTypes = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    // When some types in an assembly fail to load, GetTypes throws, and that
                    // assembly adds no types at all.
                    knownTypes.AddRange(assembly.GetTypes());
                }
                catch
                {
                }
            }

            knownTypes.Remove(null);
            try
            {
                // A type qualifies only if it carries PluginDescriptionAttribute, inherited
                // attributes included, implements IPlugin and can be created (not abstract, with a
                // parameterless constructor). Any other exception while filtering or constructing
                // discards every plugin, not just the failing one.
                List<IPlugin> knownPlugins = knownTypes.FindAll(delegate (Type t) 
                {
                    List<Type> interfacesList = new List<Type>(t.GetInterfaces());
                    object[] attrs = t.GetCustomAttributes(typeof(PluginDescriptionAttribute), true);
                    return (attrs != null && attrs.Length > 0 && interfacesList.Contains(typeof(IPlugin)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
                }).ConvertAll<IPlugin>(delegate (Type t) 
                {
                    // The filter has already required IPlugin, so the cast yields an instance. A
                    // constructor that throws sends control to the outer catch.
                    return (Activator.CreateInstance(t) as IPlugin);
                });
                return knownPlugins;
            }
            catch
            {
                return new List<IPlugin>();
            }
        }
        /// <summary>
        /// Get the list of dynamically loaded plugins.
        /// </summary>
        private static List<IPluginBp> ListPluginsBp(List<Assembly> assemblies)
        {
            List<Type> knownTypes = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    knownTypes.AddRange(assembly.GetTypes());
                }
                catch
                {
                }
            }

            knownTypes.Remove(null);
            try
            {
                // Uses the same filter rules as ListPlugins, with IPluginBp in place of IPlugin,
                // and the same all-or-nothing failure.
                List<IPluginBp> knownPlugins = knownTypes.FindAll(delegate (Type t)
                {
                    List<Type> interfacesList = new List<Type>(t.GetInterfaces());
                    object[] attrs = t.GetCustomAttributes(typeof(PluginDescriptionAttribute), true);
                    return (attrs != null && attrs.Length > 0 && interfacesList.Contains(typeof(IPluginBp)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
                }).ConvertAll<IPluginBp>(delegate (Type t)
                {
                    return (Activator.CreateInstance(t) as IPluginBp);
                });
                return knownPlugins;
            }
            catch
            {
                return new List<IPluginBp>();
            }
        }

        /// <summary>
        /// Compares the key of an assembly name with a public key token.
        /// </summary>
        /// <param name="currentAssembly">The assembly to compare.</param>
        /// <param name="publicKeyToken2">The public key token (byte array) to compare.</param>
        /// <returns><c>true</c> when the keys matches; <c>false</c> otherwise.</returns>
        private static bool SameKey(Assembly currentAssembly, Byte[] publicKeyToken2)
        {
            // A null assembly or a null token never counts as a match.
            if ((currentAssembly == null) || (publicKeyToken2 == null))
            {
                return false;
            }

            // Any exception from reading the assembly name counts as a mismatch. The three catch
            // blocks below behave the same way.
            try
            {
                byte[] publicKeyToken1 = currentAssembly.GetName().GetPublicKeyToken();
                // The lengths are checked first, so the loop below cannot index past the shorter
                // array. For example, an 8-byte token against a 0-byte token returns false here.
                if (publicKeyToken1.Length != publicKeyToken2.Length)
                {
                    return false;
                }

                for (int iIndex = 0; iIndex < publicKeyToken1.Length; iIndex++)
                {
                    if (publicKeyToken1[iIndex] != publicKeyToken2[iIndex])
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

        #endregion
        #endregion
    }
}
