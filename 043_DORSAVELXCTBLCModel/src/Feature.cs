using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
  /// <summary>
  /// Holds the display flags of a state. Both flags default to false.
  /// </summary>
  public class Feature : IFeature
  {
    /// <summary>
    /// configuration feature hidden in ES UI flag
    /// </summary>
    private bool isHiddenField;

    /// <summary>
    /// configuration feature shown in  ES UI flag
    /// </summary>
    private bool isExtendedField;

    public bool IsDefaultState { get; set; }

    /// <summary>
    /// configuration feature hidden flag
    /// </summary>
    public bool IsHidden
    {
      get
      {
        return this.isHiddenField;
      }
      set
      {
        this.isHiddenField = value;
      }
    }

    /// <summary>
    /// configuration feature shown in  ES UI flag
    /// </summary>
    public bool IsExtended
    {
      get
      {
        return this.isExtendedField;
      }
      set
      {
        this.isExtendedField = value;
      }
    }

    /// <summary>
    /// Only the IsHidden and IsExtended children are read. Missing ones keep their previous values,
    /// and parse errors throw a FormatException.
    /// </summary>
    public void Load(XmlElement pStateElement)
    {
      foreach (XmlNode node in pStateElement.ChildNodes)
      {
        if (node.NodeType == System.Xml.XmlNodeType.Element)
        {
          string eName = ((XmlElement)node).Name;

          switch (eName)
          {
            case "IsHidden":
              IsHidden = bool.Parse(node.InnerText);
              break;
            case "IsExtended":
              IsExtended = bool.Parse(node.InnerText);
              break;
            case "IsDefaultState":
              IsDefaultState = bool.Parse(node.InnerText);
              break;
          }
        }
      }
    }
  }
}
