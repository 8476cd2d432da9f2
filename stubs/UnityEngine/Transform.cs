// Stand-in for Unity's Transform: a position kept relative to the parent (world position = parent's
// world position + local position times the parent's world scale, so a parent's negative scale mirrors
// its children, as in Unity; there is no rotation), localScale, and the parent/root/children hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionValue;
        internal Vector3 localScaleValue = new Vector3(1f, 1f, 1f);
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get
            {
                Vector3 p = localPositionValue;
                for (Transform t = parentTransform; (object)t != null; t = t.parentTransform)
                    p = Scale(p, t.localScaleValue) + t.localPositionValue;
                return p;
            }
            set
            {
                if ((object)parentTransform == null)
                {
                    localPositionValue = value;
                    return;
                }
                // A parent scaled to nothing along an axis leaves that axis of the offset unscaled.
                Vector3 offset = value - parentTransform.position, scale = parentTransform.LossyScale;
                localPositionValue = new Vector3(Unscale(offset.x, scale.x), Unscale(offset.y, scale.y), Unscale(offset.z, scale.z));
            }
        }

        static float Unscale(float offset, float scale) { return Math.Abs(scale) < 1e-6f ? offset : offset / scale; }

        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        // The product of the local scales up the parent chain.
        internal Vector3 LossyScale
        {
            get
            {
                Vector3 s = localScaleValue;
                for (Transform t = parentTransform; (object)t != null; t = t.parentTransform)
                    s = Scale(s, t.localScaleValue);
                return s;
            }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        // Setting the parent keeps the world position, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if ((object)value == (object)parentTransform) return;
                for (Transform t = value; (object)t != null; t = t.parentTransform)
                    if ((object)t == (object)this) throw new InvalidOperationException("A transform can't be its own ancestor.");
                Vector3 world = position;
                bool was = owner.activeInHierarchy;
                bool wasInScene = owner.InScene;
                if ((object)parentTransform != null) StandIn.Engine.RemoveSame(parentTransform.children, this);
                parentTransform = value;
                if ((object)value != null) value.children.Add(this);
                position = world;
                StandIn.Engine.Changed();
                bool now = owner.activeInHierarchy;
                if (was == now || !wasInScene || !owner.InScene) return;
                if (now) StandIn.Engine.BecameActive(owner);
                else StandIn.Engine.BecameInactive(owner);
            }
        }

        internal Transform RootTransform
        {
            get
            {
                Transform t = this;
                while ((object)t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public Transform root { get { return RootTransform; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }

        // Walks the children by index, as Unity's enumerator does, so a child leaving mid-walk does not throw.
        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform outer;
            int index = -1;

            public ChildEnumerator(Transform outer) { this.outer = outer; }

            public object Current { get { return outer.GetChild(index); } }

            public bool MoveNext() { return ++index < outer.childCount; }

            public void Reset() { index = -1; }
        }
    }
}
