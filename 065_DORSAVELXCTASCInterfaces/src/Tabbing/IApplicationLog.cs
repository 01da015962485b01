using System;

namespace DORSAVEL.XCT.GUI.Tabbing
{
    /// <summary>
    /// The application log view (SAF node XCT.GUI.ApplicationLogControl).
    /// </summary>
    public interface IApplicationLog
    {
        void AddEntry(string message, XctMessageType messageType);
        void AddEntry(Exception exception);
    }
}
