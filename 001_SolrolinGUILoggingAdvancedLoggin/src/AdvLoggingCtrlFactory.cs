/*
 * Builds a logging control from extension-point parameters and child nodes. CreateInstance passes
 * the context-menu extension point to the new control and maps the log level text. It then copies
 * the tracker, service and entry-limit settings and adds one column for each usable child node
 * before marking the control initialized. The overload that takes arguments always throws, and
 * GetSingletonFactory wraps this factory in a SingletonDecorator.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;

using Solrolin.Framework.Core.Logging;

#endregion

namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// Factory Class for AdvLoggingCtrl
	/// </summary>
	[ExtensionPoint("AdvLogging")]
	public class AdvLoggingCtrlFactory : IClassFactory
	{
		[ExtensionPointParameter("LogLevel", IsRequired = false)]
		protected string ext_LogLevel = "";

		[ExtensionPointParameter("ObjectTrackers", IsRequired = false)]
		protected string ext_ObjectTrackers = "";

		[ExtensionPointParameter("LogServiceID", IsRequired = false)]
		protected string ext_LogServiceID = "Solrolin.Framework.Core.Logging";

		[ExtensionPointParameter("MaxLogEntries", IsRequired = false)]
		protected int ext_MaxLogEntries = Int32.MaxValue;

		[ExtensionPointParameter("ContextMenu", IsRequired = false)]
		protected string ext_ContextMenuExtensionPoint = "Application.GUI.Controls.AdvancedLoggingCtrl.ContextMenuManager";
		
		#region IClassFactory Members

		public AdvLoggingCtrlFactory()
		{
		}

		public object CreateInstance(IExtensionManagerNode pNode, ErrorPolicy errorPolicy)
		{
			IAdvLoggingCtrl newComp = new AdvLoggingCtrl(ext_ContextMenuExtensionPoint);

			// Matching ignores case, so "Warning" and "WARNING" both select ObserverDepth.Warning.
			// An empty or unknown value matches no case, and LogLevel is left as the new control
			// set it.
			switch(ext_LogLevel.ToLowerInvariant())
			{
				case "debug":
					newComp.LogLevel = ObserverDepth.Debug;
					break;
				case "info":
					newComp.LogLevel = ObserverDepth.Info;
					break;
				case "warning":
					newComp.LogLevel = ObserverDepth.Warning;
					break;
				case "error":
					newComp.LogLevel = ObserverDepth.Error;
					break;
			}

			newComp.ObjectTrackerExtensionPoint = ext_ObjectTrackers;
			newComp.LogServiceID = ext_LogServiceID;
			newComp.MaxLogEntries = ext_MaxLogEntries;

			//Create column collection from sub-nodes
			OrderedItemOrderSolver solver = new OrderedItemOrderSolver();
			// Columns are added in the order in which the solver returns the child nodes.
			IList<IExtensionManagerNode> sortedColNodes = solver.Solve(pNode);

			for (int i = 0; i < sortedColNodes.Count; i++)
			{
				// Each child is created with ErrorPolicy.Log. A child that returns null or an
				// object other than IAdvLoggingCtrlColumn becomes null here and adds no column.
				IAdvLoggingCtrlColumn col = sortedColNodes[i].CreateInstance(ErrorPolicy.Log) as IAdvLoggingCtrlColumn;

				if (col != null)
				{
					newComp.AddColumn(col.ColType, col.VisibleName, col.ColWidth, col.LogAttributeName, col.IsDefaultColumn);
				}
			}

			// Set only after all settings and columns have been applied.
			newComp.Initialized = true;

			return newComp;
		}

		public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
		{
			throw new System.InvalidOperationException();
		}

		public IClassFactory GetSingletonFactory()
		{
			return new SingletonDecorator(this);
		}

		#endregion
	}
}
