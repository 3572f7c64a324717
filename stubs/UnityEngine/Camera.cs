// Stand-in for UnityEngine's Camera: an orthographic projection to screen pixels, no renderer; not Unity's engine.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        /// <summary>The first enabled camera, active in the hierarchy, whose object is tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    foreach (Component c in go.components)
                        if (c is Camera cam && cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        /// <summary>Pixels from the bottom-left of the screen; orthographicSize is half the screen
        /// height in world units; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = (Screen.height / 2f) / orthographicSize;
            return new Vector3(Screen.width / 2f + local.x * pixelsPerUnit,
                               Screen.height / 2f + local.y * pixelsPerUnit,
                               local.z);
        }
    }
}
