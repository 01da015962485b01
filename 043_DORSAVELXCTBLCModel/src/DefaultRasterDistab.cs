/*
 * Holds the address and size of a distab table and of its output table, read from four required
 * child elements.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;
	using FunctionLibrary;


	public class DefaultRasterDistab : IDefaultRasterDistab
	{
		#region fields

		private ulong _address;

		private uint _size;

		private ulong _outputTableAddress;

		private uint _outputTableSize;
		#endregion

		#region new members

		public ulong Address { get => this._address; set => this._address = value; }

		public uint Size { get => this._size; set => this._size = value; }

		public ulong OutputTableAddress { get => this._outputTableAddress; set => this._outputTableAddress = value; }

		public uint OutputTableSize { get => this._outputTableSize; set => this._outputTableSize = value; }
		#endregion

		#region public methods

		public void Load(XmlNode distabNode)
		{
			// The XML names differ from the properties: Length fills Size and OutputLength fills
			// OutputTableSize. Each child must exist, because InnerText is read straight from
			// SelectSingleNode.
			Converters.TryGetULongValue(distabNode.SelectSingleNode("Address").InnerText, out this._address);
			Converters.TryGetUIntValue(distabNode.SelectSingleNode("Length").InnerText, out this._size);
			Converters.TryGetULongValue(distabNode.SelectSingleNode("OutputAddress").InnerText, out this._outputTableAddress);
			Converters.TryGetUIntValue(distabNode.SelectSingleNode("OutputLength").InnerText, out this._outputTableSize);
		}
		#endregion
	}
}
