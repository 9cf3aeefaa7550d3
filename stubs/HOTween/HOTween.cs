// Stand-in for the HOTween tweening library: tweens of float, Vector3 and Color fields or
// properties that advance with the engine's frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    using Holoville.HOTween.Core;

    /// <summary>
    /// Four of the ease types HOTween offers; this stub has no others.
    /// </summary>
    public enum EaseType { Linear, EaseInSine, EaseOutQuad, EaseInOutQuad }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string name, object endValue) { props.Add(new KeyValuePair<string, object>(name, endValue)); return this; }
        public TweenParms Ease(EaseType type) { ease = type; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
    }

    public class Tweener
    {
        class Property
        {
            public Func<object> get;
            public Action<object> set;
            public object from, to;
        }

        readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        readonly List<Property> properties = new List<Property>();
        float elapsed;
        public bool isComplete { get; private set; }

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            foreach (var p in parms.props)
            {
                var type = target.GetType();
                var field = type.GetField(p.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var prop = field == null ? type.GetProperty(p.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                if (field == null && prop == null) throw new ArgumentException(type.Name + " has no member " + p.Key);
                var property = field != null
                    ? new Property { get = () => field.GetValue(target), set = v => field.SetValue(target, v) }
                    : new Property { get = () => prop.GetValue(target), set = v => prop.SetValue(target, v) };
                property.from = property.get();
                property.to = property.from is float ? Convert.ToSingle(p.Value) : p.Value;
                properties.Add(property);
            }
        }

        public void Kill() { isComplete = true; }

        internal void Update(float delta)
        {
            if (isComplete) return;
            var unityObject = target as UnityEngine.Object;
            if (!ReferenceEquals(unityObject, null) && unityObject == null) { Kill(); return; }
            elapsed += delta;
            var t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            var k = Ease(parms.ease, t);
            foreach (var p in properties) p.set(Lerp(p.from, p.to, k));
            if (t >= 1)
            {
                isComplete = true;
                if (parms.onComplete != null) parms.onComplete();
            }
        }

        static float Ease(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static object Lerp(object from, object to, float k)
        {
            if (from is float) return (float)from + ((float)to - (float)from) * k;
            if (from is Vector3) return (Vector3)from + ((Vector3)to - (Vector3)from) * k;
            if (from is Color)
            {
                Color a = (Color)from, b = (Color)to;
                return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
            }
            // Values other than float, Vector3 and Color keep their start value until the tween
            // ends and then jump to the end value, where HOTween also tweens types such as int,
            // Vector2 and Quaternion smoothly.
            return k >= 1 ? to : from;
        }
    }

    public static class HOTween
    {
        class Runner : MonoBehaviour
        {
            void Awake() { DontDestroyOnLoad(gameObject); }
            void Update() { HOTween.Update(Time.deltaTime); }
        }

        static readonly List<Tweener> tweens = new List<Tweener>();
        static Runner runner;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (runner == null) runner = new GameObject("HOTween").AddComponent<Runner>();
            var tween = new Tweener(target, duration, parms);
            tweens.Add(tween);
            return tween;
        }

        static void Update(float delta)
        {
            foreach (var t in tweens.ToArray()) t.Update(delta);
            tweens.RemoveAll(t => t.isComplete);
        }
    }
}
