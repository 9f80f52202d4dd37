// Stand-in for the Taiyou channel SDK (GameTaiyou): SDKFloatingMenu, the SDK's floating button, kept on
// the TaiyouSDK object. Plain state, no drawing; the player never hides the button by hand here.
using UnityEngine;

namespace GameTaiyou
{
    public class SDKFloatingMenu : MonoBehaviour
    {
        /// <summary>Whether the floating button is on screen.</summary>
        public bool IsShowing { get; set; }

        /// <summary>Lets ShowFloatingMenu(true) show the button even after the player hid it; nothing hides it here.</summary>
        public void SetUserNotHide()
        {
            Debug.Log("SDKFloatingMenu >> SetUserNotHide");
        }
    }
}
