// Stand-in for the Syncfusion enum Syncfusion.Drawing.GradientStyle (Syncfusion.Shared.Base).
namespace Syncfusion.Drawing {
  /// <summary>Direction of a BrushInfo gradient.</summary>
  public enum GradientStyle {
    None,
    Vertical
  }
}
