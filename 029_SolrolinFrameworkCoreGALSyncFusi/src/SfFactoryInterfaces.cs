using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    // Marker interfaces of the menu system's class factories (Solrolin.Framework.Core.GAL.SyncFusionUI.dll).
    // The main frame bar manager (SfMainFrameBarManager in SyncFusionUI.dll) tells the factories
    // apart by these types when it builds bars, items and layout. The factories of items placed
    // in order (before/after) are ordered item factories.

    public interface ISfMenuBarFactory : IClassFactory
    {
    }

    public interface ISfToolBarFactory : IClassFactory
    {
    }

    public interface ISfMenuBarItemFactory : IOrderedItemClassFactory
    {
    }

    public interface ISfSubMenuBarItemFactory : IOrderedItemClassFactory
    {
    }

    public interface ISfMenuBarReferenceFactory : IClassFactory
    {
    }

    public interface ISfMenuSeparatorFactory : IOrderedItemClassFactory
    {
    }

    public interface ISfMenuBarItemReferenceFactory : IOrderedItemClassFactory
    {
    }

    public interface ISfSubMenuBarItemReferenceFactory : IOrderedItemClassFactory
    {
    }

    public interface ISfControlFactory : IOrderedItemClassFactory
    {
    }
}
