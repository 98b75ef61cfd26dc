// Stand-in for UnityEngine.Events (Unity engine): UnityEvent with runtime listeners and serialized (persistent) calls, UnityAction delegates.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode
    {
        EventDefined,
        Void,
        Object,
        Int,
        Float,
        String,
        Bool
    }

    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2
    }

    // One call wired in a view (Resources JSON: {"target": "#path", "type": "Comp", "method": "Name", "arg": value}).
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal PersistentListenerMode m_Mode;
        [SerializeField] internal UnityEventCallState m_CallState = UnityEventCallState.RuntimeOnly;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal float m_FloatArgument;
        [SerializeField] internal string m_StringArgument;
        [SerializeField] internal bool m_BoolArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return m_PersistentCalls[index].m_Target;
        }

        public string GetPersistentMethodName(int index)
        {
            return m_PersistentCalls[index].m_MethodName;
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            m_PersistentCalls[index].m_CallState = state;
        }

        public abstract void RemoveAllListeners();

        internal void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.m_CallState == UnityEventCallState.Off || Object.IsNull(call.m_Target) || string.IsNullOrEmpty(call.m_MethodName))
                {
                    continue;
                }
                object[] callArgs;
                switch (call.m_Mode)
                {
                    case PersistentListenerMode.Void: callArgs = new object[0]; break;
                    case PersistentListenerMode.Object: callArgs = new object[] { call.m_ObjectArgument }; break;
                    case PersistentListenerMode.Int: callArgs = new object[] { call.m_IntArgument }; break;
                    case PersistentListenerMode.Float: callArgs = new object[] { call.m_FloatArgument }; break;
                    case PersistentListenerMode.String: callArgs = new object[] { call.m_StringArgument }; break;
                    case PersistentListenerMode.Bool: callArgs = new object[] { call.m_BoolArgument }; break;
                    default: callArgs = args; break;
                }
                // The lookup here is given only the method name and argument count, whereas Unity
                // also matches the parameter type recorded for the serialized call.
                MethodInfo m = Lifecycle.FindMethod(call.m_Target.GetType(), call.m_MethodName, callArgs.Length);
                if (m == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.m_MethodName + " on " + call.m_Target.GetType().Name);
                    continue;
                }
                try
                {
                    m.Invoke(m.IsStatic ? null : call.m_Target, callArgs.Length == 0 ? null : callArgs);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            calls.Remove(call);
        }

        public override void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in calls.ToArray())
            {
                a();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized]
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            calls.Remove(call);
        }

        public override void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in calls.ToArray())
            {
                a(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        [NonSerialized]
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            calls.Remove(call);
        }

        public override void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(new object[] { arg0, arg1 });
            foreach (UnityAction<T0, T1> a in calls.ToArray())
            {
                a(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        [NonSerialized]
        readonly List<UnityAction<T0, T1, T2>> calls = new List<UnityAction<T0, T1, T2>>();

        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            calls.Remove(call);
        }

        public override void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            InvokePersistent(new object[] { arg0, arg1, arg2 });
            foreach (UnityAction<T0, T1, T2> a in calls.ToArray())
            {
                a(arg0, arg1, arg2);
            }
        }
    }
}
