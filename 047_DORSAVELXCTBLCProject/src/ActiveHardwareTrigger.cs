using System;
using System.Collections.Generic;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Class grouping all trigger attributes of one trigger.
    /// </summary>
    public class ActiveHardwareTrigger : Modifiable, IActiveHardwareTrigger
    {
        #region Member
        private ulong number;
        private ETriggerType trgType;
        private string errorMessage;
        /// <summary>
        /// -1 means no ECU Id. Populate and ExtractData use it to decide whether the ECU_ID element
        /// exists.
        /// </summary>
        private long ecuId = -1;
        /// <summary>
        /// A rule can use the same trigger on several rasters; AddOwner keeps this list free of
        /// duplicates.
        /// </summary>
        private List<IConfigRaster> owners = new List<IConfigRaster>();
        #endregion

        #region Constructors
        public ActiveHardwareTrigger(IModifiable parent) : this(parent, 0)
        { }

        public ActiveHardwareTrigger(IModifiable parent, ulong number) : this(parent, number, ETriggerType.RisingEdge)
        { }


        public ActiveHardwareTrigger(IModifiable parent, ulong number, ETriggerType type)
        {
            ModificationController.Parent = parent;
            ModificationController.Owner = this;

            this.number = number;
            this.trgType = type;
        }
        #endregion

        #region Events
        // This event is fired after the trigger type is changed. All listeners who
        // handle the event get the changed ActiveHardware trigger as parameter.
        public event ActiveHardwareTriggerEventHandler AfterTriggerTypeChanged;
        #endregion
        #region IActiveHardwareTrigger Members

        /// <summary>Trigger Number</summary>
        public ulong Number
        {
            get { return number; }
            set
            {
                // Assigning the same value leaves the modified flag untouched, so reloads do not
                // mark the project dirty.
                if (number != value)
                {
                    number = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>Trigger type: Rising or Falling Edge</summary>
        public ETriggerType TriggerType
        {
            get { return trgType; }
            set
            {
                if (trgType != value)
                {
                    trgType = value;
                    ModificationController.Modified = true;
                    // fire event
                    if (AfterTriggerTypeChanged != null)
                    {
                        // Listeners run after the value and the modified flag have been updated,
                        // so they see the new type.
                        AfterTriggerTypeChanged( this );
                    }    
                }
            }
        }

        /// <summary>ECU Id. The ECU Id is a selection identifying certain hardware which reads the trigger input line.
        /// If no ECU Id is configured, this value is -1 </summary>
        public long EcuId
        {
            get { return ecuId; }
            set
            {
                if (ecuId != value)
                {
                    ecuId = value;
                    ModificationController.Modified 
                        = true;
                }
            }
        }

        /// <summary>
        /// Is Trigger valid or not
        /// </summary>
        public bool Valid { get { return ( null == errorMessage ); } }


        /// <summary>
        /// Error message set from outside
        /// </summary>
        public string ErrorMessage 
        {
            get 
            {
                return errorMessage; 
            }
            set 
            {
                errorMessage = value; 
            }
        }

        /// <summary>Array with all the configuration rasters on which this active hardware is configured</summary>
        public IConfigRaster[] OwningRasters { get { return owners.ToArray(); } }

        /// <summary>Add one raster as owner</summary>
        public void AddOwner(IConfigRaster owner)
        {
            if (!owners.Contains(owner))
            {
                owners.Add(owner);
            }
        }

        /// <summary>Remove one raster from the owner list. return true if the raster was removed</summary>
        public bool RemoveOwner(IConfigRaster owner)
        {
            return owners.Remove(owner);
        }

        #endregion

        #region internal Methods

        /// <summary>
        /// Writes the fields directly rather than through the setters, so loading neither sets
        /// Modified nor fires AfterTriggerTypeChanged.
        /// </summary>
        public void Populate(TP_BLOBTRIGGER_CFGTRIGGER trigger)
        {
            number = trigger.TRIGGER_NUMBER;
            // Any type other than DIRECT is read as FallingEdge.
            trgType = (trigger.TRIGGER_TYPE == triggerType.DIRECT ? ETriggerType.RisingEdge :
                                                                                     ETriggerType.FallingEdge);
            ecuId = -1;

            if (trigger.ECU_ID != null)
            {
                // An ECU_ID_VALUE above long.MaxValue wraps to a negative id, and a value that
                // wraps to -1 would read as "no ECU Id".
                ecuId = (long)trigger.ECU_ID.ECU_ID_VALUE;
            }
        }

        public void ExtractData(TP_BLOBTRIGGER_CFGTRIGGER trigger)
        {
            trigger.TRIGGER_NUMBER = number;
            trigger.TRIGGER_TYPE = (trgType == ETriggerType.RisingEdge ? triggerType.DIRECT :
                                                                                triggerType.INDIRECT);
            // Without an ECU Id nothing is written, so an ECU_ID element already on the target
            // object is left as it was.
            if (ecuId != -1)
            {
                trigger.ECU_ID = new TP_BLOBTRIGGER_CFGTRIGGERECU_ID();
                trigger.ECU_ID.ECU_ID_VALUE = (ulong)ecuId;
            }
        }
        #endregion
        #region IComparable

        /// <summary>
        /// Compares the current active hardware trigger to another IActiveHardware object
        /// </summary>
        /// <param name="obj">The other object to compare the current one to</param>
        /// <returns>
        /// Returns "0" if both active hardware triggers are equal.
        /// Returns "-1" if both triggers are different, but the number of the current
        ///  trigger is smaller than the number of the compared trigger
        /// Returns "1" if both triggers are different, and the number of the current
        ///  trigger is bigger than the number of the compared trigger
        /// </returns>
        public int CompareTo(Object obj)
        {
            if (null == obj)
                return 1;

            IActiveHardwareTrigger othertrigger = obj as IActiveHardwareTrigger;
            if (null != othertrigger)
            {
                // Orders only by trigger number; a matching number gives 0 even if type or ECU Id
                // differ.
                return Number.CompareTo(othertrigger.Number);
            }
            // Non-trigger objects throw instead of returning an order, so mixed collections cannot
            // be sorted.
            throw new ArgumentException("Object is not a IActiveHardwareTrigger");
        }

        #endregion

    }
}
