using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
	/// <summary>
	/// Represents a trigger of the configuration.
	/// </summary>
    public class Trigger : ITrigger
    {
        #region Methods
        private readonly int _hashCode;

        #region Member vars

        protected ulong m_id;
        protected readonly ModificationController m_modificationController;
        protected readonly ITriggers m_triggers;
        protected readonly IList<IConfigRaster> m_owners;

        #endregion

        #region Constructor
        public Trigger(uint id, ITriggers triggers)
        {
            // The hash is fixed to the object identity at construction so it stays stable when ID
            // changes, while Equals compares by ID. Two equal triggers can therefore have
            // different hashes, so hash-based collections treat them as distinct.
            _hashCode = base.GetHashCode();
            m_id = id;
            m_modificationController = new ModificationController();
            m_modificationController.Owner = this;
            m_triggers = triggers;
            m_owners = new List<IConfigRaster>();
        }

        #endregion

        #region Public interface

        #region API ITrigger
        public ITriggers Triggers
        {
            get { return m_triggers; }
        }

        public ulong ID
		{
			get { return m_id; }
			set 
			{
                // Modified is raised only on a real change.
                if (m_id != value)
                {
                    m_id = value;
                    m_modificationController.Modified = true;
                }
			}
		}

		public virtual void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
		{
			// nothing to do here, subclass has to overwrite this query if appropriate
		}

		// Function: RemoveOwner
		//
		// Purpose:  Removes owner from owner list
		//
		// Results:	void
		//
		public virtual void RemoveOwner(IConfigRaster owner)
		{
			m_owners.Remove(owner);
		}

		// Function: AddOwner
		//
		// Purpose:  Add an owning IConfigRaster, if not already in the list
		//
		// Results: void		
		//
		public virtual void AddOwner(IConfigRaster owner)
		{
			// Duplicate owners are ignored, so OwnerCount counts distinct rasters.
			if (!m_owners.Contains(owner))
			{
				this.m_owners.Add(owner);
			}
		}

		// Purpose:  Get flag, if the trigger has an owner
		//
		// Results: bool	
		//
		public virtual bool HasOwner
		{
			get { return m_owners.Count > 0; }
		}

        /// <summary>
        ///  Returns the first owner, or null if there is none.
        /// </summary>
		public virtual IConfigRaster Owner
		{
			get 
            {
                if (m_owners.Count > 0)
                {
                    // With several owners, the first one added is returned.
                    return m_owners[0];
                }
                return null;
            }
		}

		// Function: Name
		//
		// Purpose:  Get name dependant of type
		//
		public virtual string Name
		{
			get { return ""; }
		}

		public int OwnerCount 
        {
            get { return m_owners.Count; }
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override bool Equals(object obj)
        {
            ITrigger otherTrigger = obj as ITrigger;
            return (otherTrigger != null && this.ID == otherTrigger.ID);
        }

        #endregion

        #region API IModifiable
        public IModificationController ModificationController
        {
            get { return m_modificationController; }
        }
        #endregion

        #region API PerfIterator
        public static bool IsValidTriggerId(long value)
        {
            // Zero and 0xFFFFFFFF are rejected; trace trigger ids and event ids allow zero.
            return (value > 0 && value != 0xFFFFFFFF);
        }

        public static bool IsValidTraceTriggerId(long value)
        {
            return (value >= 0) && (value != 0xFFFFFFFF);
        }

        /// <summary>
        /// Determines whether an event exists or not.
        /// </summary>
        /// <param name="value">The input event ID.</param>
        /// <returns>true if the event exists, false otherwise.</returns>
        public static bool IsEventExisting(long value)
        {
            return (value >= 0) && (value != 0xFFFFFFFF);
        }

        /// <summary>
        /// Determines whether an event exists or not.
        /// </summary>
        /// <param name="value">The input event ID.</param>
        /// <returns>true if the event exists, false otherwise.</returns>
        public static bool IsEventExisting(ulong value)
        {
            // For ulong the test value >= 0 is always true, so only 0xFFFFFFFF is rejected.
            return (value >= 0) && (value != 0xFFFFFFFF);
        }
        #endregion

        #endregion


        #endregion
    }
}
