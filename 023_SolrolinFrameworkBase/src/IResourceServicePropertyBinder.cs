/*
 * Declares one operation that ties a resource service to a single named property of a property
 * set.
 */
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.PropertyService;

namespace Solrolin.Framework.Base
{
	public interface IResourceServicePropertyBinder
	{
		void Bind(IResourceService resourceService, IPropertySet propertySet, string propertyName);
	}
}
