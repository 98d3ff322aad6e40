/*
 * Bridges DBridge2 method calls to the ASiCFactory component, which is created by ProgID and
 * driven through late-bound reflection. Tools holds helpers shared with ExtenderInvoker:
 * whole-number doubles become ints, types are found by ProgID, and exceptions are unwrapped.
 * InvokeMethod picks a handler by the lower-cased method name. Each handler calls the component
 * and turns its failure codes into AppException. JoinContainers stores its output in
 * joinedAsicB64, so a client calls joincontainers first and then getjoinedasicb64 to read the
 * result.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Invokers
{
	class Tools
	{
		public static object[] CastArguments(object[] args)
		{
			// Doubles are converted in place, so the array passed in is also the one returned.
			if (args == null) return null;

			//ak nie je integer ale double a hodnota je rovnaka, konvertujeme
			for (int i = 0; i < args.Length; ++i)
			{
				if (args[i] is double)
				{
					var a = args[i];
					// Convert.ToInt32 rounds, and the check below rejects any loss: 3.0 becomes 3
					// and passes, while 2.5 rounds to 2 and 2 != 2.5, so the call throws.
					args[i] = Convert.ToInt32(args[i]);
					if ((int)args[i] != (double)a) throw new Exception(string.Format("Unable to cast double to integer. (args[{0}]={1})", i, a));
				}
			}
			return args;
		}

		/// <summary>
		/// Without COM activation (e.g. under Mono) the component type is found by its [ProgId]
		/// attribute among the assemblies lying beside this plugin.
		/// </summary>
		internal static Type GetTypeFromProgID(string progId, bool throwOnError)
		{
			try
			{
				// A null result is returned as it stands; only a thrown exception leads to the
				// directory scan.
				return Type.GetTypeFromProgID(progId, throwOnError);
			}
			catch (Exception)
			{
				// Looks only at *.dll files in the folder holding this plugin's assembly and
				// returns the first exported type whose ProgId matches.
				foreach (string file in Directory.GetFiles(Path.GetDirectoryName(typeof(Tools).Assembly.Location), "*.dll"))
				{
					try
					{
						// A DLL that fails to load or list its types is skipped, so one bad file
						// does not stop the scan.
						foreach (Type t in Assembly.LoadFrom(file).GetExportedTypes())
							if (t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId) return t;
					}
					catch (Exception) { }
				}
				// Rethrows the original exception from the ProgID lookup, not any error from the
				// scan.
				if (throwOnError) throw;
				return null;
			}
		}

		internal static Exception UnwrapException(Exception ex)
		{
			// Unwraps repeatedly. A TargetInvocationException around an AggregateException with
			// one inner exception yields that inner exception. An AggregateException with two or
			// more inner exceptions is returned as it is.
			while (true)
			{
				if ((ex is AggregateException) && (((AggregateException)ex).InnerExceptions.Count == 1))
				{
					ex = ((AggregateException)ex).InnerExceptions[0];
				}
				else if ((ex is TargetInvocationException) && (ex.InnerException != null))
				{
					ex = ex.InnerException;
				}
				else break;
			}
			return ex;
		}
	}//class Tools


	class AsicFactoryInvoker : IDInvoker
	{
		public static string Prefix = "asic.";

		private Type typeAsicFac;
		private object activator;
		private string appId;

		/// <summary>
		/// Holds the last successful join's output. Initialize resets it to empty, and a failed
		/// join also clears it.
		/// </summary>
		private string joinedAsicB64 = "";


		public AsicFactoryInvoker(string appId)
		{
			try
			{
				this.appId = appId;
				// Passing true makes a missing component throw, so the catch below reports it as
				// DB_GENERAL_ERROR with the cause attached.
				typeAsicFac = Tools.GetTypeFromProgID("DTC.AsicFactory", true);
				activator = Activator.CreateInstance(typeAsicFac);
			}
			catch (Exception ex)
			{
				throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "AsicFactoryInvoker: Required component is not available.", ex);
			}
		}

		public object InvokeMethod(string methodName, object[] args)
		{
			try
			{
				// unknownMethod always throws, so a null or blank name never reaches
				// ToLowerInvariant below.
				if (string.IsNullOrWhiteSpace(methodName)) unknownMethod(methodName, args, null);
				args = Tools.CastArguments(args);

				object ret = null;

				// Names are matched without regard to case, so "GetInfo" and "getinfo" reach the
				// same handler.
				switch (methodName.ToLowerInvariant())
				{
					case "initialize":
					// All three initialize variants forward the caller's arguments to the
					// component's single Initialize member.
					case "initialize2":
					case "initialize3":
						methodInitialize(args);
						ret = (null);
						break;
					case "geterrormessage":
						ret = (propErrorMessage());
						break;
					case "getinfo":
						ret = (methodGetInfo(args));
						break;
					case "checkcontainer":
						ret = (methodCheckContainer(args));
						break;
					case "isinitialized":
						ret = (methodIsInitialized(args));
						break;
					case "joincontainers":
						// Returns null to the client; the joined container is read with a later
						// getjoinedasicb64 call.
						methodJoinContainers(args);
						break;
					case "gettype":
						ret = methodGetType(args);
						break;
					case "getversion":
						ret = methodGetVersion(args);
						break;
					case "getjoinedasicb64":
						ret = (joinedAsicB64);
						break;

					default:
						unknownMethod(methodName, args, null);
						break;
				}
				return ret;
			}
			catch (GenericException)
			{//ak som uz tu ten generyk, neopakujem
				// GenericException passes through unchanged, so the error codes set by
				// unknownMethod and the handlers reach the client without being wrapped again.
				throw;
			}
			catch (Exception ex)
			{
				// Any other failure, such as an invalid cast of a component result or a reflection
				// error, is unwrapped to its innermost cause and wrapped in AppException.
				throw new AppException(Tools.UnwrapException(ex));
			}
		}//InvokeMethod


		void unknownMethod(string methodName, object[] arguments, Exception e)
		{
			var sb = new StringBuilder();
			foreach (object arg in (arguments == null ? new List<object>(0) : new List<object>(arguments)))
			{
				if (arg == null) sb.Append("null,");
				else sb.Append(arg.GetType().FullName + ",");
			}
			// Drops the trailing comma. For arguments ("a", null, 5) the list reads
			// System.String,null,System.Int32, and for no arguments it stays empty.
			if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
			string msg = string.Format("Unknown method {0}: {1}({2})", appId, methodName, sb);
			throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, msg, e);
		}

		void methodInitialize(object[] args)
		{
			joinedAsicB64 = "";
			var ret = typeAsicFac.InvokeMember("Initialize", BindingFlags.InvokeMethod, null, activator, args);
			// Success is judged by asking IsInitialized afterwards, not by Initialize's return
			// value; false yields -200 with the component's own error message.
			if (!methodIsInitialized(null))
			{//Initialize naozaj zlyhalo
				throw new AppException(-200, this.propErrorMessage());
			}
		}

		string propErrorMessage()
		{
			var ret = typeAsicFac.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activator, null).ToString();
			return ret;
		}

		string methodGetInfo(object[] args)
		{
			var ret = typeAsicFac.InvokeMember("GetInfo", BindingFlags.InvokeMethod, null, activator, args) as string;
			if (string.IsNullOrWhiteSpace(ret))
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}


		int methodCheckContainer(object[] args)
		{
			var ret = (int)typeAsicFac.InvokeMember("CheckContainer", BindingFlags.InvokeMethod, null, activator, args);
			// Any non-zero code becomes an AppException carrying that code, so a value returned to
			// the client is always 0.
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage());
			return ret;
		}

		bool methodIsInitialized(object[] args)
		{
			var ret = (bool)typeAsicFac.InvokeMember("IsInitialized", BindingFlags.InvokeMethod, null, activator, args);
			return ret;
		}

		void methodJoinContainers(object[] args)
		{
			// Needs at least two caller arguments; the third slot receives the component's output.
			var bylo = new object[] { args[0], args[1], null };
			var pm = new ParameterModifier(3);
			// Marks the third parameter as by-reference so the component's written value is copied
			// back into bylo[2] after the call.
			pm[2] = true;
			var ret = (int)typeAsicFac.InvokeMember("JoinContainers", BindingFlags.InvokeMethod, null, activator, bylo, new ParameterModifier[] { pm }, null, null);
			// A zero result means success and stores the output string for getjoinedasicb64.
			if (ret == 0) joinedAsicB64 = bylo[2] as string;
			else
			{
				joinedAsicB64 = "";
				throw new AppException(ret, this.propErrorMessage());
			}
		}


		int methodGetType(object[] args)
		{
			// The raw code is returned with no error check, unlike CheckContainer.
			var ret = (int)typeAsicFac.InvokeMember("GetType", BindingFlags.InvokeMethod, null, activator, args);
			return ret;
		}


		string methodGetVersion(object[] args)
		{
			var ret = typeAsicFac.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activator, args) as string;

			// An empty or whitespace result is treated as failure and reported as -200 with the
			// component's message.
			if (string.IsNullOrWhiteSpace(ret))
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}


	}//class Invoker
}
