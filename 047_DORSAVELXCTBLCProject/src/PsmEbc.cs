/*
 * Holds four numeric settings of a page switching method: version, CID, address and maximum
 * length, all zero at the start. Each setter stores the value and sets the inherited modification
 * controller's Modified flag only when the value really changes. Assigning the value a property
 * already holds leaves the modified state as it was.
 */
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Page switching method information for the measurement via
   /// enhanced basic communication.
   /// </summary>
   public class PsmEbc : Modifiable, IPsmEbc
   {
      #region Member variables

      private uint _version;
      private uint _cid;
      private ulong _address;
      private uint _maxLength;
      private IPageSwitchMethod _parent;

      #endregion

      #region Construction

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="parent">The page switching method that owns this page switching method.</param>
      public PsmEbc(IPageSwitchMethod parent)
      {
         _parent = parent;
         // The inherited modification controller takes the owning method as its parent. The stored
         // _parent field is not read anywhere else in this class.
         ModificationController.Parent = parent;
         // Setting these to zero matches the field defaults; these are the values until a setter
         // runs.
         _version = 0;
         _cid = 0;
         _address = 0;
         _maxLength = 0;
      }
      #endregion

      #region IPsmEbc Members

      /// <see cref="IPsmEbc.Version"/>
      public uint Version
      {
         get
         {
            return _version;
         }
         set
         {
            if (_version != value)
            {
               _version = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmEbc.CID"/>
      public uint CID
      {
         get
         {
            return _cid;
         }
         set
         {
            if (_cid != value)
            {
               _cid = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmEbc.Address"/>
      public ulong Address
      {
         get
         {
            return _address;
         }
         set
         {
            if (_address != value)
            {
               _address = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmEbc.MaxLength"/>
      public uint MaxLength
      {
         get
         {
            return _maxLength;
         }
         set
         {
            if (_maxLength != value)
            {
               _maxLength = value;
               ModificationController.Modified = true;
            }
         }
      }

      #endregion
   }
}
