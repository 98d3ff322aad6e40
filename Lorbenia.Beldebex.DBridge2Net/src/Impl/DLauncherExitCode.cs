/*
 * Turns a process exit code into a "DL"-prefixed code string and a readable message. Messages come
 * from a table that the static constructor builds once; codes missing from the table get a generic
 * message naming the code.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DBridge2Net.Impl
{
	public static class DLauncherExitCode
	{
        static Dictionary<string, string> exitCodes;
	
        static DLauncherExitCode()
		{
            exitCodes = new Dictionary<string, string>();
			exitCodes.Add("DL0", "Success");		
			exitCodes.Add("DL63", "Operation cancelled by user");
			exitCodes.Add("DL62", "Unknown error");
			exitCodes.Add("DL61", "Application crashed");
			exitCodes.Add("DL60", "No application available");
			exitCodes.Add("DL59", "Action not available");
			exitCodes.Add("DL58", "Java Runtime Enviroment not found");
		}

		public static string GetCodeFromExitCode(int exitCode)
		{
			return "DL" + exitCode;
		}

		/// <summary>
		/// Example: 61 becomes "DL61", which is in the table; 5 becomes "DL5", which is not, so the
		/// fallback text naming DL5 is returned.
		/// </summary>
		public static string GetMessageFromExitCode(int exitCode)
		{
            string code = "DL" + exitCode;
            if (exitCodes.ContainsKey(code))
			{
                return exitCodes[code];
			}
			else
			{
				return "D.Launcher exited with code: " + code;
			}
		}
	}
}
