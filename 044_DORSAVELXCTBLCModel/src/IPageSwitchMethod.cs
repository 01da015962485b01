/*
 * Page switch methods: supported versions, autostart behavior, mailbox, and the OCT, OMD and EBC
 * sub-objects.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IPageSwitchMethod
    {
        uint[] SupportedVersions { get; }

        IAutostartBehavior AutostartBehavior { get; }
        IPageSwitchMailbox PageSwitchMailbox { get; }
        IPsmOct OCT { get; }
        IPsmOmd OMD { get; }
        IPsmEbc EBC { get; }
    }
}
