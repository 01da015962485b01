// Stand-in for the Syncfusion enum Syncfusion.Windows.Forms.Tools.DockingStyle (Syncfusion.Tools.Windows): where a
// DockingManager docks a control: at a side of the host, or as a further tab beside another docked control.
namespace Syncfusion.Windows.Forms.Tools {
  public enum DockingStyle {
    Top,
    Bottom,
    Left,
    Right,
    Tabbed
  }
}
