/*
 * A trace config feature: name, key, optional and multiple flags, default value and values.
 * valueByKey returns the value with a given key.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
	public interface ITraceConfigFeature
	{
		String        Name	    { get; }
        String        Key       { get; }
        Boolean       IsOptional { get; }
        Boolean       IsMultiple { get; }
        ITraceConfigValue[]     Values    { get; set; }
        ITraceConfigValue       valueByKey(String key);
        String        DefaultValue{ get; }
        void Load(XmlElement element);
    }
}
