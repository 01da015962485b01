using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using Solrolin.GUI.Logging.AdvancedLoggingCtrl;
using Solrolin.GUI.Logging.AdvancedLoggingPad;
using Solrolin.Services.Logging.AdvancedLogging.Interfaces;
using Syncfusion.Windows.Forms.Tools;

namespace DORSAVEL.XCT.GUI.Tabbing.Controls
{
    /// <summary>
    /// The XCT application log (SAF node XCT.GUI.ApplicationLogControl): the advanced logging pad docked at the
    /// bottom, its list the advanced logging control of Application.GUI.Controls.ApplicationLog. Entries of the
    /// XCT logging service go to the log service that control observes.
    /// </summary>
    public class ApplicationLogControl : AdvLoggingPad, IApplicationLog
    {
        public ApplicationLogControl() : base(string.Empty)
        {
            // The main window knows the log pad by this resource key.
            TabText = "Text.Pad.TabText.ApplicationLog";
            PositionHint = DockingStyle.Bottom;
            LoggingControl = SAF.New<IAdvLoggingCtrl>("Application.GUI.Controls.ApplicationLog");
        }

        public void AddEntry(string message, XctMessageType messageType)
        {
            FrameworkApplication.Instance.GetLoggingManager().AddEntry(LogServiceID, message, GetMessageType(messageType));
        }

        public void AddEntry(Exception exception)
        {
            FrameworkApplication.Instance.GetLoggingManager().AddEntry(LogServiceID, exception, MessageType.Error);
        }

        /// <summary>
        /// A timeout is a failed download step, so it is shown as an error.
        /// </summary>
        private static MessageType GetMessageType(XctMessageType messageType)
        {
            switch (messageType)
            {
                case XctMessageType.Debug:
                    return MessageType.Debug;
                case XctMessageType.Info:
                    return MessageType.Info;
                case XctMessageType.Warn:
                    return MessageType.Warning;
                default:
                    return MessageType.Error;
            }
        }
    }
}
