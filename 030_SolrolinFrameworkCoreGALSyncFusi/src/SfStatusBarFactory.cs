/*
 * Creates a status bar control from SyncFusionUI.dll and applies optional anchor, dock and size
 * settings. It then fills the control's panels from the node's child extensions, which
 * OrderedItemOrderSolver puts in order and which are created with the same error policy. Anchor
 * and dock errors are logged and skipped, while any other failure follows the error policy.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;

using Syncfusion.Windows.Forms.Tools;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[ExtensionPoint("SfStatusBar")]
	public class SfStatusBarFactory : SfAbstractOrderedItemFactory, ISfControlFactory
	{
		private static Reflector s_reflector;

		[ExtensionPointParameter("dock")]
		private string m_dock = "";
		[ExtensionPointParameter("anchors")]
		private string m_anchors = "";
		/// <summary>
		/// -1 leaves the control's width unchanged. SetSize applies any value from 0 up.
		/// </summary>
		[ExtensionPointParameter("width")]
		private int m_width = -1;
		[ExtensionPointParameter("height")]
		private int m_height = -1;

		public SfStatusBarFactory()
		{
			if (s_reflector == null)
			{
				s_reflector = new Reflector(System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(
						System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll")
							, "Solrolin.Framework.Core.GAL.SyncFusionUI.SfStatusBar");
			}
		}

		private static void CreateChildren(Control parent, IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			OrderedItemOrderSolver solver = new OrderedItemOrderSolver();
			IList<IExtensionManagerNode> children = solver.Solve(node);
			ArrayList arrayListPanelItems = new ArrayList();
			for (int i = 0; i < children.Count; i++)
			{
				// Each child uses its own class factory. A child that fails under a non-Throw
				// policy yields null, and the type test below drops it, as it drops any non-panel
				// result.
				object child = children[i].ClassFactory.CreateInstance(children[i], errorPolicy);
				if (child is StatusBarAdvPanel)
				{
					arrayListPanelItems.Add((StatusBarAdvPanel)child);
				}
			}

			((StatusBarAdv)parent).Panels = (StatusBarAdvPanel[])arrayListPanelItems.ToArray(typeof(StatusBarAdvPanel));
		}

		private void SetAnchorStyles(Control control)
		{
			try
			{
				if (!string.IsNullOrEmpty(m_anchors))
					control.Anchor = (AnchorStyles)Enum.Parse(typeof(AnchorStyles), m_anchors, true);
			}
			catch (Exception e)
			{
				DefaultApplicationLog.AddEntry(e);
			}
		}

		private void SetDockStyle(Control control)
		{
			try
			{
				if (!string.IsNullOrEmpty(m_dock))
					control.Dock = (DockStyle)Enum.Parse(typeof(DockStyle), m_dock, true);
			}
			catch (Exception e)
			{
				DefaultApplicationLog.AddEntry(e);
			}
		}

		private void SetSize(Control control)
		{
			if (m_width >= 0)
				control.Width = m_width;

			if (m_height >= 0)
				control.Height = m_height;
		}

		public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			try
			{
				StatusBarAdv status = (StatusBarAdv)s_reflector.CreateInstance();
				// A null result reaches this check because the cast passes null through. The
				// FrameworkException thrown here is caught below and, under Throw, wrapped again.
				if (status == null)
				{
					throw new FrameworkException("Object instance is not a StatusBarAdv."
																			, "An object created by the 'SfStatusBarFactory' must be derived from 'Syncfusion.Windows.Forms.Tools.StatusBarAdv'."
																			, "*) Revise the plugin configuration.");
				}

				SetAnchorStyles(status);
				// Dock is set after Anchor. WinForms keeps only whichever of the two was set last,
				// so a configured dock wins over configured anchors.
				SetDockStyle(status);
				SetSize(status);

				CreateChildren(status, node, errorPolicy);

				return status;
			}
			catch (Exception e)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw new FrameworkException("Failed to create object", "Exception caught in 'SfStatusBarFactory.CreateInstance'.", "See inner exception", e);
				else
					DefaultApplicationLog.AddEntry(e);
			}

			return null;
		}

		public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
		{
			throw new InvalidOperationException();
		}
	}
}
