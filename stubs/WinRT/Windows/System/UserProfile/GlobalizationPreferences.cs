// Stand-in for Windows.System.UserProfile.GlobalizationPreferences: the user's language from the
// process culture (LANG).
using System.Collections.Generic;
using System.Globalization;

namespace Windows.System.UserProfile
{
    /// <summary>
    /// The user's language preferences.
    /// </summary>
    public static class GlobalizationPreferences
    {
        /// <summary>
        /// The preferred languages, most preferred first; empty when no language is set.
        /// </summary>
        public static IReadOnlyList<string> Languages
        {
            get
            {
                string name = CultureInfo.CurrentUICulture.Name;
                return string.IsNullOrEmpty(name) ? new string[0] : new[] { name };
            }
        }
    }
}
