// Stand-in for the Admix ad SDK core: the core object, created by AdmixInitializer.Start, which
// keeps the GDPR consent string it is given. Plain, no ads.
using UnityEngine;

namespace Admix.AdmixCore
{
    public class AdmixManager : MonoBehaviour
    {
        private static AdmixManager instance;

        /// <summary>
        /// The core object, or null before AdmixInitializer.Start ran (or once it was destroyed).
        /// </summary>
        public static AdmixManager Instance
        {
            get { return instance ? instance : null; }
        }

        /// <summary>
        /// The last GDPR string given to SetGDPRString, or null.
        /// </summary>
        public string GDPRString { get; private set; }

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public void SetGDPRString(string gdprString)
        {
            GDPRString = gdprString;
            Debug.Log($"AdmixManager >> SetGDPRString: {gdprString}");
        }
    }
}
