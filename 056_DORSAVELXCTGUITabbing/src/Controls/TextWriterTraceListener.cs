/*
 * Declares a callback signature taking a message text and its message type.
 */
using System;

namespace DORSAVEL.XCT.GUI.Tabbing.Controls
{
	public delegate void LoggingMessageDelegate(System.String message, XctMessageType messageType);
}
