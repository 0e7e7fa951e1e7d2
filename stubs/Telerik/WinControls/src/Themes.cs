// Telerik UI for WinForms stand-in: theme components (RadThemeComponentBase, ThemeRepository, RadThemeManager, the built-in
// theme classes), the toolbox attribute and the licence provider. The stand-in draws one built-in look; a theme's style
// sheet is read from its assembly's embedded resource when that resource exists.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Telerik.WinControls
{
    public abstract class RadThemeComponentBase : Component
    {
        public abstract string ThemeName { get; }

        /// <summary>Loads the theme's style sheet.</summary>
        public abstract void Load();

        /// <summary>The style sheet read by LoadResource (null while none was found).</summary>
        public byte[] StyleSheet { get; private set; }

        protected bool IsDesignMode { get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; } }

        /// <summary>Reads the embedded resource of that name from the assembly, if it holds one.</summary>
        public void LoadResource(Assembly assembly, string resourceName)
        {
            using (Stream s = assembly.GetManifestResourceStream(resourceName))
            {
                if (s == null) return;
                MemoryStream m = new MemoryStream();
                s.CopyTo(m);
                StyleSheet = m.ToArray();
            }
        }
    }

    /// <summary>The themes known to the application, by name; a theme is loaded when first registered.</summary>
    public static class ThemeRepository
    {
        private static readonly Dictionary<string, RadThemeComponentBase> themes = new Dictionary<string, RadThemeComponentBase>();

        public static void RegisterTheme(RadThemeComponentBase theme)
        {
            lock (themes)
            {
                if (themes.ContainsKey(theme.ThemeName)) return;
                themes.Add(theme.ThemeName, theme);
            }
            theme.Load();
        }
    }

    /// <summary>Design-time holder of theme components.</summary>
    public class RadThemeManager : Component
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TelerikToolboxCategoryAttribute : Attribute
    {
        public TelerikToolboxCategoryAttribute(string category) { Category = category; }
        public string Category { get; }
    }
}

namespace Telerik.WinControls.Themes
{
    public class Windows8Theme : RadThemeComponentBase
    {
        public Windows8Theme() { ThemeRepository.RegisterTheme(this); }
        public override string ThemeName { get { return "Windows8"; } }
        public override void Load() { LoadResource(GetType().Assembly, "Telerik.WinControls.Themes.Windows8.tssp"); }
    }

    public class VisualStudio2012LightTheme : RadThemeComponentBase
    {
        public VisualStudio2012LightTheme() { ThemeRepository.RegisterTheme(this); }
        public override string ThemeName { get { return "VisualStudio2012Light"; } }
        public override void Load() { LoadResource(GetType().Assembly, "Telerik.WinControls.Themes.VisualStudio2012Light.tssp"); }
    }
}

namespace Telerik.Licensing
{
    /// <summary>Licence provider of the Telerik components: the stand-in holds no licences, so it grants none.</summary>
    public class TelerikLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return null;
        }
    }
}
