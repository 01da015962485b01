// Stand-in for the Syncfusion namespace Syncfusion.Windows.Forms.Core (Syncfusion.Shared.Base), which 056 imports
// without using a type of it.
namespace Syncfusion.Windows.Forms.Core {
  internal static class NamespaceMarker {
  }
}
