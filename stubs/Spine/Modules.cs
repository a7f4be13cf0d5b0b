// Stand-in for Spine-Unity's modules: SkeletonRenderSeparator (splits a skeleton's drawing into
// parts renderers at its separator slots; here each part is a child MeshRenderer with its own
// sorting order) and AttachmentTools' SkinUtilities (skin cloning).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine.Unity.Modules
{
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonPartsRenderer : MonoBehaviour
    {
        public MeshRenderer MeshRenderer => GetComponent<MeshRenderer>();
    }

    public class SkeletonRenderSeparator : MonoBehaviour
    {
        public List<SkeletonPartsRenderer> partsRenderers = new List<SkeletonPartsRenderer>();

        // One part per separator slot plus one (when addMinimumPartsRenderers), plus the extras;
        // part i sorts at baseSortingOrder + i * sortingOrderIncrement.
        public static SkeletonRenderSeparator AddToSkeletonRenderer(SkeletonRenderer skeletonRenderer, int sortingLayerID = 0, int extraPartsRenderers = 0, int sortingOrderIncrement = 5, int baseSortingOrder = 0, bool addMinimumPartsRenderers = true)
        {
            var separator = skeletonRenderer.gameObject.AddComponent<SkeletonRenderSeparator>();
            int count = (addMinimumPartsRenderers ? skeletonRenderer.separatorSlots.Count + 1 : 0) + extraPartsRenderers;
            for (int i = 0; i < count; i++)
            {
                var part = new GameObject(skeletonRenderer.name + " Renderer " + i);
                part.transform.SetParent(skeletonRenderer.transform, false);
                SkeletonPartsRenderer parts = part.AddComponent<SkeletonPartsRenderer>();
                parts.MeshRenderer.sortingOrder = baseSortingOrder + i * sortingOrderIncrement;
                separator.partsRenderers.Add(parts);
            }
            return separator;
        }
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        // A new skin holding the skeleton's current skin entries (and the default skin's, if asked),
        // attachments copied when cloneAttachments is set.
        public static Skin GetClonedSkin(this Skeleton skeleton, string newSkinName, bool includeDefaultSkin = false, bool cloneAttachments = false, bool cloneMeshesAsLinked = true)
        {
            var clone = new Skin(newSkinName);
            var sources = new List<Skin>();
            if (includeDefaultSkin) sources.Add(skeleton.Data.DefaultSkin);
            if (skeleton.Skin != null) sources.Add(skeleton.Skin);
            foreach (var entry in sources.SelectMany(s => s.Attachments))
                clone.SetAttachment(entry.Key.Key, entry.Key.Value, cloneAttachments ? entry.Value.Copy() : entry.Value);
            return clone;
        }
    }
}
