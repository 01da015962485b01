using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    // Marker interfaces of the menu system's class factories (030). The main frame bar manager
    // (028) tells the factories apart by these types when it builds bars, items and layout.

    public interface ISfMenuBarFactory : IClassFactory
    {
    }

    public interface ISfToolBarFactory : IClassFactory
    {
    }

    public interface ISfMenuBarItemFactory : IClassFactory
    {
    }

    public interface ISfSubMenuBarItemFactory : IClassFactory
    {
    }

    public interface ISfMenuBarReferenceFactory : IClassFactory
    {
    }

    public interface ISfMenuSeparatorFactory : IClassFactory
    {
    }

    public interface ISfMenuBarItemReferenceFactory : IClassFactory
    {
    }

    public interface ISfSubMenuBarItemReferenceFactory : IClassFactory
    {
    }

    public interface ISfControlFactory : IClassFactory
    {
    }
}
