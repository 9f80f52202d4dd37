/*
 * Lists five download view kinds, from Loading at 0 through Window at 4.
 */
using UnityEngine;

namespace App
{
        public enum UIDownloadViewType
        {
                Loading = 0,
                Background_Video = 1,
                FullScreen_Video = 2,
                Splash = 3,
                Window = 4
        }
}
