/*
 * Runs one PowerShell command in a hidden, windowless process and returns its standard output
 * split into lines. The two constants are the commands that the adapter information collector
 * passes in.
 */
using System;
using System.Diagnostics;
using System.Text;


namespace FunctionLibrary.NetAdapterSettings
{
	public class PowershellExecution
	{
        public const string AdvancedProperties = "Get-NetAdapterAdvancedProperty -AllProperties";
        public const string NetIpAddress = "get-netipaddress";


        public string[] PerformAction(string command)
        {
            var psi = CreatePsi();
            psi.FileName = "powershell";
            psi.Arguments = command;
            Process p = Process.Start(psi);
            p.BeginErrorReadLine();
            // Standard output is read to the end before WaitForExit, so the process cannot stall
            // on a full output pipe while this code waits for it to exit.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // Output is trimmed, CRLF is changed to LF, and the text is split on LF, so no line
            // keeps a trailing carriage return. Empty output gives one empty string, not an empty
            // array.
            return output.Trim().Replace("\r\n", "\n").Split('\n');
        }


        private ProcessStartInfo CreatePsi()
        {
            var psi = new ProcessStartInfo();
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            // Standard error is redirected and drained asynchronously, so heavy error output cannot
            // block the process.
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;
            // Output bytes are decoded with code page 852 instead of the process default.
            psi.StandardOutputEncoding = Encoding.GetEncoding(852);
            return psi;
        }

	}
}
