/*
 * Common lookup for the attribute and category tables: identifier in, display label out.
 */
namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    public interface ILabelTable
    {
        string GetLabel(string identifier);
    }
}
