// Stand-ins for Unity's UI package, TextMeshPro, URP's Light2D, UnityWebRequest and DOTween, not those packages: the
// members that the game calls. A web request is a GET through HttpClient; a tween moves a value each frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (Action call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        string url;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation { webRequest = this };
            client.GetStringAsync(url).ContinueWith(get =>
            {
                downloadHandler.text = get.IsCompletedSuccessfully ? get.Result : null;
                // Complete runs on a thread-pool thread here, so completed handlers do too, where
                // Unity raises completed on the main thread; a failed GET only leaves text null.
                operation.Complete();
            });
            return operation;
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }
}

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine }

    public class Tween
    {
        internal readonly Component target;
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float endValue, duration;
        float startValue, delay, elapsed;
        bool begun;
        Ease ease;

        internal Tween(Component target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            (this.target, this.getter, this.setter, this.endValue, this.duration) = (target, getter, setter, endValue, duration);
            Engine.Tweens.Add(this);
        }

        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween SetEase(Ease value) { ease = value; return this; }

        // Moves the value one frame on; true when the tween is over.
        internal bool Tick(float seconds)
        {
            if (target == null) return true;
            elapsed += seconds;
            if (elapsed < delay) return false;
            if (!begun) startValue = getter();
            begun = true;
            float t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
            setter(startValue + (endValue - startValue) * (ease == Ease.InOutSine ? (1f - MathF.Cos(MathF.PI * t)) / 2f : t));
            return t >= 1f;
        }
    }

    public static class TweenShortcuts
    {
        public static Tween DOFade(this Image image, float endValue, float duration) =>
            new Tween(image, () => image.color.a, alpha => image.color.a = alpha, endValue, duration);

        /// <summary>
        /// The complete argument is ignored here: matching tweens are dropped where they stand,
        /// where DOTween with true first sets their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => Engine.Tweens.RemoveAll(tween => tween.target == target);
    }
}
