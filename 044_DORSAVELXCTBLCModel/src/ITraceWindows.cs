/*
 * Trace window settings: support flag, maximum lines, minimum size, alignment, trace type and
 * config features, with a lookup of a feature by key.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
	public interface ITraceWindows
	{
		Boolean			Supported	{ get; set; }
        UInt16          MaxLines    { get; set; }
		UInt32			MinimumSize { get; set; }
		UInt32			Alignment   { get; set; }
		TraceType		TraceType   { get; set; }
		ITraceConfigFeature[]	ConfigFeatures  { get; set; }
		ITraceConfigFeature connfigFeatureByKey(String key);
        void Load(XmlElement element);
    }
}
