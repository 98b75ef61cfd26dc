// Stand-in for LeanTween (tweening library): sets each tween's end value and runs its callbacks on the frame clock; nothing is animated.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    // ---- Alpha and colour ----

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        LTDescr tween = Add(canvasGroup.gameObject, time);
        tween.toFloat = to;
        tween.apply = () =>
        {
            if (canvasGroup != null)
            {
                canvasGroup.alpha = to;
            }
        };
        return tween;
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toFloat = to;
        tween.apply = () => SetAlpha(gameObject, to);
        return tween;
    }

    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        return alpha(rectTransform.gameObject, to, time);
    }

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toColor = to;
        tween.apply = () => SetColor(gameObject, to);
        return tween;
    }

    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        return color(rectTransform.gameObject, to, time);
    }

    // ---- Scale ----

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toVector = to;
        tween.apply = () => gameObject.transform.localScale = to;
        return tween;
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        return scale(rectTransform.gameObject, to, time);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.localScale, (t, v) => t.localScale = v, 0);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.localScale, (t, v) => t.localScale = v, 1);
    }

    // ---- Position ----

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toVector = to;
        tween.apply = () => gameObject.transform.position = to;
        return tween;
    }

    // Moves to where the other transform is when the tween runs.
    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toVector = to.position;
        tween.apply = () =>
        {
            if (to != null)
            {
                tween.toVector = to.position;
            }
            gameObject.transform.position = tween.toVector;
        };
        return tween;
    }

    // A RectTransform moves by its anchored position, as UI elements do.
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        LTDescr tween = Add(rectTransform.gameObject, time);
        tween.toVector = to;
        tween.apply = () => rectTransform.anchoredPosition = new Vector2(to.x, to.y);
        return tween;
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.position, (t, v) => t.position = v, 0);
    }

    public static LTDescr moveX(RectTransform rectTransform, float to, float time)
    {
        LTDescr tween = Add(rectTransform.gameObject, time);
        tween.toFloat = to;
        tween.toVector = new Vector3(to, 0f, 0f);
        tween.apply = () =>
        {
            Vector2 position = rectTransform.anchoredPosition;
            position.x = to;
            rectTransform.anchoredPosition = position;
        };
        return tween;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toVector = to;
        tween.apply = () => gameObject.transform.localPosition = to;
        return tween;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.localPosition, (t, v) => t.localPosition = v, 0);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.localPosition, (t, v) => t.localPosition = v, 1);
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.localPosition, (t, v) => t.localPosition = v, 2);
    }

    // ---- Rotation ----

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toVector = to;
        tween.apply = () => gameObject.transform.eulerAngles = to;
        return tween;
    }

    // A RectTransform turns by the given degrees around its z axis.
    public static LTDescr rotate(RectTransform rectTransform, float to, float time)
    {
        LTDescr tween = Add(rectTransform.gameObject, time);
        tween.toFloat = to;
        tween.apply = () =>
        {
            Vector3 angles = rectTransform.localEulerAngles;
            angles.z += to;
            rectTransform.localEulerAngles = angles;
        };
        return tween;
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toVector = to;
        tween.apply = () => gameObject.transform.localEulerAngles = to;
        return tween;
    }

    public static LTDescr rotateX(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.eulerAngles, (t, v) => t.eulerAngles = v, 0);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.eulerAngles, (t, v) => t.eulerAngles = v, 1);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return AxisTween(gameObject, to, time, t => t.eulerAngles, (t, v) => t.eulerAngles = v, 2);
    }

    // Turns the object by the given degrees around an axis of its own space.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toFloat = add;
        tween.apply = () =>
        {
            Transform transform = gameObject.transform;
            transform.localRotation = transform.localRotation * Quaternion.AngleAxis(add, axis);
        };
        return tween;
    }

    // ---- Values (the update callbacks receive the end value) ----

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        // The from value is ignored in this stub, whereas LeanTween starts the value at from and
        // moves it to the end value over the time.
        LTDescr tween = Add(gameObject, time);
        tween.toFloat = to;
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
    {
        // As with the float overload, the from vector is ignored in this stub.
        LTDescr tween = Add(gameObject, time);
        tween.toVector = new Vector3(to.x, to.y, 0f);
        return tween.setOnUpdateVector2(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        // The from colour is ignored in this stub.
        LTDescr tween = Add(gameObject, time);
        tween.toColor = to;
        return tween;
    }

    // ---- Timing and control ----

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr tween = Add(null, 0f);
        tween.delay = delayTime;
        tween.onComplete = callback;
        return tween;
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr tween = Add(gameObject, 0f);
        tween.delay = delayTime;
        tween.onComplete = callback;
        return tween;
    }

    // Drops the object's pending and looping tweens; none of their callbacks run.
    public static void cancel(GameObject gameObject)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            LTDescr tween = tweens[i];
            if (tween.hasTarget && ReferenceEquals(tween.target, gameObject))
            {
                tween.cancelled = true;
                tweens.RemoveAt(i);
            }
        }
    }

    public static void cancel(int uniqueId)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (tweens[i].id == uniqueId)
            {
                tweens[i].cancelled = true;
                tweens.RemoveAt(i);
            }
        }
    }

    public static bool isTweening(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens)
        {
            if (tween.hasTarget && ReferenceEquals(tween.target, gameObject) && tween.target != null)
            {
                return true;
            }
        }
        return false;
    }

    // ---- Internals ----

    static LTDescr AxisTween(GameObject gameObject, float to, float time, Func<Transform, Vector3> get, Action<Transform, Vector3> set, int axis)
    {
        LTDescr tween = Add(gameObject, time);
        tween.toFloat = to;
        tween.toVector = new Vector3(axis == 0 ? to : 0f, axis == 1 ? to : 0f, axis == 2 ? to : 0f);
        tween.apply = () =>
        {
            Transform transform = gameObject.transform;
            Vector3 v = get(transform);
            v[axis] = to;
            set(transform, v);
        };
        return tween;
    }

    static void SetAlpha(GameObject gameObject, float alpha)
    {
        foreach (Graphic graphic in gameObject.GetComponents<Graphic>())
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
        }
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            Color c = spriteRenderer.color;
            c.a = alpha;
            spriteRenderer.color = c;
        }
    }

    static void SetColor(GameObject gameObject, Color color)
    {
        foreach (Graphic graphic in gameObject.GetComponents<Graphic>())
        {
            graphic.color = color;
        }
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }
    }

    static LTDescr Add(GameObject target, float time)
    {
        EnsureRunner();
        LTDescr tween = new LTDescr(target, time);
        tween.startTime = Time.time;
        tween.createdFrame = runner.frame;
        tweens.Add(tween);
        return tween;
    }

    // The runner is a hidden object kept across scene loads; when it has been destroyed (e.g. by a
    // reset of the scene) a new one is made and the tweens of the old scene are dropped.
    static void EnsureRunner()
    {
        if (runner != null)
        {
            return;
        }
        tweens.Clear();
        GameObject go = new GameObject("~LeanTween");
        go.hideFlags = HideFlags.HideAndDontSave;
        UnityEngine.Object.DontDestroyOnLoad(go);
        runner = go.AddComponent<LeanTweenRunner>();
    }

    // Called by the runner once per frame: runs every tween made on an earlier frame whose delay and
    // duration have passed (an endless loop: its delay), in the order they were made.
    internal static void Tick(LeanTweenRunner caller)
    {
        if (caller != runner)
        {
            return;
        }
        float now = Time.time;
        List<LTDescr> due = new List<LTDescr>();
        foreach (LTDescr tween in tweens)
        {
            if (!tween.started && tween.createdFrame < caller.frame && now - tween.startTime >= tween.delay + (tween.IsLoopingForever ? 0f : tween.time) - 0.0001f)
            {
                due.Add(tween);
            }
        }
        foreach (LTDescr tween in due)
        {
            if (tween.cancelled)
            {
                continue;
            }
            if ((tween.hasTarget || tween.apply != null) && tween.target == null)
            {
                // Its object was destroyed (or never there): the tween goes silently.
                tweens.Remove(tween);
                continue;
            }
            if (!tween.IsLoopingForever)
            {
                tweens.Remove(tween);
            }
            try
            {
                tween.Fire();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        // Endless loops stay listed for isTweening until cancelled or their object is gone.
        tweens.RemoveAll(t => t.hasTarget && t.target == null);
    }
}

internal sealed class LeanTweenRunner : MonoBehaviour
{
    internal int frame;

    void Update()
    {
        frame++;
        LeanTween.Tick(this);
    }
}
