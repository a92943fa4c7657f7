// Stand-in for UnityEngine.Animations' ParentConstraint: follows its first source at the offset it had when locked.
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform;
        public float weight;
    }

    public class ParentConstraint : MonoBehaviour
    {
        public List<ConstraintSource> sources = new List<ConstraintSource>();
        public bool constraintActive;
        bool isLocked;
        Vector3 offsetPosition;
        Quaternion offsetRotation = Quaternion.identity;

        public int sourceCount => sources.Count;
        public ConstraintSource GetSource(int index) => sources[index];
        public void SetSource(int index, ConstraintSource source) => sources[index] = source;
        /// <summary>Locking keeps the present offset from the first source.</summary>
        public bool locked
        {
            get => isLocked;
            set
            {
                isLocked = value;
                var s = sourceCount > 0 ? sources[0].sourceTransform : null;
                if (value && s != null)
                {
                    offsetPosition = s.InverseTransformPoint(transform.position);
                    offsetRotation = Quaternion.Inverse(s.rotation) * transform.rotation;
                }
            }
        }

        protected internal override void OnCloned(Component source) { sources = new List<ConstraintSource>(sources); }

        void LateUpdate()
        {
            var s = sourceCount > 0 ? sources[0].sourceTransform : null;
            // Only the first source is followed, fully whenever its weight is above zero, unlike
            // Unity's ParentConstraint, which blends all its sources by their weights.
            if (!constraintActive || s == null || sources[0].weight <= 0) return;
            transform.SetPositionAndRotation(s.TransformPoint(offsetPosition), s.rotation * offsetRotation);
        }
    }
}
