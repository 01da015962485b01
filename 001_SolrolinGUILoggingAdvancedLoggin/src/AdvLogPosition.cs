#region Using directives

using System.Windows.Forms;

using Solrolin.Framework.Core.GAL;

#endregion


namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// Summary description for AdvLogPosition.
	/// </summary>
	enum AdvLogPosition
	{
		top,
		bottom,
		left,
		right,
	}
}
