// Stand-in for AVPro Video (video player plugin): the component that shows a player's picture on
// a mesh; here it only holds the mesh's renderer.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class ApplyToMesh : MonoBehaviour
    {
        private MeshRenderer meshRenderer;

        /// <summary>
        /// The renderer the video is shown on; by default the MeshRenderer on the same GameObject.
        /// </summary>
        public MeshRenderer MeshRenderer
        {
            get
            {
                if (!meshRenderer)
                {
                    meshRenderer = GetComponent<MeshRenderer>();
                }
                return meshRenderer;
            }
            set { meshRenderer = value; }
        }
    }
}
