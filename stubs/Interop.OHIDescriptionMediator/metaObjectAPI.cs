// Stand-in for OHIDescriptionMediator.metaObjectAPI (COM interop of the OHI description mediator). The framework
// only stores the host's instance and hands it on, so the stand-in holds no members.
namespace OHIDescriptionMediator
{
    public class metaObjectAPI
    {
    }
}
