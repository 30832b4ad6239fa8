// Stands in for UmbraEvolution's per-layer culling component: a plain component holding a cull
// distance for each of the 32 layers and a default distance; nothing is culled here.
using System;
using System.Linq;
using UnityEngine;

namespace UmbraEvolution
{
    public class PerLayerCulling : MonoBehaviour
    {
        [Serializable]
        public class LayerCullInfo
        {
            public float cullDistance;
        }

        public LayerCullInfo[] layerCullInfos = Enumerable.Range(0, 32).Select(i => new LayerCullInfo()).ToArray();
        public float defaultCullDistance;
    }
}
