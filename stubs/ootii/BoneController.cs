// Stand-in for ootii's Bone Controller: a BoneController holds motors (values only); nothing is posed.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Actors.BoneControllers
{
    public abstract class BoneControllerMotor
    {
        internal BoneControllerMotor Copy() { return (BoneControllerMotor)MemberwiseClone(); }
    }

    /// <summary>Head look-at motor; holds the target it is given.</summary>
    public class LookAtMotor : BoneControllerMotor
    {
        public Transform TargetTransform;
    }

    public class BoneController : MonoBehaviour
    {
        /// <summary>The motors set up on this controller (a scene or test adds them).</summary>
        public List<BoneControllerMotor> Motors = new List<BoneControllerMotor>();

        /// <summary>The first motor of type T, or null.</summary>
        public T GetMotor<T>() where T : BoneControllerMotor
        {
            foreach (BoneControllerMotor m in Motors)
            {
                if (m is T found) return found;
            }
            return null;
        }

        protected internal override void OnCloned(Component source)
        {
            base.OnCloned(source);
            List<BoneControllerMotor> copies = new List<BoneControllerMotor>();
            foreach (BoneControllerMotor m in Motors) copies.Add(m == null ? null : m.Copy());
            Motors = copies;
        }
    }
}

namespace com.ootii.Cameras
{
    // src imports this namespace but uses none of its types.
    internal static class CamerasNamespacePlaceholder { }
}
