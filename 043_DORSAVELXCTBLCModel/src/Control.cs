using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Contains settings for different control commands that can be executed on the device.
    /// This control commands should always be checked before running them.
    /// </summary>
    public class Control : IControl
    {
      /// <summary>
      /// Enables or disables ECU reset function in EEP. Has NO effect on downloading or uploading though.
      /// </summary>
      private bool isEcuResetAvailableField;

      /// <summary>
      /// Enables or disables the copy of Reference -> Working page. Its never used when downloading or uploading is triggered.
      /// </summary>
      private bool isReferencePageAvailableField;

      /// <summary>
      /// Enables or disables the copy of Working -> Reference page. Its never used when downloading or uploading is triggered.
      /// </summary>
      private bool isWorkingPageAvailableField;

      /// <summary>
      /// Enables or disables ECU reset function in EEP. Has NO effect on downloading or uploading though.
      /// </summary>
      public bool IsEcuResetAvailable
      {
          get
          {
              return this.isEcuResetAvailableField;
          }
          set
          {
              this.isEcuResetAvailableField = value;
          }
      }

      /// <summary>
      /// Enables or disables the copy of Reference -> Working page. Its never used when downloading or uploading is triggered.
      /// </summary>
      public bool IsReferencePageAvailable
      {
          get
          {
              return this.isReferencePageAvailableField;
          }
          set
          {
              this.isReferencePageAvailableField = value;
          }
      }

      /// <summary>
      /// Enables or disables the copy of Working -> Reference page. Its never used when downloading or uploading is triggered.
      /// </summary>
      public bool IsWorkingPageAvailable
      {
          get
          {
              return this.isWorkingPageAvailableField;
          }
          set
          {
              this.isWorkingPageAvailableField = value;
          }
      }

      /// <summary>
      /// The method loads the Control element into the control object.
      /// </summary>
      /// <param name="pControlElement">The control element contains all settings for all kind of control commands.</param>
      public void Load(XmlElement pControlElement)
      {
          // Only the three known elements are read. Any other child is ignored, and a flag that is
          // absent stays false.
          foreach (XmlNode node in pControlElement.ChildNodes)
          {
              if (node.NodeType == System.Xml.XmlNodeType.Element)
              {
                  string eName = ((XmlElement)node).Name;
                  switch (eName)
                  {
                      case "IsEcuResetAvailable":
                          // bool.Parse accepts only "True" or "False", in any case and with
                          // surrounding whitespace. Values such as "1" or "yes" throw a
                          // FormatException.
                          IsEcuResetAvailable = bool.Parse(node.InnerText);
                          break;
                      case "IsReferencePageAvailable":
                          IsReferencePageAvailable = bool.Parse(node.InnerText);
                          break;
                      case "IsWorkingPageAvailable":
                          IsWorkingPageAvailable = bool.Parse(node.InnerText);
                          break;
                      }
              }
          }

        }
    }
}
