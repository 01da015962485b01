using System;
using System.Collections.Generic;
using Solrolin.Framework.Services.ResourceService;

namespace FunctionLibrary
{
  /// <summary>
  /// Returns string resources for a given resource template and resource ids. The wildcard {0} is replaced by the resource id.
  /// </summary>
  /// <example>
  /// new StringResourceHandler("SOME_NAMESPACE.{0}", resourceService);
  /// handler.LoadString("ResourceId");
  /// </example>
  public class StringResourceHandler
  {
    private readonly string _resourceStringTemplate;
    private readonly IResourceService _resourceService;

    public StringResourceHandler(string resourceStringTemplate, IResourceService resourceService)
    {
      _resourceStringTemplate = resourceStringTemplate;
      _resourceService = resourceService;
    }

    public string LoadString(string resourceId)
    {
      // Braces in the template other than {0} must be doubled, or Format throws.
      return _resourceService.LoadString(string.Format(_resourceStringTemplate, resourceId));
    }

    public string[] LoadStringList(string[] resourceIds)
    {
      var texts = new List<string>();
      
      // Output order matches input order.
      foreach (var resourceId in resourceIds)
      {
        texts.Add(LoadString(resourceId));
      }

      return texts.ToArray();
    }

    public string[] LoadStringList(Type type)
    {
      // Uses the enum member names as ids, ordered by their underlying values as Enum.GetNames
      // returns them.
      return LoadStringList(Enum.GetNames(type));
    }
  }
}
