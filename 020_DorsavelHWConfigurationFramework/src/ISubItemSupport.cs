/*
 * Parent and child tree of hardware items, where children are added by meta-object GUID, removed
 * by instance, and each child holds a settable parent.
 */
using System;

namespace Dorsavel.HWConfiguration.Framework
{
    public interface ISubItemSupport
    {
        IHWItem[] SubItems
        {
            get;
        }

        IHWItem ParentItem
        {
            get;
            set;
        }

        IHWItem AddSubItem(Guid metaObjectId);

        bool RemoveSubItem(IHWItem childHWItem);


    }
}
