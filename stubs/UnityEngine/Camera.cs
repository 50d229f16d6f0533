// Stand-in for the Unity engine (not the real engine): a camera with a real perspective projection
// from its transform's pose, its vertical field of view and the screen size.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float near = 0.3f;

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                return Engine.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled && !c.destroyed);
            }
        }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        float Aspect { get { return (float)Screen.width / Screen.height; } }

        // p.x, p.y in pixels from the bottom-left; p.z the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
            var local = new Vector3(nx * TanHalf * Aspect * p.z, ny * TanHalf * p.z, p.z);
            return transform.position + transform.rotation * local;
        }

        // Pixels from the bottom-left, and z the depth along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx = local.x / (local.z * TanHalf * Aspect), ny = local.y / (local.z * TanHalf);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        // From the point on the near plane, away from the camera.
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 start = ScreenToWorldPoint(new Vector3(p.x, p.y, near));
            return new Ray(start, start - transform.position);
        }
    }
}
