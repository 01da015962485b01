/*
 * Implements IApplicationLog with methods that discard every message and exception.
 */
using System;
using DORSAVEL.XCT.GUI.Tabbing;

namespace DORSAVEL.XCT.UIStubs
{
    public class ApplicationLogStub : IApplicationLog
    {
        public void AddEntry(string message, XctMessageType messageType)
        {
        }

        public void AddEntry(Exception exception)
        {
        }
    }
}
