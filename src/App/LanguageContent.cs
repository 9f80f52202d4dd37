/*
 * Builds the static text table for the chosen language. It picks a resource path from
 * Defines.Language, deserializes that JSON list into config keyed by ID, and then points
 * FairyGUI's string source at a matching XML pack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    public class LanguageContent
    {
        public class LanguageItem
        {
            public string ID;

            public string Text;
        }

        public class JsonItem
        {
            public List<LanguageItem> list = new List<LanguageItem>();
        }
        public static Dictionary<string, string> config;

        public static void Load()
        {
            // config is replaced rather than cleared, so each Load drops earlier entries; a
            // repeated ID in the JSON makes Add throw partway through.
            config = new Dictionary<string, string>();
            string textPath = "ui/languages/Language";
            // Any language value other than TC, EN or JP falls through to the default path set
            // just above.
            if (Defines.Language == (int)LanguageType.TC)
            {
                textPath = "ui/languages/Languagehk";
            }
            else if (Defines.Language == (int)LanguageType.EN)
            {
                textPath = "ui/languages/Languageen";
            }
            else if(Defines.Language == (int)LanguageType.JP)
            {
                textPath = "ui/languages/LanguageJP";
            }
            var items = Utils.JsonDeserialize<JsonItem>(Resources.Load<TextAsset>(textPath).text);
            for (var i = 0; i < items.list.Count; i++)
            {
                config.Add(items.list[i].ID, items.list[i].Text);
            }

                // Only TC selects language_tw; every other language, EN and JP included, uses
                // language_main for the UI package strings.
                var stringSource = Defines.Language == (int)LanguageType.TC ? "language_tw" : "language_main";
                string languagePackName = "ui/languages/" + stringSource;
                Debug.Log("LoadLanguage >> branch=" + FairyGUI.UIPackage.branch + ", xmlPath=" + languagePackName);
                FairyGUI.UIPackage.SetStringsSource(new FairyGUI.Utils.XML(Resources.Load<TextAsset>(languagePackName).text));
        }
    }
}
