// Stand-in for DOTween (DG.Tweening): the Transform tweens that src/ calls. Each moves its target
// frame by frame over the duration, from a runner kept across scene loads, and then runs OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        Transform target;
        float duration, elapsed;
        Action<float> apply;
        Action complete;

        public Tweener OnComplete(Action action)
        {
            complete = action;
            return this;
        }

        internal static Tweener Start(Transform target, float duration, Action<float> apply)
        {
            if (TweenRunner.instance == null)
            {
                var runner = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(runner);
                TweenRunner.instance = runner.AddComponent<TweenRunner>();
            }
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            TweenRunner.tweens.Add(tween);
            return tween;
        }

        /// <summary>Moves one frame on; true once the tween has ended or lost its target.</summary>
        internal bool Advance()
        {
            if (target == null) return true;
            elapsed += Time.deltaTime;
            // Progress grows linearly with time here, whereas DOTween eases with OutQuad by
            // default, so a real tween covers most of its distance early.
            apply(Math.Min(1, elapsed / duration));
            if (elapsed < duration) return false;
            complete?.Invoke();
            return true;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        internal static TweenRunner instance;
        internal static List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (Tweener tween in tweens.ToList()) if (tween.Advance()) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.localPosition;
            return Tweener.Start(t, duration, k => t.localPosition = from + (to - from) * k);
        }

        public static Tweener DOLocalMoveY(this Transform t, float y, float duration)
        {
            Vector3 from = t.localPosition;
            return Tweener.Start(t, duration, k => t.localPosition = new Vector3(from.x, from.y + (y - from.y) * k, from.z));
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.localScale;
            return Tweener.Start(t, duration, k => t.localScale = from + (to - from) * k);
        }
    }
}
