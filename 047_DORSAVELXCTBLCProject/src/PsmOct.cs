/*
 * Holds type, address and maximum length for a page switching method, each zero after
 * construction. A setter changes its field and sets the inherited Modified flag only on a real
 * change. The owning method is made the parent of the modification controller.
 */
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Page switching method information for the measurement via
   /// on-chip trace.
   /// </summary>
   public class PsmOct : Modifiable, IPsmOct
   {
      #region Member variables

      private uint type;
      private ulong address;
      private uint maxLength;
      private IPageSwitchMethod parent;

      #endregion

      #region Construction

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="parent">The page switching method that owns this page switching method.</param>
      public PsmOct(IPageSwitchMethod parent)
      {
         this.parent = parent;
         // The parent link is made in the constructor, before any setter can mark the object
         // modified.
         this.ModificationController.Parent = parent;
         // Zero is the starting value for all three settings, the same as the field defaults.
         type = 0;
         address = 0;
         maxLength = 0;
      }
      #endregion

      #region IPsmOct Members

      /// <see cref="IPsmOct.Type"/>
      public uint Type
      {
         get
         {
            return type;
         }
         set
         {
            if (type != value)
            {
               type = value;
               this.ModificationController.Modified = true;
            }
         }
      }


      /// <see cref="IPsmOct.Address"/>
      public ulong Address
      {
         get
         {
            return address;
         }
         set
         {
            if (address != value)
            {
               address = value;
               this.ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmOct.MaxLength"/>
      public uint MaxLength
      {
         get
         {
            return maxLength;
         }
         set
         {
            if (maxLength != value)
            {
               maxLength = value;
               this.ModificationController.Modified = true;
            }
         }
      }
      #endregion
   }
}
