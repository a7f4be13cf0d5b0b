using UnityEngine;

namespace Talbefen.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Finds a descendant, inactive ones included, by name or by a path such as "Bar/Image"
        /// whose first part may sit at any depth. The shallowest match wins. Null when nothing
        /// matches; that is logged as an error unless the child is optional.
        /// </summary>
        public static Transform SearchForNamedChild(this Transform parent, string name, bool optional = false)
        {
            string[] parts = name.Split('/');
            Transform found = FindPath(parent, parts);
            if (found == null && !optional)
            {
                Debug.LogErrorFormat("SearchForNamedChild: no child \"{0}\" under {1}", name, parent.name);
            }
            return found;
        }

        /// <summary>
        /// The component T on the named descendant, or null.
        /// </summary>
        public static T SearchForNamedChild<T>(this Transform parent, string name, bool optional = false) where T : Component
        {
            Transform child = parent.SearchForNamedChild(name, optional);
            return child == null ? null : child.GetComponent<T>();
        }

        private static Transform FindPath(Transform parent, string[] parts)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform match = FollowPath(parent.GetChild(i), parts, 0);
                if (match != null)
                {
                    return match;
                }
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform match = FindPath(parent.GetChild(i), parts);
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }

        private static Transform FollowPath(Transform node, string[] parts, int index)
        {
            if (node.name != parts[index])
            {
                return null;
            }
            if (index == parts.Length - 1)
            {
                return node;
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Transform match = FollowPath(node.GetChild(i), parts, index + 1);
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }
    }
}
