using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Passes modified state on to the Owner and Parent; OnModifiedEventHandler is raised on every
    /// assignment, and OnModifiedChangedEventHandler only when the flag actually flips.
    /// </summary>
    public interface IModificationController
    {
        event EventHandler                      OnModifiedChangedEventHandler;       // is triggered if the value actually changed between true and false
        event ModificationEventHandler          OnModifiedEventHandler;              // is triggered every time an assignment occours

        IModifiable                             Owner { get; set; }                  // an asynchronous modifiable must not process events raized by "Parent"
        IModifiable                             Parent { get; set; }                 // if the a modifiable implements a Controler for containing modifiables "Owner" should be this.
                                                                                     // if a Modifiable shares a Controler with every contained Modifiable "Owner" should be null.

        bool                                    Modified { get; set; }               // is true if one of the following is modified Owner, Parent, Modifications

        IList<IModifiable>                      Modifications{ get; }                // is a List of Modifiables which triggers Notification up to Owner and Parent
                                                                                      
        /// <summary>
        /// BeginModification and EndModification should be paired so that a batch of changes is
        /// grouped.
        /// </summary>
        void                                    BeginModification();
        void                                    EndModification();

        void                                    RaiseModifiedChangedEvent();
        void                                    RaiseModifiedEvent();
    }
}
