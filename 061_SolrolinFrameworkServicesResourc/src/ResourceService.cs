/*
 * Finds texts and images by key in the resources the loaded plug-ins name. The first lookup after
 * a plug-in was loaded turns each of its resource entries into one or more ResourceManager
 * objects. Every lookup calls GetResourceManagers, which reads only plug-ins not read before, then
 * asks the managers in order and returns the first non-null value for the current culture. On
 * application shutdown the service raises its shutdown event, unsubscribes, releases the managers'
 * resources and raises its down event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.SAL;

namespace Solrolin.Framework.Services.ResourceService
{
	/// <summary>
	/// The resource service ("Framework.Services.ResourceService"). It serves the resources each
	/// loaded plug-in names in its description: <c>&lt;Resource location="X.dll"/&gt;</c> is an
	/// assembly whose resources (those its Base hints name, else all of them) are read, a location
	/// ending in ".resources" is a resource file beside its culture files (Name.de-DE.resources).
	/// A relative location is taken from the application root directory. The first resource
	/// that holds a key serves it, in the order the plug-ins were loaded.
	/// </summary>
	public class ResourceService : IResourceService
	{
		/// <summary>
		/// Kept so the same delegate can be removed on shutdown. It is nulled afterwards so a
		/// second call does not unsubscribe twice.
		/// </summary>
		private ApplicationDownEventHandler m_applicationDownEventHandler;
		private List<ResourceManager> m_resourceManagers = new List<ResourceManager>();
		/// <summary>The plug-ins are only ever appended, so the ones read are the first ones.</summary>
		private int m_readPluginCount;
		/// <summary>
		/// Captured at construction and changed only through SetCultureInfo.
		/// </summary>
		private CultureInfo m_culture = CultureInfo.CurrentUICulture;

		public ResourceService()
		{
			m_applicationDownEventHandler = new ApplicationDownEventHandler(OnApplicationDownEvent);
			FrameworkApplication.Instance.ApplicationDownEvent += m_applicationDownEventHandler;
		}

		#region Service events
		public event ServiceShutdownEventHandler ServiceShutdownEvent;
		public event ServiceDownEventHandler ServiceDownEvent;

		private void OnApplicationDownEvent()
		{
			if (ServiceShutdownEvent != null)
			{
				ServiceShutdownEvent(this);
			}
			if (m_applicationDownEventHandler != null)
			{
				FrameworkApplication.Instance.ApplicationDownEvent -= m_applicationDownEventHandler;
				m_applicationDownEventHandler = null;
			}
			foreach (ResourceManager manager in m_resourceManagers)
			{
				manager.ReleaseAllResources();
			}
			if (ServiceDownEvent != null)
			{
				ServiceDownEvent(this);
			}
		}
		#endregion

		#region IResourceService
		/// <summary>
		/// A culture name .NET does not know makes the CultureInfo constructor throw, which leaves
		/// the previous culture in place.
		/// </summary>
		public void SetCultureInfo(string cultureName)
		{
			m_culture = new CultureInfo(cultureName);
		}

		public string LoadString(string resourceId)
		{
			foreach (ResourceManager manager in GetResourceManagers())
			{
				string value = manager.GetString(resourceId, m_culture);
				if (value != null)
				{
					return value;
				}
			}
			return null;
		}

		public Bitmap LoadBitmap(string resourceId)
		{
			object value = LoadObject(resourceId);
			// Bitmap is tested before Image because every Bitmap is also an Image. Other images
			// are copied into a new Bitmap, and byte arrays are decoded from a stream.
			if (value is Bitmap)
			{
				return (Bitmap)value;
			}
			if (value is Image)
			{
				return new Bitmap((Image)value);
			}
			if (value is Icon)
			{
				return ((Icon)value).ToBitmap();
			}
			if (value is byte[])
			{
				return new Bitmap(new MemoryStream((byte[])value));
			}
			return null;
		}

		public Icon LoadIcon(string resourceId)
		{
			object value = LoadObject(resourceId);
			if (value is Icon)
			{
				return (Icon)value;
			}
			if (value is byte[])
			{
				return new Icon(new MemoryStream((byte[])value));
			}
			if (value is Bitmap)
			{
				// The bitmap becomes an icon through a GDI icon handle made from it.
				return Icon.FromHandle(((Bitmap)value).GetHicon());
			}
			return null;
		}
		#endregion

		#region Implementation
		private object LoadObject(string resourceId)
		{
			foreach (ResourceManager manager in GetResourceManagers())
			{
				object value = manager.GetObject(resourceId, m_culture);
				if (value != null)
				{
					return value;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the resources of plug-ins loaded since the last call.
		/// </summary>
		private List<ResourceManager> GetResourceManagers()
		{
			lock (m_resourceManagers)
			{
				List<IPlugin>.Enumerator plugins = FrameworkApplication.Instance.GetExtensionManager().Plugins;
				int index = 0;
				while (plugins.MoveNext())
				{
					IPlugin plugin = plugins.Current;
					// Plug-ins up to m_readPluginCount were read by an earlier call. For example,
					// with 3 read and 5 loaded, the first 3 are skipped and the last 2 are read.
					if (index++ < m_readPluginCount)
					{
						continue;
					}
					// The plug-in is counted as read before its resources are added, so a plug-in
					// with a failing resource is not tried again. The failure is logged, and the
					// plug-in's other resources still load.
					m_readPluginCount = index;
					if (plugin.Resources == null)
					{
						continue;
					}
					foreach (IResource resource in plugin.Resources)
					{
						try
						{
							AddResource(resource);
						}
						catch (Exception ex)
						{
							DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "ResourceService: failed to read the resource '{0}' of plugin '{1}': {2}", resource.Location, plugin.Name, ex.Message), MessageType.Error);
						}
					}
				}
				return m_resourceManagers;
			}
		}

		private void AddResource(IResource resource)
		{
			string location = resource.Location;
			if (!Path.IsPathRooted(location))
			{
				// For example, "res\Texts.resources" becomes a full path under the application
				// root directory.
				location = Path.Combine(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory), location);
			}
			location = Path.GetFullPath(location);

			if (string.Compare(Path.GetExtension(location), ".resources", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (!File.Exists(location))
				{
					throw new FileNotFoundException("Resource file not found.", location);
				}
				// The base name is the file name without its extension, so for Texts.resources the
				// manager also finds culture files such as Texts.de-DE.resources in the same
				// directory.
				m_resourceManagers.Add(ResourceManager.CreateFileBasedResourceManager(Path.GetFileNameWithoutExtension(location), Path.GetDirectoryName(location), null));
				return;
			}

			Assembly assembly = Assembly.LoadFrom(location);
			List<string> baseNames = new List<string>();
			if (resource.Hints != null)
			{
				foreach (Hint hint in resource.Hints)
				{
					if (!baseNames.Contains(hint.BaseName))
					{
						baseNames.Add(hint.BaseName);
					}
				}
			}
			// Without hints, every manifest resource ending in ".resources" (case-sensitive) is
			// used with that suffix stripped. For example, "Plugin.Strings.resources" gives the
			// base name "Plugin.Strings".
			if (baseNames.Count == 0)
			{
				foreach (string name in assembly.GetManifestResourceNames())
				{
					if (name.EndsWith(".resources", StringComparison.Ordinal))
					{
						baseNames.Add(name.Substring(0, name.Length - ".resources".Length));
					}
				}
			}
			foreach (string baseName in baseNames)
			{
				m_resourceManagers.Add(new ResourceManager(baseName, assembly));
			}
		}
		#endregion
	}
}
