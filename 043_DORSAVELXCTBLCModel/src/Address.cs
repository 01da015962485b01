using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
  /// <summary>
  /// Base class for address settings.
  /// </summary>
  public class Address : IAddress
  {
    /// <summary>
    /// minimum supported address
    /// </summary>
    private ulong minAddressField;

    /// <summary>
    /// maximum supported address
    /// </summary>
    private ulong maxAddressField;

    /// <summary>
    /// required address width
    /// </summary>		
    private byte addressWidthField;

    /// <summary>
    /// minimum supported address
    /// </summary>
    public ulong MinAddress
    {
      get
      {
        return this.minAddressField;
      }
      set
      {
        this.minAddressField = value;
      }
    }
    ///<summary> 
    /// maximum supported address
    /// </summary>
    public ulong MaxAddress
    {
      get
      {
        return this.maxAddressField;
      }
      set
      {
        this.maxAddressField = value;
      }
    }

    /// <summary>
    /// required address width
    /// </summary>
    public byte AddressWidth
    {
      get
      {
        return this.addressWidthField;
      }
      set
      {
        this.addressWidthField = value;
      }
    }



    /// <summary>
    /// Each child's text is parsed with the current culture. Bad or out-of-range text throws a
    /// FormatException or OverflowException. Missing elements leave the value at 0.
    /// </summary>
    public void Load(XmlElement pAddressElement)
    {
      foreach (XmlNode node in pAddressElement.ChildNodes)
      {
        if (node.NodeType == System.Xml.XmlNodeType.Element)
        {
          string eName = ((XmlElement)node).Name;

          switch (eName)
          {
            case "MinAddress":
              MinAddress = ulong.Parse(node.InnerText);
              break;
            case "MaxAddress":
              MaxAddress = ulong.Parse(node.InnerText);
              break;
            case "AddressWidth":
              // AddressWidth must fit in a byte (0 to 255), or the parse throws.
              AddressWidth = byte.Parse(node.InnerText);
              break;
              }
          }
        }
    }

  }
}
