/*
 * Contract for checking a data model XML against dependencies, either for one changed XPath value
 * or for the whole model, returning suggested changes and visualization updates through ref
 * parameters.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    public interface IDependencyController
    {
        string LastErrorMessage { get; }

        IHWItem Initializer { get; }

        bool CheckValue(
            string dataModelXml,
            string xPath,
            string oldValue,            
            ref ISuggestChanges suggestedChanges,
            ref IVisualizationMediator visMediator);

        bool CheckDataModel(string dataModelXml,            
            ref ISuggestChanges suggestedChanges,
            ref IVisualizationMediator visMediator);
    }
}
