// Stand-in for the camera package Cinemachine: the confiner and the virtual camera keep what the
// scripts set; there is no camera to move. Not the package.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;

        /// <summary>The package caches the bounding shape; this stand-in keeps no cache.</summary>
        public void InvalidatePathCache() { }
    }

    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
    }
}
