// A stand-in for the Unity engine: a camera with a 60° vertical field of view on a 1920x1080 screen.
using System;

namespace UnityEngine
{
    public class Camera : Component
    {
        private const float Width = 1920, Height = 1080;
        private static readonly float tanHalf = MathF.Tan(MathF.PI / 6);

        public static Camera main => FindFirstObjectByType<Camera>();

        // Screen points count from the bottom left corner, in pixels.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = new Vector3((pos.x / Width * 2 - 1) * tanHalf * Width / Height, (pos.y / Height * 2 - 1) * tanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        // z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.rotation.inverse * (position - transform.position);
            return new Vector3(
                (local.x / (local.z * tanHalf * Width / Height) + 1) / 2 * Width,
                (local.y / (local.z * tanHalf) + 1) / 2 * Height,
                local.z);
        }
    }
}
