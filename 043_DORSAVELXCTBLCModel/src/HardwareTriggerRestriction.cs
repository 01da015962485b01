/*
 * Reads one hardware-trigger restriction: a constraint key and value from a ConstraintFeature
 * child, plus the available triggers. Load hands those to the AvailableTriggers object created
 * with the instance. Both name checks run on every child, so the children may appear in any order.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   public class HardwareTriggerRestriction : IHardwareTriggerRestriction
   {
      private string constraintKey;
      private string constraintValue;
      private AvailableTriggers availableTriggers = new AvailableTriggers();

      public string ConstraintKey
      {
         get
         {
            return constraintKey;
         }
         set
         {
            constraintKey = value;
         }
      }

      public string ConstraintValue
      {
         get
         {
            return constraintValue;
         }
         set
         {
            constraintValue = value;
         }
      }

      public IAvailableTriggers AvailableTriggers
      {
         get
         {
            return availableTriggers;
         }
      }

      public void Load(XmlElement element)
      {
         foreach (XmlNode child in element.ChildNodes)
         {
            string childName = child.Name;
            if (childName == "AvailableTriggers")
            {
               // A second AvailableTriggers child is loaded into the same object rather than into
               // a new one.
               availableTriggers.Load(child as XmlElement);
            }
            if (childName == "ConstraintFeature")
            {
               foreach (XmlNode constraintChild in child.ChildNodes)
               {
                  // This local shadows the field, hence the this. on the assignments below. It
                  // holds the child's element name, not the key text.
                  string constraintKey = constraintChild.Name;
                  if (constraintKey == "Key")
                  {
                     this.constraintKey = constraintChild.InnerText;
                  }
                  if (constraintKey == "Value")
                  {
                     this.constraintValue = constraintChild.InnerText;
                  }
               }
            }
         }
      }
   }
}
