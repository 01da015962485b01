using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Defines, if this "special feature" is to configure (e.g. counting of calibration data) or not.
    /// </summary>
  public class AutostartBehavior : IAutostartBehavior
  {
      /// <summary>
      /// Defaults to true, so the feature counts as available unless the XML sets IsAvailable to
      /// false.
      /// </summary>
      private bool isAvailable = true;

      /// <summary>
      /// Flag if this special feature is available.
      /// </summary>
      public bool IsAvailable
      {
          get { return isAvailable; }
          set { isAvailable = value; }
      }


      public void Load(XmlElement element)
      {
          foreach (XmlNode node in element.ChildNodes)
          {
              if (node.Name == "IsAvailable")
              {
                  isAvailable = bool.Parse(node.InnerText);
              }
          }
      }
  }
}
