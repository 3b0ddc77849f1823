// Stand-in for the Unity engine's Transform, Vector3 and Quaternion: positions and rotations in world space,
// children following their parent; the math is handed on to System.Numerics.
using System.Collections.Generic;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // There is no scale: world position is the parent's position plus the parent's
            // rotation applied to the local offset. Unity's Transform also applies the parents'
            // scale.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : parent.rotation.Inverse() * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.Inverse() * value;
        }

        /// <summary>Moves this under the new parent, keeping its place in the world.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(newParent);
            position = worldPosition;
            rotation = worldRotation;
            gameObject.Refresh();
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        /// <summary>Turns +z toward the point, with +y as near to worldUp as that allows.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Numerics.Vector3 forward = Numerics.Vector3.Normalize((worldPosition - position).value);
            Numerics.Vector3 right = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(worldUp.value, forward));
            Numerics.Vector3 up = Numerics.Vector3.Cross(forward, right);
            rotation = new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(
                right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1)));
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(Numerics.Vector3 value) : this(value.X, value.Y, value.Z) { }

        internal Numerics.Vector3 value => new Numerics.Vector3(x, y, z);

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.value + b.value);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.value - b.value);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal readonly Numerics.Quaternion value;

        internal Quaternion(Numerics.Quaternion value) => this.value = value;

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        // Hamilton products, as the engine's: a * b turns by b first, then by a.
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(Numerics.Vector3.Transform(point.value, rotation.value));
        internal Quaternion Inverse() => new Quaternion(Numerics.Quaternion.Inverse(value));
    }
}
