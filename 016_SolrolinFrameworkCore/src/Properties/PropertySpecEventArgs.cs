using System;

namespace Solrolin.Framework.Core.Properties
{
	/// <summary>
	/// Arguments of a property specification event (see PropertySpecEventHandler).
	/// </summary>
	public class PropertySpecEventArgs : EventArgs
	{
	}
}
