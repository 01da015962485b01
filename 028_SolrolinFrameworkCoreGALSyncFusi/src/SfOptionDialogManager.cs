/*
 * Builds and shows a modal options dialog whose pages come from an extension node tree.
 * ShowOptionDialogCustom looks up the node at the given path and walks every descendant of its
 * children depth-first, creating a page from each node that has a class factory. It passes the
 * context to each page and shows the dialog. After the dialog closes, it disposes each page's
 * Interior. The shorter overloads supply null context, caption and icon, system control colours
 * and black selected-line text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Services.ResourceService;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfOptionDialogManager : ISfOptionDialogManager
    {
        public SfOptionDialogManager()
        {
        }


        public void ShowOptionDialog(string contentPath)
        {
            ShowOptionDialog(contentPath, null);
        }


        public void ShowOptionDialog(string contentPath, object context)
        {
            ShowOptionDialog(contentPath, context, null, null);
        }

        public void ShowOptionDialog(string contentPath, object context, string strCaption, Icon icon)
        {
            ShowOptionDialogCustom(contentPath, context, strCaption, icon, SystemColors.Control, SystemColors.Control, SystemColors.Control, Color.Black);
        }


        public void ShowOptionDialogCustom(string contentPath, object context, string strCaption, Icon icon, Color bgColor, Color selectedLineColor, Color selectedHighlightColor, Color selectedLineTextColor)
        {
            IExtensionManagerNode optionNode = SAF.GetNode(contentPath);
            List<ISfOptionDialogContent> pages = new List<ISfOptionDialogContent>();

            // Each direct child starts its own subtree walk, and all the walks append to one
            // shared list, so the page order is the child order followed by pre-order within each
            // subtree.
            foreach (KeyValuePair<string, IExtensionManagerNode> item in optionNode.SubNodes)
            {
                SfOptionDialogManager.CreateSubtreeInstances(pages, optionNode, item.Value, context);
            }

            // A null caption or a null icon selects the plain constructor, and in that case the
            // four colour arguments are ignored.
            using (SfOptionDialog dlg = (strCaption == null || icon == null) ? new SfOptionDialog(pages) : new SfOptionDialog(pages, strCaption, icon, bgColor, selectedLineColor, selectedHighlightColor, selectedLineTextColor))
            {
                dlg.ShowDialog();
            }

            // Disposal happens only after the dialog has closed.
            DisposeInternal(pages);
        }


        protected static void CreateSubtreeInstances(List<ISfOptionDialogContent> pages, IExtensionManagerNode subNode, IExtensionManagerNode node, object context)
        {
            if (node.HasClassFactory)
            {
                // The factory receives the root option node passed in as subNode, not the node
                // being visited. Under ErrorPolicy.Return, a failed creation, or an object that is
                // not an ISfOptionDialogContent, gives null, and that node is skipped.
                ISfOptionDialogContent page = node.ClassFactory.CreateInstance(subNode, ErrorPolicy.Return) as ISfOptionDialogContent;

                if (page != null)
                {
                    page.Context = context;
                    pages.Add(page);
                }
            }

            // Recursion runs even when this node produced no page, so a node without a factory can
            // still group pages beneath it.
            foreach (KeyValuePair<string, IExtensionManagerNode> item in node.SubNodes)
            {
                CreateSubtreeInstances(pages, subNode, item.Value, context);
            }
        }

        private static void DisposeInternal(List<ISfOptionDialogContent> pages)
        {
            foreach (ISfOptionDialogContent page in pages)
            {
                // A null Interior throws at that page, and the pages after it in the list are not
                // disposed.
                if (page.Interior == null)
                {
                    throw new NullReferenceException("The ISfOptionDialogContent.Interior property must not be null!");
                }

                page.Interior.Dispose();
            }
        }
    }
}
