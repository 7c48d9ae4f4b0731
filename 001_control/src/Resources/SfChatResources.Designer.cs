namespace Syncfusion.Maui.Chat
{
    using System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.ResXFileCodeGenerator", "18.0.0.0")]
    public class SfChatResources : global::Syncfusion.Maui.Core.Localization.LocalizationResourceAccessor {

        /// <summary>
        /// Returns the culture information of the current thread's CurrentUICulture property.
        /// </summary>
        internal static global::System.Globalization.CultureInfo CultureInfo{
            get{
                return global::System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Looks up a localized string for the text.
        /// </summary>
        internal static string GetLocalizedString(string text)
        {
            string localizedString = string.Empty;
            if (Syncfusion.Maui.Core.Localization.LocalizationResourceAccessor.ResourceManager != null)
            {
                Syncfusion.Maui.Core.Localization.LocalizationResourceAccessor.Culture = System.Globalization.CultureInfo.CurrentUICulture;
                localizedString = Syncfusion.Maui.Core.Localization.LocalizationResourceAccessor.GetString(text);
            }

            if (string.IsNullOrEmpty(localizedString))
            {
                localizedString = GetDefaultString(text);
            }

            return localizedString;
        }

        private static string GetDefaultString(string text)
        {
            var defaultString = string.Empty;
            if (text == "Type Message")
            {
                defaultString = "Type Message...";
            }
            else if (text == "Today")
            {
                defaultString = "Today";
            }
            else if (text == "Load More")
            {
                defaultString = "Load More";
            }
            else if (text == "Choose Time")
            {
                defaultString = "Choose Time";
            }
            else if (text == "Choose Date")
            {
                defaultString = "Choose Date";
            }

            return defaultString;
        }
   }
}
