// Stand-in for the Taiyou channel SDK (GameTaiyou): SDKFloatingMenu, the SDK's floating button, kept on
// the TaiyouSDK object. Plain state, no drawing.
using UnityEngine;

namespace GameTaiyou
{
    public class SDKFloatingMenu : MonoBehaviour
    {
        /// <summary>Whether the floating button is on screen.</summary>
        public bool IsShowing { get; set; }

        /// <summary>The player hid the button; ShowFloatingMenu(true) leaves it hidden until SetUserNotHide.</summary>
        public bool UserHidden { get; private set; }

        /// <summary>The player hides the button by hand.</summary>
        public void HideByUser()
        {
            UserHidden = true;
            IsShowing = false;
            Debug.Log("SDKFloatingMenu >> HideByUser");
        }

        public void SetUserNotHide()
        {
            UserHidden = false;
            Debug.Log("SDKFloatingMenu >> SetUserNotHide");
        }
    }
}
