/*
 * Holds the settings of a page switching method: version, CID, address, maximum length and
 * NumberOfEmuHandles, all zero after construction. Each setter stores the value and sets the
 * inherited Modified flag only when the value differs from the current one. The owning method
 * becomes the parent of the modification controller.
 */
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Page switching method information for the measurement via
   /// omd
   /// </summary>
   public class PsmOmd : Modifiable, IPsmOmd
   {
      #region Member variables

      private uint version;
      private uint cid;
      private ulong address;
      private uint maxLength;
      private uint numberOfEmuHandles;
      private IPageSwitchMethod parent;

      #endregion

      #region Construction

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="parent">The page switching method that owns this page switching method.</param>
      public PsmOmd(IPageSwitchMethod parent)
      {
         this.parent = parent;
         // This is set before any setter runs, so every Modified flag raised later goes to a
         // controller that already has its parent.
         ModificationController.Parent = parent;
         version = 0;
         cid = 0;
         address = 0;
         maxLength = 0;
         // All five values start at zero, the same as the field defaults, so a zero read back
         // cannot be told apart from a value that was never set.
         numberOfEmuHandles = 0;
      }
      #endregion

      #region IPsmOmd Members

      /// <see cref="IPsmOmd.Version"/>
      public uint Version
      {
         get
         {
            return version;
         }
         set
         {
            if (version != value)
            {
               version = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmOmd.CID"/>
      public uint CID
      {
         get
         {
            return cid;
         }
         set
         {
            if (cid != value)
            {
               cid = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmOmd.Address"/>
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
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmOmd.MaxLength"/>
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
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmOmd.NumberOfEmuHandles"/>
      public uint NumberOfEmuHandles
      {
         get
         {
            return numberOfEmuHandles;
         }
         set
         {
            // Only a real change marks the object modified. Assigning the current count again
            // leaves the modified state as it was.
            if (numberOfEmuHandles != value)
            {
               numberOfEmuHandles = value;
               ModificationController.Modified = true;
            }
         }
      }

      #endregion
   }
}
