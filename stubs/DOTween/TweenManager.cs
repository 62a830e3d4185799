// Stand-in for DOTween's tween manager: the list of running tweens, stepped by the runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            TweenRunner.Tick += Update;
            TweenRunner.Cleared += Clear;
        }

        internal static void Add(Tween t)
        {
            TweenRunner.Ensure();
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t) => s_Tweens.Remove(t);

        internal static int Kill(object target)
        {
            int n = 0;
            if (target == null) return n;
            foreach (var t in s_Tweens.ToArray())
                if (t.active && Equals(t.target, target))
                {
                    t.KillTween();
                    n++;
                }
            return n;
        }

        static void Clear()
        {
            foreach (var t in s_Tweens) t.active = false;
            s_Tweens.Clear();
        }

        static void Update(float deltaTime)
        {
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.active || t.sequence != null) continue;
                // Safe mode: a tween whose target was destroyed stops without callbacks.
                if (t.TargetDestroyed())
                {
                    t.active = false;
                    s_Tweens.Remove(t);
                    continue;
                }
                try
                {
                    t.Goto(t.elapsed + deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                if (t.active && t.completed) t.DoKill();
            }
        }
    }
}
