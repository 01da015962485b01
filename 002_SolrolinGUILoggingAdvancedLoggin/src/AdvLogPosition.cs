using System;
using Syncfusion.Windows.Forms.Tools;
using Solrolin.Framework.Core.GAL;
using Solrolin.GUI.Logging.AdvancedLoggingCtrl;

namespace Solrolin.GUI.Logging.AdvancedLoggingPad
{
	/// <summary>Enum for position of LogPad</summary>
	internal enum AdvLogPosition 
	{
		/// <summary>Position "LogPad at Top"</summary>
		top,
		/// <summary>Position "LogPad at Bottom"</summary>
		bottom,
		/// <summary>Position "LogPad at Left"</summary>
		left,
		/// <summary>Position "LogPad at Right"</summary>
		right
	}
}
