/*
 * Tests the ordering of extensions by their after and before attributes, and the sortable item
 * collection. Each solver test builds the extension point Test.Menu from OrderedReflect entries
 * that all reflect PluginObject. It then runs a test application with that point and reads the
 * extension names in the order Solve returns them.
 */
using System.Collections.Generic;
using System.Linq;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P016_FrameworkCore
{
    [Collection("FrameworkApplication")]
    public class OrderedItemOrderSolverTests
    {
        private static string Ordered(string name, string order)
        {
            // The order argument is pasted into the element as raw attribute text, left empty for
            // no constraint.
            return "<OrderedReflect extension=\"" + name + "\" type=\"" + typeof(PluginObject).FullName + "\" assembly=\"" + typeof(PluginObject).Assembly.Location + "\" " + order + "/>";
        }

        [Fact]
        public void Solve_OrdersItemsByAfterAndBefore()
        {
            // D must precede A, and the chain A, B, C follows it, so D, A, B, C is the only order
            // that meets every constraint.
            string xml = App.Extension("Test.Menu", Ordered("C", "after=\"B\""), Ordered("B", "after=\"A\""), Ordered("A", ""), Ordered("D", "before=\"A\""));
            App.Run(xml, a =>
            {
                List<string> names = new List<string>();
                foreach (IExtensionManagerNode node in new OrderedItemOrderSolver().Solve(SAF.GetNode("Test.Menu")))
                    names.Add(node.ExtensionName);

                Assert.Equal(new[] { "D", "A", "B", "C" }, names);
                // SAF.New also creates the plug-in object through its full path Test.Menu.D.
                Assert.IsType<PluginObject>(SAF.New<PluginObject>("Test.Menu.D"));
            });
        }

        [Fact]
        public void Solve_KeepsItemsWhoseBeforeDependenciesFormACycle()
        {
            string xml = App.Extension("Test.Menu", Ordered("A", ""), Ordered("X", "before=\"Y\""), Ordered("Y", "before=\"X\""));
            App.Run(xml, a =>
            {
                List<string> names = new List<string>();
                foreach (IExtensionManagerNode node in new OrderedItemOrderSolver().Solve(SAF.GetNode("Test.Menu")))
                    names.Add(node.ExtensionName);

                // X and Y each demand to come before the other. The names are sorted before
                // comparing, so only their presence is checked, not their order.
                Assert.Equal(new[] { "A", "X", "Y" }, names.OrderBy(n => n));
            });
        }

        [Fact]
        public void SortableCollection_SortsAndHandsBackTheAddedItems()
        {
            // Both items get a null node. The test checks only that Sort keeps two such items in
            // insertion order and that the enumerator starts at the first.
            var first = new OrderedItemOrderSolverItem(null);
            var second = new OrderedItemOrderSolverItem(null);
            var items = new OrderedItemSortableCollection();
            items.Add(first);
            items.Add(second);

            items.Sort();

            Assert.Same(first, items.GetByIndex(0));
            Assert.Same(second, items.GetByIndex(1));
            OrderedItemSortableCollectionEnumerator e = items.GetEnumerator();
            Assert.True(e.MoveNext());
            Assert.Same(first, e.Current);
        }
    }
}
