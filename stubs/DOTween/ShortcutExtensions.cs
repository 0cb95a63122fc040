// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO* calls on engine objects the game makes.
// Each tween's target is the component; it stops when that component's object is destroyed.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Tweener.Lerp(a.x, b.x, t), Tweener.Lerp(a.y, b.y, t), Tweener.Lerp(a.z, b.z, t));
        }

        private static float ShortAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            d = d > 180f ? d - 360f : d < -180f ? d + 360f : d;
            return a + d;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp);
        }

        /// <summary>Fast takes each angle the short way round; FastBeyond360 tweens the numbers as given.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (a, b, t) => mode == RotateMode.FastBeyond360
                    ? Lerp(a, b, t)
                    : Lerp(a, new Vector3(ShortAngle(a.x, b.x), ShortAngle(a.y, b.y), ShortAngle(a.z, b.z)), t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.localScale.y,
                v => target.localScale = new Vector3(target.localScale.x, v, target.localScale.z), endValue, duration, Tweener.Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, Tweener.Lerp);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, Tweener.Lerp);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return Tweener.Make(target, () => target.color, v => target.color = v, endValue, duration,
                (a, b, t) => new Color(Tweener.Lerp(a.r, b.r, t), Tweener.Lerp(a.g, b.g, t), Tweener.Lerp(a.b, b.b, t), Tweener.Lerp(a.a, b.a, t)));
        }

        /// <summary>Pauses every live tween whose target is this component; returns how many.</summary>
        public static int DOPause(this Component target)
        {
            // Only tweens whose target is this component are matched, while DOTween also pauses
            // tweens that have the component set as their id.
            return DOTween.ForEach(t => ReferenceEquals(t.target, target), t => t.playing = false);
        }
    }
}
