using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Represents an item to be placed in the check box form as a check box.
    /// </summary>
    public class CheckBoxItem : ICheckBoxItem
    {
        public ICheckBoxItem Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only and created with the item, so it is never null; children are added to this
        /// list.
        /// </summary>
        public IList<ICheckBoxItem> SubItems
        {
            get
            {
                return this._subItems;
            }
        }

        /// <summary>
        /// Gets or sets the checked status.
        /// </summary>
        public Boolean Checked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the item text.
        /// </summary>
        public String Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the enabled status.
        /// </summary>
        public Boolean Enabled
        {
            // Defaults to false, so an item created directly starts disabled unless Enabled is
            // set.
            get;
            set;
        }

        #region private data structure

        private List<ICheckBoxItem> _subItems = new List<ICheckBoxItem>();

        #endregion
    }
}
