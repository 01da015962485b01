/*
 * Creates a reference to a menu bar for a 'SfMenuBarRef' extension point by passing the configured
 * 'bar' name to a Reflector bound to SfMenuBarReference in SyncFusionUI.dll. Only that name is
 * used, and the extension node is not read. Under ErrorPolicy.Throw failures are rethrown wrapped
 * in a FrameworkException; otherwise they are logged and null is returned.
 */
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;
using System.Diagnostics.CodeAnalysis;
using Solrolin.Framework.Base;
using System.Reflection;
using System.IO;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// A factory for 'SfMenuBarRef' extension points.
	/// </summary>
	[ExtensionPoint( "SfMenuBarRef" )]
	public class SfMenuBarReferenceFactory : ISfMenuBarReferenceFactory
	{
		#region Fields

		/// <summary>
		/// This is the required name of the referenced bar and the only value handed to the created
		/// reference.
		/// </summary>
		[ExtensionPointParameter("bar", IsRequired = true)]
		private string m_menuBar = "";

		/// <summary>
		/// The first constructed instance sets this field, and all later ones reuse it, because the
		/// constructor assigns it only while it is null.
		/// </summary>
		private static Reflector s_reflector;
		
		#endregion

		#region Constructors and Destructor
		
		/// <summary>
		/// Creates an <c>SfMenuBarReferenceFactory</c>.
		/// </summary>
		public SfMenuBarReferenceFactory()
		{
			if( s_reflector == null )
			{
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
					"Solrolin.Framework.Core.GAL.SyncFusionUI.SfMenuBarReference" );
			}
		}
		
		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		public object CreateInstance( IExtensionManagerNode node,
												 ErrorPolicy errorPolicy )
		{
			try
			{
				return s_reflector.CreateInstance( m_menuBar );
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfMenuBarReferenceFactory.CreateInstance'.", "See inner exception", ex );
				}
				else
				{
					DefaultApplicationLog.AddEntry( ex );
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,object[],ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// This method is not implemented for 'SfMenuBarRef' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			// Only the overload without arguments can build a reference; this one always throws.
			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// See <see cref="IClassFactory.GetSingletonFactory"/>.
		/// </summary>
		public IClassFactory GetSingletonFactory()
		{
			return new SingletonDecorator( this );
		}
		
		#endregion
	}
}
