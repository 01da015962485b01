using Solrolin.Framework.Core.GAL;

// Implementation for a client defined splash screen.
// Each client application may have a different splash screen implementation,
// but each have to follow the same interface (ISplashScreen).

// Please note that splash screens can not use services, because it is
// displayed before any services are available.

namespace DORSAVEL.XCT
{
  /// <summary>
  /// Wraps SplashScreenForm for the framework's splash screen interface.
  /// </summary>
  public class XCTSplashScreen : ISplashScreen
  {
    private SplashScreenForm splashScreen = null;

    // require show splash screen
    public void ShowWindow() {
      // A new form is created on each call; CloseWindow closes the latest one.
      splashScreen = new SplashScreenForm();
      // UI is messed up if those two lines aren't there!!!
      splashScreen.Show();
      // Invalidate and Update paint the form at once, without waiting for the message loop.
      splashScreen.Invalidate();
      splashScreen.Update();
			splashScreen.BringToFront();
    }

    // require close splash screen
    public void CloseWindow() {
      // Throws NullReferenceException if ShowWindow was never called.
      splashScreen.Close();
    }
  }
}
