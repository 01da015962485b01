/*
 * Help content with a settable identifier string and a read-only content object.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Help
{
    [Guid("8219C2BD-4402-49e6-B6B0-AF739B656555")]
    public interface IHelpContent
	{
		string HelpContentID { get; set; }
		object Interior { get; }
	}
}
