namespace DORSAVEL.XCT.Resources
{
    using System.Reflection;

    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse, um lokalisierte Zeichenfolgen usw. abzurufen.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen zu entfernen, bearbeiten Sie bitte die ResX-Datei und führen ResGen erneut aus. Öffnen Sie hierzu die Projekt-
    // mit der /str-Option, oder zu den Entwicklungseinstellungen navigieren und dort "DORSAVEL.XCT.Resources.StringResource_XCT [.de].resx' entfernen und neu hinzufügen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), 
     global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StringResource_XCT
    {

        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal StringResource_XCT()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                  global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORSAVEL.XCT.Resources.StringResource_XCT", typeof(StringResource_XCT).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
              resourceCulture = value;
            }
        }
        
        internal static string Text_Logging_Text
        {
            get
            {
              return ResourceManager.GetString("Text.Logging.Text", resourceCulture);
            }
        }
        
        internal static string Text_Logging_Time
        {
            get
            {
              return ResourceManager.GetString("Text.Logging.Time", resourceCulture);
            }
        }
        
        internal static string Text_MainWindow_Caption
        {
            get
            {
              return ResourceManager.GetString("Text.MainWindow.Caption", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Bar_MainMenu
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Bar.MainMenu", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Bar_ToolBarStandard
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Bar.ToolBarStandard", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Category_Application
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Category.Application", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.File", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_Exit
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.File.Exit", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Help
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Help", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Help_About
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Help.About", resourceCulture);
            }
        }

        internal static string Text_Menu_Help_Disclaimer
        {
          get
          {
            return ResourceManager.GetString("Text.Menu.Help.Disclaimer", resourceCulture);
          }
        }
        
        internal static string Text_Menu_Help_OnlineHelp
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Help.OnlineHelp", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Logging_Clear
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Logging.Clear", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Tools
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Tools", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Tools_Options
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.Tools.Options", resourceCulture);
            }
        }
        
        internal static string Text_Menu_View
        {
            get
            {
              return ResourceManager.GetString("Text.Menu.View", resourceCulture);
            }
        }
        
        internal static string Text_Pad_TabText_ApplicationLog
        {
            get
            {
              return ResourceManager.GetString("Text.Pad.TabText.ApplicationLog", resourceCulture);
            }
        }
    }
}
