/*
 * One trace config value with a name and key, plus restrictions that map config feature keys to
 * lists of strings.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
	public interface ITraceConfigValue 
	{
		String        Name	    { get; set; }
        String        Key       { get; set; }

        IDictionary<String, List<String>> ConfigFeatureRestrictions { get; }

        void Load(XmlElement element);
    }
}
