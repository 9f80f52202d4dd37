/*
 * Shows a page with four language buttons and applies the one the user clicks. Init creates the
 * page, wires the buttons and reads an optional completion callback. A click runs SetLanguage,
 * which stores the language number in Defines.Language, sets the package branch, reloads
 * LanguageContent, closes the page and then calls the callback. RegisterFont and SetLanguageBranch
 * are static and read Defines.Language, so they follow whatever value was stored last.
 */
using System;
using FairyGUI;
using UnityEngine;

namespace App
{
    public class UIForceSelectLanguageView
    {
        /// <summary>
        /// Cleared by Close, so later Close calls return at once and the object is not disposed
        /// twice.
        /// </summary>
        private UIObject uiObj;
        private GComponent GCom;
        /// <summary>
        /// Filled by OnShow from the optional "handler" entry and left null when it is absent;
        /// SetLanguage invokes it only after the page is gone.
        /// </summary>
        private Action closeHandler;

        /// <summary>
        /// OnInitialized must run before OnShow: it adds the page to the stage and wires the
        /// buttons, and OnShow only reads the callback.
        /// </summary>
        public static void Init(Parameter param)
        {
            var uiObj = Utils.GetUIObject("Download.ForceSelectLanguagePage");
            UIForceSelectLanguageView view = new UIForceSelectLanguageView();
            view.OnInitialized(uiObj);
            view.OnShow(param);
        }

        protected void OnInitialized(UIObject uiObj)
        {
            GCom = uiObj.Component;
            this.uiObj = uiObj;
            this.uiObj.AddToStage();

            // The language passed here is stored in Defines.Language as its number. RegisterFont and
            // SetLanguageBranch switch on the same numbers.
            Utils.AddListener(GCom, "zh_cn", () => { SetLanguage((int)LanguageType.CN); });
            Utils.AddListener(GCom, "zh_tw", () => { SetLanguage((int)LanguageType.TC); });
            Utils.AddListener(GCom, "en", () => { SetLanguage((int)LanguageType.EN); });
            Utils.AddListener(GCom, "jp", () => { SetLanguage((int)LanguageType.JP); });

            var closeBtn = GCom.GetChild("closeBtn");
            // With the close button hidden, picking a language is the only way this class offers
            // to leave the page.
            closeBtn.visible = false;
        }

        public void Close()
        {
            if (uiObj == null)
                return;

            uiObj.RemoveFromStage();
            Utils.DisposeUIObject(uiObj);
            uiObj = null;
        }

        public void OnShow(object data)
        {
            var pm = (Parameter) data;
            // A missing key gives a null callback; a value that is not an Action makes the cast
            // throw.
            closeHandler = pm.IsExist("handler") ? (Action) pm["handler"] : null;
        }

        public static void RegisterFont()
        {
            // JP and any unknown value fall to the simplified Chinese font. The three fonts
            // after the switch are registered for every language.
            switch (Defines.Language)
            {
                case (int)LanguageType.TC:// 繁体
                    FontManager.RegisterFont(FontManager.GetFont("font/fzlt_zh_hk"), "FZLanTingHei-DB-BIG5");
                    UIConfig.defaultFont = "FZLanTingHei-DB-BIG5";
                    break;
                case (int)LanguageType.EN: //英文
                    FontManager.RegisterFont(FontManager.GetFont("font/eurostile_english"), "Eurostile LT Std");
                    UIConfig.defaultFont = "Eurostile LT Std";
                    break;
                case (int)LanguageType.CN:
                default:
                    FontManager.RegisterFont(FontManager.GetFont("font/fzlt_zh_cn"), "FZLanTingHeiS-DB-GB");
                    UIConfig.defaultFont = "FZLanTingHeiS-DB-GB";
                    break;
            }
            FontManager.RegisterFont(FontManager.GetFont("font/HANYIYAKUHEI-1"), "HYYaKuHeiW");
            FontManager.RegisterFont(FontManager.GetFont("font/normalNumber"), "TT Lakes Condensed Bold DEMO");
            FontManager.RegisterFont(FontManager.GetFont("font/tickNumber"), "LCD AT&T Phone Time/Date");
        }

        public static void SetLanguageBranch()
        {
            // Values outside the four languages keep this empty branch.
            string branch = "";
            switch (Defines.Language)
            {
                // 简体
                case (int)LanguageType.CN:
                    // Simplified Chinese gets the empty branch, the same as an unknown value, when
                    // either symbol is defined; without them it uses "zh".
                    if (SymbolDefines.Has("USE_IXMETRA") ||SymbolDefines.Has("USE_MULTIPLE_LANGUAGE"))
                    {
                        branch = ""; // 全面支持中文，繁体
                    }
                    else
                    {
                        branch = "zh"; // 全面支持中文，繁体
                    }
                    break;
                // 繁体
                case (int)LanguageType.TC:
                    branch = "tw"; //  支持简体，繁体
                    break;
                // 英文
                case (int)LanguageType.EN:
                    branch = "en"; // 只支持英文
                    break;
                // 日文
                case (int)LanguageType.JP:
                    branch = "jp"; //  只支持日文
                    break;
            }

            // Every call overwrites the branch, so an unknown language also clears any branch set
            // earlier.
            UIPackage.branch = branch;
            Debug.Log("SetLanguageBranch >> branch=" + UIPackage.branch + ",Language=" + Defines.Language);
        }
        
        
        private void SetLanguage(int type)
        {
            // All FairyGUI packages are dropped only when the language really changes, so picking
            // the current language keeps the loaded packages.
            if (Defines.Language != type)
            {
                UIPackage.RemoveAllPackages();
            }
            Defines.Language = type;
            // The branch is set before the text is reloaded, so anything created after this call
            // sees the new branch.
            SetLanguageBranch();
            LanguageContent.Load();
            // Close runs before the callback, so the picker is already off the stage and disposed
            // when the callback runs.
            Close();
            closeHandler?.Invoke();
        }
    }
}
