//Stand-in for the Unity engine: cameras, physics, renderers, particles and the attributes and yields the scripts use
using System;

namespace UnityEngine
{
    public class Camera : Component
    {
        //The camera of the object tagged MainCamera
        public static Camera main
        {
            get { return Engine.objects.Find(o => o.tag == "MainCamera")?.GetComponent<Camera>(); }
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Bodies have no mass here: forces act as on a mass of 1, where Unity divides them by
        /// Rigidbody2D.mass.
        /// </summary>
        public Vector2 velocity;
        public float drag;
        public float angularVelocity;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 added)
        {
            force += added;
        }

        public void AddTorque(float added)
        {
            torque += added;
        }

        //One physics step for a mass of 1: the forces added since the last step, then drag, then the move
        internal void Step(float step)
        {
            velocity = (velocity + force * step) / (1f + drag * step);
            angularVelocity += torque * step * 180f / MathF.PI;
            force = Vector2.zero;
            torque = 0f;
            transform.position += (Vector3)(velocity * step);
            transform.angle += angularVelocity * step;
        }
    }

    public struct RaycastHit2D
    {
    }

    public static class Physics2D
    {
        //There are no colliders in the stand-in, so a ray hits nothing
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D();
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class LineRenderer : Component
    {
        public Color startColor;
        public Color endColor;
        public float widthMultiplier = 1f;
        public Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] newPositions)
        {
            positions = (Vector3[])newPositions.Clone();
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public float startSize;
        public float startSpeed;
    }

    public class WaitForEndOfFrame
    {
    }

    public class SerializeField : Attribute
    {
    }
}
