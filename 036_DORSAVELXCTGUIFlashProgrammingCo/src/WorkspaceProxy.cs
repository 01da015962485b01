using System;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT.GUI.FlashProgramming.Controls
{
	/// <summary>
	/// Lazily resolves the workspace and caches it once it is found.
	/// </summary>
	internal class WorkspaceProxy
	{
		private static IWorkspace m_sWorkspace = null;

		internal static IWorkspace Workspace
		{
			get
			{
				if (m_sWorkspace == null)
				{
					try
					{
						m_sWorkspace = SAF.New<IWorkspace>("XCT.BLC.Workspace");
					}
					catch (Exception ex)
					{
						ServiceProxy.Logging.AddEntry(ex);
					}
				}
				return m_sWorkspace;
			}
		}
	}
}
