namespace DORSAVEL.XCT.Resources
{
    using System.Reflection;

    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse, um lokalisierte Zeichenfolgen usw. abzurufen.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen zu entfernen, bearbeiten Sie bitte die ResX-Datei und führen ResGen erneut aus. Öffnen Sie hierzu die Projekt-
    // mit der /str-Option, oder zu den Entwicklungseinstellungen navigieren und dort "DORSAVEL.XCT.Resources.ImageResource [.de].resx' entfernen und neu hinzufügen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), 
     global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ImageResource
    {

        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ImageResource()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                  global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORSAVEL.XCT.Resources.ImageResource", typeof(ImageResource).Assembly);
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
        
        internal static System.Drawing.Bitmap Bitmap_SplashScreen
        {
            get
            {
              object obj = ResourceManager.GetObject("Bitmap.SplashScreen", resourceCulture);
              return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Bitmap_SplashScreenDebug
        {
            get
            {
              object obj = ResourceManager.GetObject("Bitmap.SplashScreenDebug", resourceCulture);
              return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon_File_Exit
        {
            get
            {
              object obj = ResourceManager.GetObject("Icon.File.Exit", resourceCulture);
              return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon_Help_About
        {
            get
            {
              object obj = ResourceManager.GetObject("Icon.Help.About", resourceCulture);
              return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon_Help_OnlineHelp
        {
            get
            {
              object obj = ResourceManager.GetObject("Icon.Help.OnlineHelp", resourceCulture);
              return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Icon_MainWindow
        {
            get
            {
              object obj = ResourceManager.GetObject("Icon.MainWindow", resourceCulture);
              return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
