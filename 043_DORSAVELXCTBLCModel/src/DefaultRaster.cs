/*
 * Reads one default raster from direct child elements: name, time, priority, trigger number,
 * trigger source and type, an optional trigger flag, and an optional distab description.
 */
using System;
using System.Xml;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Model
{
	public class DefaultRaster : IDefaultRaster
	{
		private string _name;
		private ulong _time;
		private uint _priority;
		private ulong _triggerNumber;
		private DefaultRasterTriggerSource _triggerSource;
		private DefaultRasterTriggerType _triggerType;
		private ulong _triggerFlag;
		private IDefaultRasterDistab _distab;

		public string Name => _name;

		public ulong Time => _time;

		public uint Priority => _priority;

		public ulong TriggerNumber => _triggerNumber;

		public DefaultRasterTriggerSource TriggerSource => _triggerSource;

		public DefaultRasterTriggerType TriggerType => _triggerType;

		public ulong TriggerFlag => _triggerFlag;

		public IDefaultRasterDistab Distab => _distab;

		public void Load(XmlNode node)
		{
			// These six children must be present; numbers are read with Parse and enum names with
			// case-sensitive Enum.Parse, so malformed text throws.
			_name = node.SelectSingleNode("Name").InnerText;
			_time = ulong.Parse(node.SelectSingleNode("Time").InnerText);
			_priority = uint.Parse(node.SelectSingleNode("Priority").InnerText);
			_triggerNumber = ulong.Parse(node.SelectSingleNode("TriggerNumber").InnerText);
			_triggerSource = (DefaultRasterTriggerSource)Enum.Parse(typeof(DefaultRasterTriggerSource), node.SelectSingleNode("TriggerSource").InnerText);
			_triggerType = (DefaultRasterTriggerType)Enum.Parse(typeof(DefaultRasterTriggerType), node.SelectSingleNode("TriggerType").InnerText);
			// A missing TriggerFlag is parsed as the text 0.
			Converters.TryGetULongValue(node.SelectSingleNode("TriggerFlag")?.InnerText ?? "0", out _triggerFlag);

			XmlNode distabNode = node.SelectSingleNode("Distab");
			// Without a Distab child, Distab stays null.
			if(distabNode != null)
			{
				var defaultRasterDistab = new DefaultRasterDistab();
				defaultRasterDistab.Load(distabNode);
				_distab = defaultRasterDistab;
			}
		}
	}
}
