// Stand-in for UnityEngine (Unity engine): Camera, Collider, Collision, Animator, LayerMask, RectTransformUtility.
namespace UnityEngine
{
    // Screen and world coincide: the UI's root Canvas maps world space onto screen pixels.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active and enabled Camera counts here, with no check of the MainCamera tag that
        /// Unity requires.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Behaviour b in EngineLoop.behaviours)
                {
                    if (b is Camera c && c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;
    }

    public static class LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName) is int i && i >= 0 && layerName != "" ? i : -1;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Fixed at true with no setter, unlike Unity's settable Collider.enabled.
        /// </summary>
        public bool enabled { get; } = true;
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public class Animator : Behaviour
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class SocialPlatformsNamespace
    {
    }
}

namespace UnityEngine.Timeline
{
    internal static class TimelineNamespace
    {
    }
}
