/*
 * Holds a timer trigger's index and trigger number, both read by Load from required child elements
 * and parsed as uint, so missing or non-numeric text throws.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	public class DefaultTimerTrigger : IDefaultTimerTrigger
	{
		#region new members

		public uint Index { get; set; }

		public uint TriggerNumber { get; set; }
		#endregion

		#region public methods

		public void Load(XmlNode node)
		{
			this.Index = uint.Parse(node.SelectSingleNode("Index").InnerText);
			this.TriggerNumber = uint.Parse(node.SelectSingleNode("TriggerNumber").InnerText);
		}
		#endregion
	}
}
