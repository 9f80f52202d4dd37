// Stand-in for the Admix ad SDK start-up: Start creates the core object once.
using UnityEngine;

namespace Admix.AdmixCore
{
    public static class AdmixInitializer
    {
        /// <summary>
        /// Creates the core AdmixManager on its own GameObject that survives scene changes.
        /// A second call keeps the existing one.
        /// </summary>
        public static void Start()
        {
            if (AdmixManager.Instance != null)
            {
                Debug.Log("AdmixInitializer >> Start: already started");
                return;
            }
            GameObject go = new GameObject("AdmixCore");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<AdmixManager>();
            Debug.Log("AdmixInitializer >> Start: core created");
        }
    }
}
