// Stand-in for LTDescr (LeanTween tweening library): one tween's settings and callbacks; the runner applies its end value after its delay.
using System;
using UnityEngine;

public class LTDescr
{
    static int lastId;

    // Callbacks the code sets directly (tween.onComplete = ...).
    public Action onComplete;
    public Action onStart;
    public Action<float> onUpdateFloat;

    internal GameObject target;
    internal bool hasTarget;
    internal Action apply;
    internal float toFloat;
    internal Vector3 toVector;
    internal Color toColor;
    internal float delay;
    internal float time;
    internal float startTime;
    internal int createdFrame;
    internal int loopCount;
    internal bool started;
    internal bool cancelled;

    LeanTweenType ease;
    bool destroyOnComplete;
    bool hasFrom;
    float from;
    Action<Vector2> onUpdateVector2;
    Action<Color> onUpdateColor;
    object onUpdateParam;

    internal LTDescr(GameObject target, float time)
    {
        this.target = target;
        this.hasTarget = !ReferenceEquals(target, null);
        this.time = time;
        this.id = ++lastId;
    }

    public int id { get; private set; }

    public int uniqueId
    {
        get { return id; }
    }

    // An endless loop (loop count below zero) never completes: it stays listed until cancelled.
    internal bool IsLoopingForever
    {
        get { return loopCount < 0; }
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setFrom(float from)
    {
        // Nothing is animated, so the start value is only recorded: the end value is set at once.
        hasFrom = true;
        this.from = from;
        return this;
    }

    public LTDescr setOnStart(Action onStart)
    {
        this.onStart = onStart;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateVector2(Action<Vector2> onUpdate)
    {
        onUpdateVector2 = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateColor(Action<Color> onUpdate)
    {
        onUpdateColor = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateParam(object onUpdateParam)
    {
        this.onUpdateParam = onUpdateParam;
        return this;
    }

    public LTDescr setDestroyOnComplete(bool doesDestroy)
    {
        destroyOnComplete = doesDestroy;
        return this;
    }

    // Loops: the end value is applied once; an endless loop then stays "tweening" until cancelled,
    // a counted loop completes at once.
    public LTDescr setLoopPingPong()
    {
        loopCount = -1;
        return this;
    }

    public LTDescr setLoopPingPong(int loops)
    {
        loopCount = loops;
        return this;
    }

    public LTDescr setLoopClamp()
    {
        loopCount = -1;
        return this;
    }

    public LTDescr setLoopCount(int loopCount)
    {
        this.loopCount = loopCount;
        return this;
    }

    public LTDescr setRepeat(int repeat)
    {
        loopCount = repeat;
        return this;
    }

    // Runs the tween: start callback, end value, update callbacks with the end value, then (unless it
    // loops forever) the complete callbacks and the optional destroy of its object.
    internal void Fire()
    {
        started = true;
        if (onStart != null)
        {
            onStart();
        }
        if (apply != null)
        {
            apply();
        }
        if (onUpdateFloat != null)
        {
            onUpdateFloat(toFloat);
        }
        if (onUpdateVector2 != null)
        {
            onUpdateVector2(new Vector2(toVector.x, toVector.y));
        }
        if (onUpdateColor != null)
        {
            onUpdateColor(toColor);
        }
        if (IsLoopingForever)
        {
            return;
        }
        if (onComplete != null)
        {
            onComplete();
        }
        if (destroyOnComplete && target != null)
        {
            UnityEngine.Object.Destroy(target);
        }
    }
}
