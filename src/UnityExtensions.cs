using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Extensions
{
    /// <summary>
    /// Extension methods on engine objects.
    /// </summary>
    public static class UnityExtensions
    {
        /// <summary>
        /// Puts the object and all its children on the named layer.
        /// </summary>
        public static void ChangeLayersRecursively(this GameObject gameObject, string layerName)
        {
            GenericFunctions.ChangeLayersRecursively(gameObject, layerName, new List<string>());
        }

        /// <summary>
        /// Resets the local transform: position zero, no rotation, scale one.
        /// </summary>
        public static void ResetLocalValues(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
