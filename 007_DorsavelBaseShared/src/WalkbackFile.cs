/*
 * Turns a message, a formatted stack trace and an ID into walkback text using a template, and
 * stores it with a target path. The text is only written to disk when WriteToFile is called after
 * construction.
 */
using System;
using System.IO;
using Dorsavel.Base.Shared.NETWalkBackAcquisition;

namespace Dorsavel.Base.Shared
{
    internal class WalkbackFile
    {
        public string Contents { get; private set; }
        public string Path { get; private set; }
        public bool IsFileWritten { get; private set; }
        public string WalkbackID {get; private set;}

        public WalkbackFile(string myTrace, string message, string wkbID, string path)
        {
            // A null path returns early and leaves WalkbackID, Path and Contents null.
            if (path == null)
            { return; }

            WalkbackID = wkbID;
            Path = path;

            try
            {
                SmalltalkWalkbackT4Template wkbTextGen = SmalltalkWalkbackT4Template.GenerateBasicINCA7_1_0_Template(
                    message, myTrace, wkbID);

                Contents = wkbTextGen.TransformText();
            }
            catch (Exception e)
            {
                // If the template fails, Contents stays null and the exception is logged, not
                // rethrown.
                Logger.LogException(e);
            }
        }

        public void WriteToFile()
        {
            File.WriteAllText(Path, Contents);
            Logger.LogError("Smalltalk Style Walkback File Created, WkbID: {0}, Path: {1}", WalkbackID, Path);
            // This is set only if the write above did not throw.
            IsFileWritten = true;
        }
    }
}
