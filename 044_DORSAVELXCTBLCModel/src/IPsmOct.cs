/*
 * Read-only availability flag of the OCT page switch method.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IPsmOct
    {
        bool IsAvailable { get; }
    }
}
