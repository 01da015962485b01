/*
 * Trace trigger support: overall availability, the by-address and by-value trigger types, and ECU
 * id support.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model
{
	public interface ITraceTrigger
	{
		//general trace trigger supported?
        Boolean IsAvailable { get; }
        ITraceTriggerType ByAddress { get; }
        ITraceTriggerType ByValue { get; }
        Boolean ECUIdSupported { get; }
    }
}
