// Stands in for Syncfusion.Maui.Themes: a control's theme elements take their looks from the theme keys in the resources around them.
namespace Syncfusion.Maui.Themes
{
    public interface IThemeElement
    {
        void OnControlThemeChanged(string oldTheme, string newTheme);

        void OnCommonThemeChanged(string oldTheme, string newTheme);
    }

    public interface IParentThemeElement : IThemeElement
    {
        ResourceDictionary GetThemeDictionary();
    }

    public static class ThemeElement
    {
        /// <summary>Applies the theme at once: the element binds its looks to the theme keys (dynamic resources), which follow the resources of its parents.</summary>
        public static void InitializeThemeResources(Element element, string controlKey)
        {
            if (element is IThemeElement themeElement)
                themeElement.OnControlThemeChanged(string.Empty, controlKey);
        }
    }

    /// <summary>The theme dictionary an app puts in its resources; its merged dictionaries hold the keys it overrides.</summary>
    public class SyncfusionThemeDictionary : ResourceDictionary
    {
    }
}
