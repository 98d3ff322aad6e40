/*
 * Finds plugin classes in the DLL files of the given folders and creates one instance of each,
 * keyed by its application id. Only assemblies whose public key token equals the executing
 * assembly's are kept. An assembly already loaded in the current AppDomain is reused when its full
 * name matches. Plugin types must implement IDBridgeServerPlugin, be non-abstract and be creatable
 * without arguments, and they are created with Activator. Load errors are swallowed, so a bad file
 * is skipped rather than stopping the scan.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
	static class PluginLoader
	{
          public static Dictionary<string, IDBridgeServerPlugin> LoadPlugins(List<string> directories)
		{    
            Dictionary<string, IDBridgeServerPlugin> plugins = new Dictionary<string, IDBridgeServerPlugin>();

            List<Assembly> assemblies = new List<Assembly>();
			foreach (string directory in directories)
			{
                assemblies.AddRange(loadPluginAssemblies(directory));
			}
			foreach (IDBridgeServerPlugin plugin in getPlugins(assemblies))
			{
                // Two plugins reporting the same id make Dictionary.Add throw ArgumentException,
                // which ends the whole load.
                plugins.Add(AsyncUtils.GetOrThrow(plugin.GetApplicationId()), plugin);
			}
			return plugins;
		}              

		private static List<Assembly> loadPluginAssemblies(string path)
		{
			List<Assembly> assemblies = new List<Assembly>();

			// A blank or missing folder contributes no assemblies.
			if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
			{
				return assemblies;
			}

			DirectoryInfo di = new DirectoryInfo(path);
			FileInfo[] fi = di.GetFiles("*.dll");
			Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (fi != null)
			{
				foreach (FileInfo file in fi)
				{
					try
					{
						// GetAssemblyName reads the identity from the file, and the assembly is
						// then loaded by that name.
						Assembly assembly = Assembly.Load(AssemblyName.GetAssemblyName(file.FullName));
						foreach (Assembly loadedAssembly in loadedAssemblies)
						{
							if (assembly.FullName == loadedAssembly.FullName)
							{
								assembly = loadedAssembly;
								break;
							}
						}

						// Keeps the assembly only when its token equals the executing assembly's
						// byte for byte.
						if (checkToken(assembly, Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()))
						{
							assemblies.Add(assembly);
						}
					}
					catch
					{
					}
				}
			}
            return assemblies;
		}

		private static List<IDBridgeServerPlugin> getPlugins(List<Assembly> assemblies)
		{
			List<Type> types = new List<Type>();
			foreach (Assembly assembly in assemblies)
			{
				try
				{
					// An assembly whose GetTypes throws contributes no types.
					types.AddRange(assembly.GetTypes());
				}
				catch { }
			}
			types.Remove(null);

			try
			{
				// Value types qualify because they always have a default constructor. If any
				// instance creation throws, the catch returns an empty list, so no plugins are
				// loaded at all.
				return types.FindAll(t =>
				{
					List<Type> intTypes = new List<Type>(t.GetInterfaces());
					return intTypes.Contains(typeof(IDBridgeServerPlugin)) && !t.IsAbstract
						&& (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null);
				}).ConvertAll<IDBridgeServerPlugin>(t => Activator.CreateInstance(t) as IDBridgeServerPlugin);
			}
			catch
			{
				return new List<IDBridgeServerPlugin>();
			}
		}

		/// <summary>
		/// Returns false for null inputs, a length difference, any differing byte, or any
		/// exception.
		/// </summary>
		private static bool checkToken(Assembly assembly, byte[] expectedToken)
		{
			if (assembly == null || expectedToken == null)
			{
				return false;
			}

			try
			{
				byte[] assemblyToken = assembly.GetName().GetPublicKeyToken();

				if (assemblyToken.Length != expectedToken.Length)
				{
					return false;
				}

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
	}
}
