/*
 * Declares a settable identifier and display name; IConfiguration, IDevice and IModel all inherit
 * it.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IIdentifiable
    {
        string Identifier { get; set; }
        string Name { get; set; }
    }
}
