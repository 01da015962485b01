/*
 * Builds a combo-box menu bar item for a 'SfComboBoxMenuItem' extension point. CreateInstance
 * loads the command type from the configured assembly, copies the inherited menu item parameters
 * and the shortcut into an SfMenuBarItemCreationContext, and has the shared Reflector create the
 * item from it. A non-null command is then linked back to the created item. Failures are either
 * rethrown wrapped in a FrameworkException or logged, depending on the ErrorPolicy.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Base;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Reflection;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.ExceptionHandling;
using System.Reflection;
using System.IO;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// A factory for 'SfComboBoxMenuItem' extension points.
	/// </summary>
	[ExtensionPoint( "SfComboBoxMenuItem" )]
	public class SfComboBoxMenuItemFactory : SfAbstractMenuItemFactory, ISfMenuBarItemFactory
	{
		#region Fields

		/// <summary>
		/// The first instance constructed creates this Reflector, bound to SfComboBoxMenuBarItem in
		/// SyncFusionUI.dll, and all later instances of this class reuse it.
		/// </summary>
		private static Reflector s_reflector;

		[ExtensionPointParameter("assembly", IsRequired = true)]
		private string m_assembly = "";
		
		[ExtensionPointParameter("command", IsRequired = true)]
		private string m_command = "";
		
		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Sets up an new instance of <see cref="SfComboBoxMenuItemFactory"/>.
		/// </summary>
		public SfComboBoxMenuItemFactory()
		{
			if( s_reflector == null )
			{
                // The DLL is looked up in the directory of the executing assembly, not in the
                // working directory.
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
					"Solrolin.Framework.Core.GAL.SyncFusionUI.SfComboBoxMenuBarItem" );
			}
		}

		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// Creates a <b>SfComboBoxMenuBarItem</b>.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			try
			{	
				// The `as` cast turns a command that lacks IMenuCommandEx into null instead of an
				// exception, so the policy check below decides what happens.
				IMenuCommandEx command = Reflector.CreateInstance( m_assembly, m_command ) as IMenuCommandEx;
				if( command == null && errorPolicy == ErrorPolicy.Throw )
				{
					// This is thrown inside the try, so the catch below wraps it again as the
					// inner exception of the generic FrameworkException.
					throw new FrameworkException(
						"'IMenuCommandEx' not supported",
						String.Format( CultureInfo.InvariantCulture, "The specified command object does not support the 'IMenuCommand' interface.\r\nType: {0}\r\nAssembly: {1}", m_command, m_assembly ),
						"*) Fix the plugin configuration.\r\n*) Correct your command implementation." );
				}
				SfMenuBarItemCreationContext ctx = new SfMenuBarItemCreationContext();
				ctx.Id = this.Id;
				ctx.Category = this.Category;
				ctx.Label = this.Label;
				ctx.Tooltip = this.Tooltip;
				ctx.Shortcut = this.m_strShortcut;
				ctx.Command = command;
				ctx.Icon = this.Icon;
				ctx.Enabled = this.Enabled;
				ctx.Customizable = this.Customizable;
				ISfMenuBarItem menuItem = s_reflector.CreateInstance( ctx ) as ISfMenuBarItem;
				// Under a non-throwing policy the command may be null. The item is still created
				// and returned in that case, just without a command link.
				if( command != null )
				{
					command.SetMenuItem( menuItem );
				}
				return menuItem;
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfMenuItemFactory.CreateInstance'.", "See inner exception", ex );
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
		/// This method is not implemented for 'SfComboBoxMenuItem' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			throw new InvalidOperationException();
		}

		#endregion
	}
}
