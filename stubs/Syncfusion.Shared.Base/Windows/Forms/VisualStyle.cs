// Stand-in for the Syncfusion enum Syncfusion.Windows.Forms.VisualStyle (Syncfusion.Shared.Base): the look the
// menus, bars and docking windows draw with.
namespace Syncfusion.Windows.Forms {
  public enum VisualStyle {
    Default,
    Office2003,
    Office2007,
    Office2010,
    OfficeXP,
    Whidbey
  }
}
