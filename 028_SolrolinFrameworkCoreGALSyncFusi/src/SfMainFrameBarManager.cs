/*
 * Builds the main window's menu system from extension configuration when initialization ends.
 * EndInit first creates the bars, then the bar items listed under the menu system nodes,
 * registering each by name or id. Only then does it walk the layout node to place items into their
 * bars and nested sub menus, with group separators. Layout references are checked against the
 * registered items before use, so a missing or mismatched id fails with a FrameworkException. Both
 * constructors turn off toolbar position loading and customization persistence.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.GAL;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfMainFrameBarManager : Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager
    {
        /// <summary>
        /// Bars are keyed by BarName and items by ID. Both dictionaries are created lazily by the
        /// properties below and filled only through AddBar and AddBarItem, which reject duplicate
        /// keys.
        /// </summary>
        private Dictionary<string, Bar> m_barDictionary;
        private Dictionary<string, BarItem> m_barItemDictionary;

        public SfMainFrameBarManager(IContainer container, Form form)
            : base(container, form)
        {
            AutoLoadToolBarPositions = false;
            AutoPersistCustomization = false;
		    InitializeComponent();
            UpdateUIMFCStyle = true;
        }

		public SfMainFrameBarManager() 
        {
            AutoLoadToolBarPositions = false;
            AutoPersistCustomization = false;
            InitializeComponent();
            UpdateUIMFCStyle = true;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private Dictionary<string, Bar> MenuBars
        {
            get
            {
                if (m_barDictionary == null)
                {
                    m_barDictionary = new Dictionary<string, Bar>();
                }
                return m_barDictionary;
            }
        }
        private Dictionary<string, BarItem> MenuItems
        {
            get
            {
                if (m_barItemDictionary == null)
                {
                    m_barItemDictionary = new Dictionary<string, BarItem>();
                }
                return m_barItemDictionary;
            }
        }

        private void CreateMenuSystemBars()
        {
            try
            {
                if (FrameworkApplication.Instance.GetExtensionManager().HasNode("Application.GUI.MainWindow.MenuSystem.Bars"))
                {
                    // The filter keeps only menu bar and toolbar factories, and OnMenuBar skips
                    // any created object that is not a Bar. Any exception, including a duplicate
                    // bar name from AddBar, is wrapped with this message.
                    FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.MainWindow.MenuSystem.Bars").CreateInstances(null, CreationPolicy.Deferred, OnMenuBar, FilterMenuBar);
                }
            }
            catch (System.Exception ex)
            {
                throw new FrameworkException("Failed to create menu system (bars)", "Exception caught.", "N/A", ex);                
            }
        }

        private bool FilterMenuBar(IClassFactory classFactory)
        {
            return classFactory is ISfMenuBarFactory || classFactory is ISfToolBarFactory;
        }
        
        private void OnMenuBar(object parent, object child)
        {            
            Bar bar = child as Bar;
            if (bar != null)
            {
                AddBar(bar);
            }
        }

        private void CreateMenuSystemItems()
        {
            try
            {
                if (FrameworkApplication.Instance.GetExtensionManager().HasNode("Application.GUI.MainWindow.MenuSystem.Items"))
                {
                    // Only menu item and sub menu item factories pass the filter. Created items go
                    // through AddBarItem, so a duplicate ID throws and is wrapped here.
                    FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.MainWindow.MenuSystem.Items").CreateInstances(null, CreationPolicy.Deferred, OnMenuItem, FilterMenuItem);
                }
            }
            catch (System.Exception ex)
            {
                throw new FrameworkException("Failed to create menu system (items)", "Exception caught.", "N/A", ex);                
            }
        }

        private bool FilterMenuItem(IClassFactory classFactory)
        {
            return classFactory is ISfMenuBarItemFactory || classFactory is ISfSubMenuBarItemFactory;
        }

        private void OnMenuItem(object parent, object child)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = child as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
            if (barItem != null)
            {                
                AddBarItem(barItem);
            }
        }

        private void CreateMenuSystem()
        {
            try
            {
                if (FrameworkApplication.Instance.GetExtensionManager().HasNode("Application.GUI.MainWindow.MenuSystem.Layout"))
                {
                    // Only bar reference nodes are used. A reference to a bar name that was never
                    // registered is skipped without error, and other node types are ignored.
                    Dictionary<string, IExtensionManagerNode>.Enumerator e = FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.MainWindow.MenuSystem.Layout").SubNodes;
                    while (e.MoveNext())
                    {
                        if (e.Current.Value.ClassFactory is ISfMenuBarReferenceFactory)
                        {
                            SfMenuBarReference reference = (SfMenuBarReference)e.Current.Value.CreateInstance(ErrorPolicy.ShowError);
                            if (MenuBars.ContainsKey(reference.BarName))
                            {
                                CreateMenu(MenuBars[reference.BarName], e.Current.Value);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new FrameworkException("Failed to create menu system", "Exception caught.", "N/A", ex);                
            }
        }

        /// <summary>
        /// Places the children of a layout node into a bar or a parent item. Separator nodes add no
        /// item but make the next real item begin a new group; children [Open, separator, Exit] add
        /// Open, then Exit with a group beginning at Exit. An item that is itself a parent item
        /// recurses with its own node, so nested sub menus are built depth first.
        /// </summary>
        private void CreateMenu(object parentItem, IExtensionManagerNode node)
        {
            VerifyReferences(node);            
            // Children are added in the order returned by OrderedItemOrderSolver, not in the order
            // the sub nodes are enumerated.
            IList<IExtensionManagerNode> nodes = new OrderedItemOrderSolver().Solve(node);
            Bar bar = parentItem as Bar;
            ParentBarItem parentMenuItem = parentItem as ParentBarItem;
            SfToolBar parentToolBar = parentItem as SfToolBar;
            // parentItem must be a Bar or a ParentBarItem; for any other type both casts give null
            // and reading Items throws.
            BarItems items = bar != null ? bar.Items : parentMenuItem.Items;
            bool bBeginGroup = false; 
            for (int i = 0; i < nodes.Count; ++i)
            {
                if (nodes[i].ClassFactory is ISfMenuSeparatorFactory)
                {
                    bBeginGroup = true;
                }
                else
                {
                    SfMenuBarItemReference reference = (SfMenuBarItemReference)nodes[i].ClassFactory.CreateInstance(nodes[i], ErrorPolicy.ShowError);
                    // For menu item and sub menu item reference nodes, VerifyReferences has
                    // already thrown on an unknown id before any item at this level is added.
                    Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuItem = MenuItems[reference.Id];
                    items.Add(menuItem);
                    InsertGroupSeparator(bBeginGroup, menuItem, parentMenuItem, parentToolBar);
                    bBeginGroup = false;
                    StepIntoSubMenuLevel(menuItem, nodes[i]);
                }
            }
        }

        private void StepIntoSubMenuLevel(Syncfusion.Windows.Forms.Tools.XPMenus.BarItem item, IExtensionManagerNode node)
        {
            if (item is ParentBarItem)
            {
                CreateMenu(item, node);
            }
        }
        /// <summary>
        /// Groups begin only in sub menus and in SfToolBar bars; for a plain Bar the pending group
        /// start has no effect.
        /// </summary>
        private static void InsertGroupSeparator(bool bBeginGroup, Syncfusion.Windows.Forms.Tools.XPMenus.BarItem item, ParentBarItem parentBarItem, SfToolBar parentToolBar)
        {
            if (bBeginGroup == true)
            {
                if (parentBarItem != null)
                {
                    parentBarItem.BeginGroupAt(item);
                }
                else if (parentToolBar != null)
                {
                    parentToolBar.BeginGroupAt(item);
                }
            }
        }
        /// <summary>
        /// Checks the direct item references below the node before anything is added. Each id must
        /// be registered, and a sub menu reference must not point at an SfMenuBarItem, while a
        /// plain reference must not point at an SfSubMenuBarItem. Deeper levels are checked when
        /// CreateMenu recurses.
        /// </summary>
        private void VerifyReferences(IExtensionManagerNode node)
        {
            Dictionary<string, IExtensionManagerNode>.Enumerator e = node.SubNodes;
            while (e.MoveNext())
            {
                if (e.Current.Value.ClassFactory is ISfMenuBarItemReferenceFactory 
                    || e.Current.Value.ClassFactory is ISfSubMenuBarItemReferenceFactory)
                {
                    SfMenuBarItemReference reference = (SfMenuBarItemReference)e.Current.Value.CreateInstance(ErrorPolicy.ShowError);
                    if (MenuItems.ContainsKey(reference.Id) == false)
                    {
                        throw new FrameworkException("The referenced bar item '($NAME)' does not exist.".Replace("($NAME)", reference.Id),
                            "The bar item is not (yet) added to the bar item collection.",
                            "Revise your plugin configuration.");
                    }
                    if ((MenuItems[reference.Id] is SfSubMenuBarItem && e.Current.Value.ClassFactory is ISfMenuBarItemReferenceFactory)
                        || (MenuItems[reference.Id] is SfMenuBarItem && e.Current.Value.ClassFactory is ISfSubMenuBarItemReferenceFactory))
                    {
                        throw new FrameworkException("The referenced bar item '($NAME)' does not match in type.".Replace("($NAME)", reference.Id),
                            "The bar item and the bar item reference are not of the same type.",
                            "Revise your sub menu item and menu item references.");
                    }
                }
            }
            
        }

        /// <summary>
        /// Bars and items must be registered before the layout pass looks them up by name and id,
        /// and the base EndInit runs last, on the finished bars.
        /// </summary>
        public override void EndInit()
        {
            CreateMenuSystemBars();
            CreateMenuSystemItems();            
            CreateMenuSystem();            
            base.EndInit();
        }

        /// <summary>
        /// Registers the bar under its BarName, makes this manager its owner and adds it to Bars. A
        /// second bar with the same name throws, which also happens when two configured names parse
        /// to the same string.
        /// </summary>
        public void AddBar(Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar)
        {
            if (MenuBars.ContainsKey(bar.BarName))
            {
                throw new FrameworkException(string.Format(CultureInfo.InvariantCulture, "Main window bar '{0}' is already defined", bar.BarName) ,
                    "*) Two bars are using the same name.\r\n*) Two string resources of different bars define the same name.\r\n*) The same bar is added twice.",
                    "*) Revise your plugin configurations.\r\n*) Revise your string resources.");
            }
            MenuBars.Add(bar.BarName, bar);
            bar.Manager = this;
            Bars.Add(bar);
        }       

        /// <summary>
        /// Returns the existing index or appends the category and uses Add's result. For example,
        /// with [File, Edit], "Edit" gives 1 and "View" is added at 2.
        /// </summary>
        private int GetCategoryIndex(string category)
        {
            int nIndex = Categories.IndexOf(category);
            if(nIndex == -1)
            {
                nIndex = Categories.Add(category);
            }
            return nIndex;            
        }   
        public void AddBarItem(Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem)
        {
            if (MenuItems.ContainsKey(barItem.ID))
            {
                throw new FrameworkException("Main window bar item '($NAME)' is already defined".Replace("($NAME)", barItem.ID) ,
                    "*) Two bar items are using the same id.\r\n*) The same bar item is added twice.",
                    "*) Revise your plugin configurations.");
            }
            MenuItems.Add(barItem.ID, barItem);
            // Every item passed in must implement ISfBarItem, since its Category decides the
            // item's category index.
            ISfBarItem sfBarItem = (ISfBarItem)barItem;
            barItem.CategoryIndex = GetCategoryIndex(sfBarItem.Category);            
            Items.Add(barItem);
        }

        private System.ComponentModel.Container components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }    
}
