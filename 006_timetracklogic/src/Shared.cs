using System.Globalization;
using time.track.logic.Resources.Localization;

namespace time.track.logic
{
    /// <summary>
    /// The project's resource strings by key in one of the four languages; the log comes from time.track.utils.Shared.
    /// </summary>
    public class Shared : time.track.utils.Shared
    {
        public static string Rm_GetString(string key, string language)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key ?? "";
            }
            string culture = language == "PT" ? "pt-PT" : language == "FR" ? "fr-FR" : language == "ES" ? "es-ES" : "en";
            return Resx.ResourceManager.GetString(key, CultureInfo.GetCultureInfo(culture)) ?? key;
        }
    }
}
