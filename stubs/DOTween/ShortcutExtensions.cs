// Stand-in for DOTween's shortcut methods (DG.Tweening.ShortcutExtensions): the DO… calls the game
// makes on Transform and Camera. Each starts a tween on the hidden runner and returns it. Not the real
// library.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform: position ----

        /// <summary>Moves the world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, () => target.position, v => target.position = v, LerpVector3, endValue, duration);
        }

        /// <summary>Moves the local position to endValue.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, () => target.localPosition, v => target.localPosition = v, LerpVector3, endValue, duration);
        }

        /// <summary>Moves the local position's x to endValue, leaving y and z to others.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Start(target, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, LerpFloat, endValue, duration);
        }

        /// <summary>Moves the local position's y to endValue, leaving x and z to others.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Start(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, LerpFloat, endValue, duration);
        }

        // ---- Transform: scale and rotation ----

        /// <summary>Scales the local scale to endValue.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, () => target.localScale, v => target.localScale = v, LerpVector3, endValue, duration);
        }

        /// <summary>Turns the world rotation to endValue.</summary>
        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Start(target, () => target.rotation, v => target.rotation = v, (a, b, t) => Quaternion.Slerp(a, b, t), endValue, duration);
        }

        /// <summary>
        /// With RotateMode.WorldAxisAdd, turns the transform by endValue (Euler degrees around the world
        /// axes) on top of the rotation it starts from; a full 360 ends where it began.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Tweener tween = new AddRotationTweener(target, endValue, duration);
            TweenRunner.Add(tween);
            return tween;
        }

        // ---- Camera ----

        /// <summary>Changes the camera's orthographic size to endValue.</summary>
        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Start(target, () => target.orthographicSize, v => target.orthographicSize = v, LerpFloat, endValue, duration);
        }

        // ---- helpers ----

        static Tweener Start<T>(UnityEngine.Object target, System.Func<T> getter, System.Action<T> setter, System.Func<T, T, float, T> lerp, T endValue, float duration)
        {
            Tweener tween = new ValueTweener<T>(target, getter, setter, lerp, endValue, duration);
            TweenRunner.Add(tween);
            return tween;
        }

        // Unclamped, so an ease that runs past the end (InOutBack) overshoots as it should.
        static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        /// <summary>Adds a rotation around the world axes, in proportion to the time run.</summary>
        sealed class AddRotationTweener : Tweener
        {
            readonly Transform transform;
            readonly Vector3 addEuler;
            Quaternion startRotation;

            internal AddRotationTweener(Transform target, Vector3 addEuler, float duration) : base(target, duration)
            {
                transform = target;
                this.addEuler = addEuler;
            }

            internal override void Begin()
            {
                startRotation = transform.rotation;
            }

            internal override void Apply(float t)
            {
                transform.rotation = Quaternion.Euler(addEuler.x * t, addEuler.y * t, addEuler.z * t) * startRotation;
            }

            internal override void ApplyEnd()
            {
                transform.rotation = Quaternion.Euler(addEuler.x, addEuler.y, addEuler.z) * startRotation;
            }
        }
    }
}
