/*
 * Shows a keyed notice box with confirm and cancel buttons. Init fetches the box object for the
 * given key, wires every confirm-like button to OnClickOK and every cancel-like button to
 * OnClickCancle, then calls OnShow. OnShow picks the layout from the box type, works out the title
 * and message, and sets the button titles. Each button closes the box first and then runs the
 * matching optional callback.
 */
using FairyGUI;
using System;

namespace App
{
    public class UIUpdateBoxView
    {
        private UIObject uiObj;
        private GComponent GCom;
        private Action m_OnOk;
        private Action m_OnCancel;
        private ENoticeBoxType boxType;

        private Controller m_NoticeTypeCtrl;
        private GTextField mTextTitle;
        private GTextField lblDescribe;
        private GTextField textTipDesc;

        private string boxID;

        public static void Init(Parameter parms)
        {
            // "key" both identifies the box object and serves as the default text key in OnShow.
            var key = (string)parms["key"];
            var uiObj = Utils.GetBoxUIObject("Download.UpdateBoxPage", key);
            UIUpdateBoxView view = new UIUpdateBoxView();
            view.OnInitialized(uiObj);
            view.OnShow(parms);
            // Close passes boxID to DisposeBoxUIObject; it is set after OnShow, before any button
            // can be clicked.
            view.boxID = key;
        }

        public void Close()
        {
            if (uiObj == null)
                return;

            uiObj.RemoveFromStage();
            Utils.DisposeBoxUIObject(uiObj, boxID);
            uiObj = null;
        }

        protected void OnInitialized(UIObject uiObj)
        {
            GCom = uiObj.Component;
            this.uiObj = uiObj;
            this.uiObj.AddToStage(true);

            lblDescribe = GCom.GetChild("describeLbl").asTextField;
            m_NoticeTypeCtrl = GCom.GetController("noticeType");
            mTextTitle = GCom.GetChild("TextTitle").asTextField;
            textTipDesc = GCom.GetChild("describeLbl2").asTextField;
            Utils.AddListener(GCom, "ConfirmBtn", OnClickOK);
            Utils.AddListener(GCom, "ConfirmSingleBtn", OnClickOK);
            Utils.AddListener(GCom, "CancelBtn", OnClickCancle);
            Utils.AddListener(GCom, "closeBtn", OnClickCancle);
            Utils.AddListener(GCom, "ButtonNotice", OnClickOK);

            // 5.0.26
            Utils.AddListener(GCom, "ConfirmRepairBtn", OnClickOK);
            Utils.AddListener(GCom, "CancelRepairBtn", OnClickCancle);
        }

        public void OnShow(Parameter param)
        {
            boxType = (ENoticeBoxType)param["type"];
            // The box type's number is also the index of the "noticeType" controller page that
            // selects the layout.
            this.m_NoticeTypeCtrl.selectedIndex = (int)boxType;
            this.m_OnOk = param.IsExist("ok") ? (Action)param["ok"] : null;
            this.m_OnCancel = param.IsExist("cancel") ? (Action)param["cancel"] : null;
            var values = param.IsExist("values") ? (object[])param["values"] : null;
            var key = (string)param["key"];
            // Title and message overrides come from an optional nested Parameter.
            Parameter parameter = param.IsExist("parameter") ? (Parameter)param["parameter"] : null;

            var title = parameter != null && parameter.IsExist("title") ? (string)parameter["title"] : "";
            if (!string.IsNullOrEmpty(title))
            {
                this.mTextTitle.text = title;
            }
            this.lblDescribe.text = string.Empty;

            // The message text is chosen in order of priority. An explicit "message" wins.
            // Otherwise the key is looked up in LanguageContent.config and formatted with the
            // optional "values". An unknown key is shown as it is. For example, a text "Size
            // {0}MB" with values {12} shows "Size 12MB".
            string message = string.Empty;
            var tmpMessage = parameter != null && parameter.IsExist("message") ? (string)parameter["message"] : null;
            if (!string.IsNullOrEmpty(tmpMessage))
            {
                message = tmpMessage;
            }
            else if (!string.IsNullOrEmpty(key))
            {
                if (!LanguageContent.config.ContainsKey(key))
                {
                    message = key;
                }
                else
                {
                    message = LanguageContent.config[key];
                    message = values == null ? message : string.Format(message, values);
                }
            }

            // The text field depends on the type; any other type gets no message text, and
            // describeLbl was already cleared above.
            if (boxType == ENoticeBoxType.NormalType || boxType == ENoticeBoxType.SimpleType)
            {
                lblDescribe.text = message;
            }
            else if (boxType == ENoticeBoxType.NormalRichType)
            {
                textTipDesc.text = message;
            }
            // 5.0.26 更新弹窗
            else if (boxType == ENoticeBoxType.ThreeButtonType)
            {
                Utils.SetTextField(GCom, "repairGameText", message);
            }

            // With no title given, the localized notice title is used.
            if (string.IsNullOrEmpty(title))
            {
                this.mTextTitle.text = LanguageContent.config["UI_TIP_NOTICE"];
            }

            // Button titles are set to localized text on every show.
            GCom.GetChild("ButtonNotice").asButton.title = LanguageContent.config["UI_TIP_CONFIRM"];
            GCom.GetChild("ConfirmRepairBtn").asButton.title = LanguageContent.config["UI_TIP_CONFIRM"];
            GCom.GetChild("CancelRepairBtn").asButton.title = LanguageContent.config["UI_TIP_CANCLE"];
        }

        private void OnClickOK()
        {
            // Close runs before the callback, so the box is already gone when the callback runs.
            Close();
            if (this.m_OnOk == null)
                return;

            this.m_OnOk();
        }

        private void OnClickCancle()
        {
            Close();
            if (this.m_OnCancel == null)
                return;

            this.m_OnCancel();
        }
    }
}
