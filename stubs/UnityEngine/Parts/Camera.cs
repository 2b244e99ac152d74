// Stand-in for UnityEngine.Camera (Unity rendering): a plain perspective projection from the camera's transform over the whole Screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        // The first enabled camera tagged "MainCamera" among active objects.
        public static Camera main
        {
            get
            {
                foreach (var cam in FindObjectsOfType<Camera>())
                    if (cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        // Unity sets this only while a camera renders; nothing renders here, so it is the main camera.
        public static Camera current => main;

        float Aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;
        float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        // Camera space with z along the camera's forward (distance in front of it).
        Vector3 ToCamera(Vector3 world)
        {
            var t = transform;
            var d = world - t.position;
            return new Vector3(Vector3.Dot(d, t.right), Vector3.Dot(d, t.up), Vector3.Dot(d, t.forward));
        }

        Vector3 FromCamera(Vector3 c)
        {
            var t = transform;
            return t.position + t.right * c.x + t.up * c.y + t.forward * c.z;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var c = ToCamera(position);
            float th = TanHalfFov;
            return new Vector3(0.5f + 0.5f * c.x / (c.z * th * Aspect), 0.5f + 0.5f * c.y / (c.z * th), c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // z is the distance in front of the camera.
        Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float th = TanHalfFov;
            return FromCamera(new Vector3((2f * position.x - 1f) * position.z * th * Aspect, (2f * position.y - 1f) * position.z * th, position.z));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        // The ray starts on the near plane and points away from the camera through the point.
        public Ray ViewportPointToRay(Vector3 position)
        {
            var onNear = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(onNear, onNear - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
        }

        // OpenGL-style matrices, as Unity's: camera space looks down -z.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                var t = transform;
                Vector3 r = t.right, u = t.up, f = t.forward, p = t.position;
                var m = Matrix4x4.identity;
                m.m00 = r.x; m.m01 = r.y; m.m02 = r.z; m.m03 = -Vector3.Dot(r, p);
                m.m10 = u.x; m.m11 = u.y; m.m12 = u.z; m.m13 = -Vector3.Dot(u, p);
                m.m20 = -f.x; m.m21 = -f.y; m.m22 = -f.z; m.m23 = Vector3.Dot(f, p);
                return m;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float th = TanHalfFov, n = nearClipPlane, fa = farClipPlane;
                var m = Matrix4x4.identity;
                m.m00 = 1f / (th * Aspect);
                m.m11 = 1f / th;
                m.m22 = -(fa + n) / (fa - n); m.m23 = -2f * fa * n / (fa - n);
                m.m32 = -1f; m.m33 = 0f;
                return m;
            }
        }
    }
}
