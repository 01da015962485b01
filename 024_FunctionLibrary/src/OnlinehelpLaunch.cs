/*
 * Adds F1 help to WinForms controls. RegisterControl attaches one cached KeyDown handler per topic
 * to a control and all of its children; pressing F1 there sets EventHandled and opens that topic's
 * page. SetupApplicationHook adds a form-level KeyUp handler that opens the startup page on F1
 * only when no control handler has claimed the key, and then clears the flag. OpenPage can be
 * replaced to change how pages open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace FunctionLibrary
{
  public static class OnlineHelpLaunch
  {
    private const string XEtkRefOnlineHelpTemplate = "\"file:///{0}/Content/Topics/XETKRef{1}.htm\"";
    private const string GenericOnlineHelpTemplate = "\"file:///{0}/Content/Topics/{1}.htm\"";

    /// <summary>
    /// Cached by topic id only, so the isXetkRef value of a topic's first registration decides its
    /// URL from then on.
    /// </summary>
    public static Dictionary<string, KeyEventHandler> EventHandlers { get; } = new Dictionary<string, KeyEventHandler>();

    /// <summary>
    /// The default passes the quoted URL built below to xdg-open as its argument.
    /// </summary>
    public static Action<string> OpenPage { get; set; } = pagePath => Process.Start(new ProcessStartInfo("xdg-open", pagePath) { UseShellExecute = false });

    public static bool EventHandled { get; set; } = false;

    public static void RegisterControl(Control control, string topicId, bool isXetkRef)
    {
      var eventHandler = GetEventHandler(topicId, isXetkRef);
      RegisterControlRecursively(control, eventHandler);
    }

    public static void RegisterControl(Control control, string topicId)
    {
      RegisterControl(control, topicId, true);
    }

    private static KeyEventHandler GetEventHandler(string topicId, bool isXetkRef = true)
    {
      if (EventHandlers.ContainsKey(topicId))
      {
        return EventHandlers[topicId];
      }

      string _targetUrl = string.Format(isXetkRef ? XEtkRefOnlineHelpTemplate : GenericOnlineHelpTemplate, TempFiles.OnlineHelpDir.Replace("\\", "/"), topicId);

      KeyEventHandler result = delegate (object sender, KeyEventArgs e)
      {
        if (e.KeyCode == Keys.F1)
        {
          EventHandled = true;
          OpenPage(_targetUrl);
        }
      };

      EventHandlers.Add(topicId, result);

      return result;
    }

    private static void RegisterControlRecursively(Control control, KeyEventHandler eventHandler)
    {
      // Removing the handler before adding it keeps a single subscription when the same control is
      // registered again.
      control.KeyDown -= eventHandler;
      control.KeyDown += eventHandler;

      // Covers only the child controls that exist at this moment.
      foreach (Control item in control.Controls)
      {
        RegisterControlRecursively(item, eventHandler);
      }
    }

    public static void OpenStartupPage()
    {
      OpenPage("\"" + TempFiles.OnlineHelpFilePath + "\"");
    }

    public static void SetupApplicationHook(Form mainForm)
    {
      // KeyPreview lets the form receive key events from its child controls. A control's KeyDown
      // handler has already set EventHandled by the time the form gets KeyUp for the same press.
      mainForm.KeyPreview = true;
      mainForm.KeyUp += delegate (object sender, KeyEventArgs e)
      {
        if (e.KeyCode == Keys.F1)
        {
          if (!EventHandled)
          {
            OpenStartupPage();
          }
          // Cleared on every F1 release so the next press starts fresh.
          EventHandled = false;
        }
      };
    }
  }
}
