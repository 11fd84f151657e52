/*
 * Maps a language and country code to a locale name, loads that locale's strings from an XML file
 * embedded in the assembly, and looks up translated text by key. Initialize must run before
 * GetTranslationFromKey can return anything but the key itself. Initialize stores the codes in
 * static fields and picks the locale, and SetTranslationNode then keeps the matching element of
 * the XML as the lookup root. IsRTL and SetRTLMode read the stored language to mirror Windows
 * Forms for right-to-left languages. Instance gives a shared object, while Language, Country and
 * Initialized are static and so shared by all instances.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using DebugLog = HP.SupportFramework.Common.Utilities.DebugLog;

namespace RENROTOR.Utils
{
    class Localization
    {
        /// <summary>
        /// Hold the lowercased codes last passed to Initialize. They stay null until then, so IsRTL
        /// returns false before initialization.
        /// </summary>
        public static string Language;
        public static string Country;

        /// <summary>
        /// Set only after the resource XML has loaded, so it stays false if loading throws. It is
        /// set even when neither the locale element nor the en-US element exists.
        /// </summary>
        public static bool Initialized = false;

        /// <summary>
        /// Element under the XML root for the chosen locale, against which translation keys are
        /// evaluated as XPath.
        /// </summary>
        private XmlNode transNode;

        /// <summary>
        /// Both arguments are lowercased, so ("PT", "BR") maps to pt-BR while ("pt", "") maps to
        /// pt-PT, and a null argument throws from ToLower. Any language not listed, including the
        /// empty default, falls through to en-US.
        /// </summary>
        public void Initialize(string lang = "", string country = "")
        {
            Language = lang.ToLower();
            Country = country.ToLower();

            string locale = string.Empty;

            switch (Language)
            {
                // Arabic (Saudi Arabia)
                case "ar":
                    locale = "ar-SA";
                    break;

                // Bulgarian
                case "bg":
                    locale = "bg-BG";
                    break;

                // Spanish (Spain), Catalan, Galician, Basque
                case "es":
                case "ca":
                case "gl":
                case "eu":
                    locale = "es-ES";
                    break;

                // Portuguese (Brazil or Portugal)
                case "pt":
                    if (Country == "br")
                    {
                        locale = "pt-BR";
                    }
                    else
                    {
                        locale = "pt-PT";
                    }
                    break;

                // Czech
                case "cs":
                    locale = "cs-CZ";
                    break;

                // Danish
                case "da":
                    locale = "da-DK";
                    break;

                // Estonian
                case "et":
                    locale = "et-EE";
                    break;

                // Dutch
                case "nl":
                    locale = "nl-NL";
                    break;

                // Finnish
                case "fi":
                    locale = "fi-FI";
                    break;

                // French (France)
                case "fr":
                    locale = "fr-FR";
                    break;

                // German (Germany)
                case "de":
                    locale = "de-DE";
                    break;

                // Greek
                case "el":
                    locale = "el-GR";
                    break;

                // Hebrew
                case "he":
                    locale = "he-IL";
                    break;

                // Croatian
                case "hr":
                    locale = "hr-HR";
                    break;

                // Hungarian
                case "hu":
                    locale = "hu-HU";
                    break;

                // Italian (Italy)
                case "it":
                    locale = "it-IT";
                    break;

                // Japanese
                case "ja":
                    locale = "ja-JP";
                    break;

                // Korean
                case "ko":
                    locale = "ko-KR";
                    break;

                // Lithuanian
                case "lt":
                    locale = "lt-LT";
                    break;

                // Latvian
                case "lv":
                    locale = "lv-LV";
                    break;

                // Norwegian
                case "nb":
                case "no":
                case "nn":
                    locale = "nb-NO";
                    break;

                // Polish
                case "pl":
                    locale = "pl-PL";
                    break;

                // Romanian
                case "ro":
                    locale = "ro-RO";
                    break;

                // Russian
                case "ru":
                    locale = "ru-RU";
                    break;

                // Slovak
                case "sk":
                    locale = "sk-SK";
                    break;

                // Slovenian
                case "sl":
                    locale = "sl-SI";
                    break;

                // Serbian
                case "sr":
                    locale = "sr-BA";
                    break;

                // Chinese
                case "zh":
                    // Only hk and tw select those locales; any other country, including an empty
                    // one, gives zh-CN.
                    switch (Country)
                    {
                        // Chinese (Traditional, Hong Kong S.A.R.)
                        case "hk":
                            locale = "zh-HK";
                            break;

                        // Chinese (Traditional, Taiwan)
                        case "tw":
                            locale = "zh-TW";
                            break;

                        // Chinese (Simplified, PRC)
                        default:
                            locale = "zh-CN";
                            break;
                    }
                    break;

                // Swedish
                case "sv":
                    locale = "sv-SE";
                    break;

                // Thai
                case "th":
                    locale = "th-TH";
                    break;

                // Turkish
                case "tr":
                    locale = "tr-TR";
                    break;

                // Ukrainian
                case "uk":
                    locale = "uk-UA";
                    break;

                // "zz"
                case "zz":
                    locale = "zz-ZZ";
                    break;

                // English (United States)
                default:
                    locale = "en-US";
                    break;
            }

            SetTranslationNode(locale);
        }

        /// <summary>
        /// Returns the key itself when no node matches, when the key is not valid XPath, or when
        /// transNode is null because Initialize has not run or no locale element was found. A match
        /// returns InnerText, which joins the text of all descendants of the node.
        /// </summary>
        public string GetTranslationFromKey(string key)
        {
            try
            {
                XmlNode node = transNode.SelectSingleNode(key);
                if (node == null)
                {
                    return key;
                }

                return node.InnerText;
            }
            catch (System.Exception)
            {
                return key;
            }
        }

        /// <summary>
        /// GetManifestResourceStream returns null for a missing resource name, and Load then
        /// throws. That exception escapes Initialize and leaves Initialized unchanged.
        /// </summary>
        private void SetTranslationNode(string locale)
        {
            string resourceName = "RENROTOR.Resources.Strings.RENROTOR_Trans.xml";
            using (Stream transStream = GetType().Assembly.GetManifestResourceStream(resourceName))
            {
                XmlDocument transXmlDoc = new XmlDocument();

                transXmlDoc.Load(transStream);

                // Looks up a child element of the root named after the locale, for example ja-JP,
                // and falls back to en-US when none exists.
                transNode = transXmlDoc.DocumentElement.SelectSingleNode(locale);
                if (transNode == null)
                {
                    // It is not found. Fallback to "en-US".
                    transNode = transXmlDoc.DocumentElement.SelectSingleNode("en-US");
                }

                Initialized = true;
            }
        }

        /// <summary>
        /// Shared instance. Constructing it loads no translations, so Initialize must still be
        /// called on it before lookups return translated text.
        /// </summary>
        static public Localization Instance = new Localization();

        /// <summary>
        /// Tests the stored language code, not the mapped locale, so only ar and he count as
        /// right-to-left.
        /// </summary>
        public bool IsRTL()
        {
            return Language == "ar" || Language == "he";
        }

        /// <summary>
        /// For other languages the form is left as it is, so a form already set to right-to-left is
        /// not switched back. SuspendLayout and ResumeLayout group the two property changes into
        /// one layout pass, and RightToLeftLayout mirrors the form only together with
        /// RightToLeft.Yes.
        /// </summary>
        public void SetRTLMode(Form targetWin)
        {
            if (IsRTL())
            {
                targetWin.SuspendLayout();
                targetWin.RightToLeft = RightToLeft.Yes;
                targetWin.RightToLeftLayout = true;
                targetWin.ResumeLayout();
            }
        }
    }
}
