/*
 * Keeps a resource service's culture in step with one property. Once bound, it listens for
 * property changes and hands the new value of the named key to SetCultureInfo. When the resource
 * service signals ServiceDownEvent, both subscriptions are dropped. Bind first unsubscribes from
 * any earlier pair and only then stores and subscribes to the new one, so rebinding does not leave
 * a second set of handlers attached.
 */
using System;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.PropertyService;
using Solrolin.Framework.Core.SAL;

namespace Solrolin.Framework.Base
{
	internal class ResourceServicePropertyBinder : IResourceServicePropertyBinder
	{
		private IResourceService			m_resourceService = null;
		private IPropertySet				m_propertySet = null;
		private string						m_propertyName = null;
		/// <summary>
		/// The delegates are stored so that Disconnect removes exactly the instances that were
		/// added; null means not subscribed.
		/// </summary>
		private PropertyChangedEventHandler m_propertyChangedEventHandler;
		private ServiceDownEventHandler		m_serviceDownEventHandler;

		public ResourceServicePropertyBinder()
		{
		}

		~ResourceServicePropertyBinder()
		{
			Disconnect();
		}

		private void Disconnect()
		{
			if ( m_propertyChangedEventHandler != null )
			{
				m_propertySet.PropertyChangedEvent -= m_propertyChangedEventHandler;
			}
			if ( m_serviceDownEventHandler != null )
			{
				m_resourceService.ServiceDownEvent -= m_serviceDownEventHandler;
			}
			m_propertyChangedEventHandler = null;
			m_serviceDownEventHandler = null;
		}

		private void Connect()
		{
			m_propertyChangedEventHandler = new PropertyChangedEventHandler(OnPropertyChanged);
			m_serviceDownEventHandler = new ServiceDownEventHandler(OnServiceDown);
			m_propertySet.PropertyChangedEvent += m_propertyChangedEventHandler;
			m_resourceService.ServiceDownEvent += m_serviceDownEventHandler;
		}

		private void OnPropertyChanged(string key, object oldValue, object newValue)
		{
			// Changes to other keys of the same set are ignored.
			if ( key.Equals(m_propertyName) )
			{
				// A value that is not a string reaches SetCultureInfo as null through the as cast.
				m_resourceService.SetCultureInfo(newValue as string);
			}
		}

		private void OnServiceDown(IService service)
		{
			Disconnect();
		}

		#region IResourceServicePropertyBinder Members
		
		public void Bind(IResourceService resourceService, IPropertySet propertySet, string propertyName)
		{
			Disconnect();
			m_resourceService = resourceService;
			m_propertySet = propertySet;
			m_propertyName = propertyName;
			Connect();			
		}

		#endregion

	}
}
