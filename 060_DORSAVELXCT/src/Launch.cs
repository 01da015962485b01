/*
 * Runs the Python script named on the command line in an IronPython engine. The engine receives
 * the script arguments and can reach the types of the executing assembly. The command worker is
 * bound as XCT, and three device enum types are bound under their own names. A sys.exit in the
 * script ends the process with the script's exit code; other exceptions propagate to the caller.
 */
using IronPython;
using IronPython.Hosting;
using IronPython.Modules;
using IronPython.Runtime.Exceptions;
using System;
using System.Collections.Generic;
using DORSAVEL.XCT;
using DORSAVEL.XCT.APIObjects;
using Microsoft.Scripting.Hosting;

namespace DORSAVEL.XCT
{
	public class Launch
	{
		public void LaunchScript(CommandLineParser commandLineParser, CommandWorker worker)
		{
			string[] args = commandLineParser.ScriptArguments;

			var scriptPath = commandLineParser.ScriptFilePath;

			var options = new Dictionary<string, object>();
			var pythonArguments = new List<string>();

			for (int i = 0; i < args.Length; i++)
			{
				pythonArguments.Add(args[i]);
			}

			options["Arguments"] = pythonArguments;

			ScriptEngine engine = Python.CreateEngine(options);
			engine.Runtime.LoadAssembly(System.Reflection.Assembly.GetExecutingAssembly());

			var scope = engine.CreateScope();

			scope.SetVariable("XCT", worker);
			// GetPythonTypeFromType exposes the nested enums as Python types, so scripts can use
			// their members through these variables without importing them.
			scope.SetVariable("HWSTATE", IronPython.Runtime.Types.DynamicHelpers.GetPythonTypeFromType(typeof(APIDevice.HWSTATE)));
			scope.SetVariable("HWINFO", IronPython.Runtime.Types.DynamicHelpers.GetPythonTypeFromType(typeof(APIDevice.HWINFO)));
			scope.SetVariable("EcuMemoryPage", IronPython.Runtime.Types.DynamicHelpers.GetPythonTypeFromType(typeof(APIDevice.EcuMemoryPage)));


			ConsoleLogging.WriteLine("running {0}", ConsoleLoggingType.Info, scriptPath);

			try
			{
				engine.ExecuteFile(scriptPath, scope);
			}
			catch (SystemExitException exitException)
			{
				Object exceptionObject;
				int exit_code = exitException.GetExitCode(out exceptionObject);
				// Environment.Exit does not return, so the caller's success message is not printed
				// for a script that calls sys.exit.
				System.Environment.Exit(exit_code);
			}
		}
	}
}
