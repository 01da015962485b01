/*
 * Checks the raw command-line arguments and exposes the script path and the argument list handed
 * to the script. Initialize must run before ScriptArguments is read; until then that property is
 * null.
 */
using System.Collections.Generic;
using System.Linq;

namespace DORSAVEL.XCT
{
    public class CommandLineParser
    {
        private string[] _args;
        private string[] _scriptArguments;

        public CommandLineParser(string[] args)
        {
            _args = args;
        }

        public string ScriptFilePath
        {
            // Index 0 is the script path; a null or empty array makes this throw, and Initialize
            // rejects that case first with a usage message.
            get { return _args[0]; }
        }

        public string[] ScriptArguments
        {
            get { return _scriptArguments; }
        }

        public void Initialize()
        {
            if (_args == null || _args.Length < 1)
            {
                throw new CommandLineException("Too few arguments. Correct usage: XCTConsole <script name> [arguments...]");
            }

            List<string> sub_args = new List<string>();

            // The loop starts at 0, so the script path stays the first element: for args [run.py,
            // a, b] the script receives [run.py, a, b].
            for (int i = 0; i < _args.Length; i++)
            {
                sub_args.Add(_args[i]);
            }

            _scriptArguments = sub_args.ToArray();
        }
    }
}
