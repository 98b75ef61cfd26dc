// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script lifecycle by reflection, coroutines and Invoke on the frame clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;
        internal bool registered;

        public bool useGUILayout { get; set; }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (go == null || destroyed || !go.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Lifecycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                m = Lifecycle.FindMethod(GetType(), methodName, 1);
            }
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            Coroutine co = StartCoroutine(e);
            if (co != null)
            {
                co.methodName = methodName;
            }
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in PlayerLoop.coroutines.ToArray())
            {
                if (co.owner == this && co.root == routine)
                {
                    co.Kill();
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.Kill();
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in PlayerLoop.coroutines.ToArray())
            {
                if (co.owner == this && co.methodName == methodName)
                {
                    co.Kill();
                }
            }
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.PendingInvoke { owner = this, method = methodName, due = Time.timeAsDouble + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeat rate of zero or less is stored as given, with no check, while Unity rejects
            // repeat rates that are not above a small positive minimum instead of scheduling them.
            PlayerLoop.invokes.Add(new PlayerLoop.PendingInvoke { owner = this, method = methodName, due = Time.timeAsDouble + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            PlayerLoop.invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public bool IsInvoking()
        {
            return PlayerLoop.invokes.Any(i => i.owner == this);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.invokes.Any(i => i.owner == this && i.method == methodName);
        }
    }

    // Calls the script messages (Awake, Start, Update, ...) found by reflection whatever their access.
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition);
                if (found != null)
                {
                    break;
                }
            }
            cache[key] = found;
            return found;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(m.IsStatic ? null : mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
            }
            return null;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return FindMethod(mb.GetType(), name, 0) != null;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed)
            {
                return;
            }
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnabled || mb.destroyed || !mb.m_Enabled || !mb.go.IsLive)
            {
                return;
            }
            mb.onEnabled = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled)
            {
                return;
            }
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void Start(MonoBehaviour mb)
        {
            mb.started = true;
            IEnumerator e = Call(mb, "Start") as IEnumerator;
            if (e != null && !mb.destroyed && mb.go.IsLive)
            {
                mb.StartCoroutine(e);
            }
        }

        internal static void Message(MonoBehaviour mb, string name)
        {
            Call(mb, name);
        }

        internal static void Destroyed(MonoBehaviour mb)
        {
            if (mb.awoken)
            {
                Call(mb, "OnDestroy");
            }
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            object[] args = new[] { value };
            if (m == null || (value == null && m.GetParameters()[0].ParameterType.IsValueType))
            {
                m = FindMethod(mb.GetType(), name, 0);
                args = null;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(m.IsStatic ? null : mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
            }
            return true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal int yieldFrame;
        internal double resumeTime;
        internal bool endOfFrame;
        internal int endOfFrameIndex;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Kill()
        {
            done = true;
            stack.Clear();
            PlayerLoop.coroutines.Remove(this);
        }

        // Whether the yielded condition lets the coroutine go on in the normal coroutine phase.
        internal bool Ready()
        {
            if (endOfFrame)
            {
                return false;
            }
            if (PlayerLoop.frameIndex <= yieldFrame)
            {
                Coroutine c = waitFor as Coroutine;
                AsyncOperation a = waitFor as AsyncOperation;
                if (c == null && a == null)
                {
                    return false;
                }
            }
            if (waitFor is WaitForSeconds)
            {
                return Time.timeAsDouble + 1e-6 >= resumeTime;
            }
            if (waitFor is Coroutine)
            {
                return ((Coroutine)waitFor).done;
            }
            if (waitFor is AsyncOperation)
            {
                return ((AsyncOperation)waitFor).isDone;
            }
            // Any other yielded value, WaitForFixedUpdate included, resumes on a later frame in
            // the normal coroutine phase in this stub, whereas Unity resumes a coroutine that
            // yielded WaitForFixedUpdate after the next FixedUpdate.
            return true;
        }

        internal void Step()
        {
            endOfFrame = false;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    Kill();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = y;
                yieldFrame = PlayerLoop.frameIndex;
                WaitForSeconds wfs = y as WaitForSeconds;
                if (wfs != null)
                {
                    resumeTime = Time.timeAsDouble + wfs.seconds;
                }
                if (y is WaitForEndOfFrame)
                {
                    endOfFrame = true;
                    endOfFrameIndex = PlayerLoop.inFrame ? PlayerLoop.frameIndex : PlayerLoop.frameIndex + 1;
                }
                return;
            }
            if (stack.Count == 0)
            {
                done = true;
                PlayerLoop.coroutines.Remove(this);
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = PlayerLoop.unscaledTime + waitTime;
                }
                if (PlayerLoop.unscaledTime + 1e-6 >= until)
                {
                    until = -1;
                    return false;
                }
                return true;
            }
        }

        public override void Reset()
        {
            until = -1;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        Action<AsyncOperation> completedHandlers;

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>
        /// Progress jumps straight from 0 to 1 on completion in this stub, whereas Unity reports
        /// values in between while the operation runs.
        /// </summary>
        public float progress
        {
            get { return done ? 1f : 0f; }
        }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (done)
                {
                    value(this);
                }
                else
                {
                    completedHandlers += value;
                }
            }
            remove { completedHandlers -= value; }
        }

        internal void Complete()
        {
            if (done)
            {
                return;
            }
            done = true;
            Action<AsyncOperation> h = completedHandlers;
            completedHandlers = null;
            if (h != null)
            {
                try
                {
                    h(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
