/*
 * Provides a theme component that registers itself with the theme repository on construction and,
 * on Load, passes its own assembly and a resource name to LoadResource. A static flag shared by
 * all instances limits this to once per process.
 */
using System.ComponentModel;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.Licensing;

namespace Telerik.WinControls.Themes
{
    [TelerikToolboxCategory("Themes")]
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]    
    [Description("Enables Office2013Light theme for the controls in your application")]
    [LicenseProvider(typeof(TelerikLicenseProvider))]
   	public class Office2013LightTheme : RadThemeComponentBase
    {
        private static bool loaded = false;

        public Office2013LightTheme()
        {
            ThemeRepository.RegisterTheme(this);            
        }
        
        public override void Load()
        {

            // In design mode the flag is ignored, so every Load call there reloads.
            if (!loaded || IsDesignMode)
            {
				// The flag is set before loading, so a failing LoadResource is not retried outside
				// design mode.
				loaded = true;
				
                System.Reflection.Assembly assembly = typeof(Office2013LightTheme).Assembly;
                LoadResource(assembly, "Telerik.WinControls.Themes.Office2013Light.tssp");

			}
        }


        public override string ThemeName
        {
            get
            {
                return "Office2013Light";
            }
        }
    }
}
