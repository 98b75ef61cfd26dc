// Stand-in for the Unity engine's player loop: the frame loop, scene registry, Destroy processing, plus the host/test calls (RunFrames, Tap, ScreenTexts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static float FrameStep = 1f / 30f;
        public static Action SceneBuilder;

        static string resourcesRoot;

        internal class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal class PendingDestroy
        {
            internal Object target;
            internal double due;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
        internal static readonly List<Action> nextFrameActions = new List<Action>();
        internal static readonly List<UnityWebRequest> inflight = new List<UnityWebRequest>();

        internal static int frameIndex;
        internal static bool inFrame;
        internal static double time;
        internal static double unscaledTime;
        internal static int frameCount;
        internal static double levelLoadTime;

        internal static string pendingSceneName;
        internal static int pendingSceneIndex;
        internal static AsyncOperation pendingSceneOp;
        internal static bool pendingScene;

        public static string ResourcesRoot
        {
            get
            {
                if (resourcesRoot == null)
                {
                    resourcesRoot = FindDefaultResourcesRoot();
                }
                return resourcesRoot;
            }
            set
            {
                resourcesRoot = value;
                Resources.ClearCache();
            }
        }

        static string FindDefaultResourcesRoot()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "Game.sln")))
                    {
                        return Path.Combine(d.FullName, "Resources");
                    }
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        }

        // ---- frames ----

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame();
            }
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond())
                {
                    return true;
                }
                RunFrame();
            }
            return cond();
        }

        static void RunFrame()
        {
            frameIndex++;
            inFrame = true;
            try
            {
                FinishWebRequests();
                foreach (Action a in nextFrameActions.ToArray())
                {
                    nextFrameActions.Remove(a);
                    Guard(a);
                }

                behaviours.RemoveAll(b => b.destroyed);
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && mb.onEnabled && !mb.destroyed && mb.go.IsLive)
                    {
                        Lifecycle.Start(mb);
                    }
                }
                // FixedUpdate runs exactly once per frame in this stub; Unity runs it on its fixed
                // timestep, which can be zero or several times in one frame depending on the
                // elapsed time.
                CallAll("FixedUpdate");
                CallAll("Update");

                foreach (Coroutine co in coroutines.ToArray())
                {
                    if (co.done || !coroutines.Contains(co))
                    {
                        continue;
                    }
                    if (co.owner.destroyed || !co.owner.go.IsLive)
                    {
                        co.Kill();
                        continue;
                    }
                    if (co.Ready())
                    {
                        co.Step();
                    }
                }

                foreach (PendingInvoke inv in invokes.ToArray())
                {
                    if (!invokes.Contains(inv))
                    {
                        continue;
                    }
                    if (inv.owner.destroyed)
                    {
                        invokes.Remove(inv);
                        continue;
                    }
                    if (time + 1e-6 < inv.due)
                    {
                        continue;
                    }
                    if (inv.rate < 0)
                    {
                        invokes.Remove(inv);
                    }
                    else
                    {
                        inv.due = Math.Max(inv.due + inv.rate, time + (inv.rate > 0 ? 0 : FrameStep));
                    }
                    Lifecycle.Message(inv.owner, inv.method);
                }

                CallAll("LateUpdate");

                foreach (Coroutine co in coroutines.ToArray())
                {
                    if (co.done || !co.endOfFrame || co.endOfFrameIndex > frameIndex || !coroutines.Contains(co))
                    {
                        continue;
                    }
                    if (co.owner.destroyed || !co.owner.go.IsLive)
                    {
                        co.Kill();
                        continue;
                    }
                    co.Step();
                }

                foreach (PendingDestroy pd in destroyQueue.ToArray())
                {
                    if (pd.due <= time + 1e-6)
                    {
                        destroyQueue.Remove(pd);
                        DestroyNow(pd.target);
                    }
                }

                if (pendingScene)
                {
                    LoadPendingScene();
                }
            }
            finally
            {
                inFrame = false;
                // Time moves by the fixed FrameStep scaled by Time.timeScale rather than by
                // measured real time as in Unity, so frames are repeatable: at the default 1/30
                // and a timeScale of 0.5, each frame adds about 0.0167 seconds.
                time += FrameStep * Time.timeScale;
                unscaledTime += FrameStep;
                frameCount++;
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.onEnabled && !mb.destroyed && mb.go.IsLive && Lifecycle.Has(mb, message))
                {
                    Lifecycle.Message(mb, message);
                }
            }
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void NextFrame(Action a)
        {
            nextFrameActions.Add(a);
        }

        static void FinishWebRequests()
        {
            if (inflight.Count == 0)
            {
                return;
            }
            Task[] tasks = inflight.Where(r => r.task != null).Select(r => r.task).ToArray();
            try
            {
                // Blocks the frame for up to 15 seconds on the outstanding requests, so a request
                // is normally finished and published at the start of the next frame; in Unity a
                // request runs in the background and can take many frames.
                Task.WaitAll(tasks, TimeSpan.FromSeconds(15));
            }
            catch (Exception)
            {
            }
            foreach (UnityWebRequest r in inflight.ToArray())
            {
                if (r.task == null || r.task.IsCompleted)
                {
                    inflight.Remove(r);
                    r.Publish();
                }
            }
        }

        static void LoadPendingScene()
        {
            pendingScene = false;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
            // The new scene is built by the SceneBuilder callback rather than loaded from scene
            // data as in Unity, and the old roots not marked to survive are destroyed at once, at
            // the end of the frame that asked for the load.
            SceneManagement.SceneManager.SetActive(pendingSceneName, pendingSceneIndex);
            levelLoadTime = time;
            if (SceneBuilder != null)
            {
                Guard(SceneBuilder);
            }
            SceneManagement.SceneManager.RaiseLoaded();
            AsyncOperation op = pendingSceneOp;
            pendingSceneOp = null;
            if (op != null)
            {
                op.Complete();
            }
        }

        public static void Reset()
        {
            // Objects made while others are torn down (an OnDisable reaching a singleton) go too.
            for (int pass = 0; pass < 5 && roots.Count > 0; pass++)
            {
                foreach (GameObject root in roots.ToArray())
                {
                    try
                    {
                        DestroyNow(root);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            nextFrameActions.Clear();
            inflight.Clear();
            pendingScene = false;
            pendingSceneOp = null;
            PlayerPrefs.DeleteAll();
            Input.pointerOver = null;
            Input.pointerHeld = Input.pointerDown = Input.pointerUp = false;
            time = 0;
            unscaledTime = 0;
            levelLoadTime = 0;
            frameCount = 0;
            frameIndex = 0;
            Time.timeScale = 1f;
            Resources.ClearCache();
            EventSystem.current = null;
            SceneManagement.SceneManager.SetActive(null, 0);
        }

        // ---- scene registry ----

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, list);
            }
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (go.destroyed)
            {
                return;
            }
            list.Add(go);
            foreach (Transform ch in go.transformRef.children)
            {
                Collect(ch.go, list);
            }
        }

        // The nth (from 1) active object of that name, in the order the screen lists them.
        public static GameObject FindActive(string name, int n = 1)
        {
            return SceneObjects().Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            if (!mb.registered)
            {
                mb.registered = true;
                behaviours.Add(mb);
            }
            if (c.go.IsLive)
            {
                Lifecycle.Awake(mb);
                if (!mb.destroyed && c.go.IsLive)
                {
                    Lifecycle.Enable(mb);
                }
            }
        }

        // Awake/OnEnable for everything that just became live under go.
        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants(false).ToArray())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!g.IsLive)
                    {
                        break;
                    }
                    if (!mb.registered)
                    {
                        mb.registered = true;
                        behaviours.Add(mb);
                    }
                    Lifecycle.Awake(mb);
                    if (!mb.destroyed && g.IsLive)
                    {
                        Lifecycle.Enable(mb);
                    }
                }
            }
        }

        // OnDisable for everything under go that was live, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            CollectWasActive(go, list, true);
            foreach (GameObject g in list)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    Lifecycle.Disable(mb);
                    StopCoroutines(mb);
                }
            }
        }

        static void CollectWasActive(GameObject go, List<GameObject> list, bool isRoot)
        {
            if (!isRoot && !go.activeSelfFlag)
            {
                return;
            }
            list.Add(go);
            foreach (Transform ch in go.transformRef.children.ToArray())
            {
                CollectWasActive(ch.go, list, false);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == mb)
                {
                    co.Kill();
                }
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.destroyPending = true;
            }
            destroyQueue.Add(new PendingDestroy { target = obj, due = time + Math.Max(0f, delay) });
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectAll(go, all);
            foreach (GameObject g in all)
            {
                if (g.IsLive)
                {
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        Lifecycle.Disable(mb);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed)
                    {
                        Lifecycle.Destroyed(mb);
                        StopCoroutines(mb);
                        invokes.RemoveAll(i => i.owner == mb);
                    }
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            Transform p = go.transformRef.parentRef;
            if (p != null)
            {
                p.children.Remove(go.transformRef);
                go.transformRef.parentRef = null;
            }
            roots.Remove(go);
        }

        static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform ch in go.transformRef.children.ToArray())
            {
                CollectAll(ch.go, list);
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (c.go != null && c.go.IsLive)
                {
                    Lifecycle.Disable(mb);
                }
                Lifecycle.Destroyed(mb);
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
            if (c.go != null)
            {
                c.go.components.Remove(c);
            }
        }

        // ---- host / test input and screen ----

        public static bool Tap(string name, int n = 1)
        {
            return Tap(FindActive(name, n));
        }

        // The user's typing of text into the active input field of that name: the text is set as the
        // keyboard sets it (the change listeners run), then the edit ends (the end-of-edit listeners
        // run). False when there is no such field or it takes no input.
        public static bool Type(string name, string text, int n = 1)
        {
            GameObject go = FindActive(name, n);
            TMPro.TMP_InputField tmpField = go != null ? go.GetComponent<TMPro.TMP_InputField>() : null;
            UI.InputField field = go != null ? go.GetComponent<UI.InputField>() : null;
            if (tmpField != null && tmpField.interactable)
            {
                tmpField.text = text;
                tmpField.onEndEdit.Invoke(tmpField.text);
                return true;
            }
            if (field != null && field.interactable)
            {
                field.text = text;
                field.onEndEdit.Invoke(field.text);
                return true;
            }
            return false;
        }

        public static bool Tap(GameObject go)
        {
            if (go == null || !go.IsLive)
            {
                return false;
            }
            for (Transform t = go.transformRef; t != null; t = t.parentRef)
            {
                bool stop = false;
                foreach (CanvasGroup cg in t.go.GetComponents<CanvasGroup>())
                {
                    if (!cg.enabled)
                    {
                        continue;
                    }
                    if (!cg.blocksRaycasts)
                    {
                        return false;
                    }
                    stop |= cg.ignoreParentGroups;
                }
                if (stop)
                {
                    break;
                }
            }
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ped.position = new Vector2(Screen.width / 2f, Screen.height / 2f);
            ped.pressPosition = ped.position;
            ped.button = PointerEventData.InputButton.Left;
            ped.clickCount = 1;
            ped.clickTime = Time.unscaledTime;
            ped.eligibleForClick = true;
            RaycastResult hit = new RaycastResult { gameObject = go, screenPosition = ped.position };
            ped.pointerCurrentRaycast = hit;
            ped.pointerPressRaycast = hit;
            ped.pointerEnter = go;
            ped.hovered.Add(go);

            ExecuteEvents.ExecuteHierarchy(go, ped, ExecuteEvents.pointerEnterHandler);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, ped, ExecuteEvents.pointerDownHandler);
            ped.pointerPress = pressed ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            ped.rawPointerPress = go;
            ExecuteEvents.ExecuteHierarchy(go, ped, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(go, ped, ExecuteEvents.pointerClickHandler);
            ped.eligibleForClick = false;
            ped.pointerPress = null;
            ExecuteEvents.ExecuteHierarchy(go, ped, ExecuteEvents.pointerExitHandler);
            ped.pointerEnter = null;
            // As Unity does for a click on an enabled collider: OnMouseDown, then OnMouseUpAsButton.
            Collider collider = go.GetComponent<Collider>();
            // Unity picks the collider by a raycast from the camera under the pointer; here only
            // the tapped object's own collider is looked at, it only has to be enabled, and the
            // messages go to that object's enabled MonoBehaviours.
            if (collider != null && collider.enabled)
            {
                foreach (string message in new[] { "OnMouseDown", "OnMouseUpAsButton" })
                {
                    foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    {
                        if (mb.enabled && Lifecycle.Has(mb, message))
                        {
                            Guard(() => Lifecycle.Message(mb, message));
                        }
                    }
                }
            }
            // The touch belongs to a frame (the event system's update): what it destroyed is gone
            // at that frame's end, before the Start of what it created.
            foreach (PendingDestroy pd in destroyQueue.ToArray())
            {
                if (pd.due <= time + 1e-6)
                {
                    destroyQueue.Remove(pd);
                    DestroyNow(pd.target);
                }
            }
            return true;
        }

        // A finger pressed on one object, held there holdSeconds, moved onto another and lifted,
        // a frame at a time: Input reports the left button (down for one frame, held, then up for
        // one frame) and Physics.Raycast hits the collider of the object under the pointer. The
        // pointer sits mid-screen while held and moves 100 px right onto the target.
        public static bool Drag(GameObject from, GameObject to, float holdSeconds = 0.5f)
        {
            if (from == null || !from.activeInHierarchy)
            {
                return false;
            }
            Input.pointerPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Input.pointerOver = from;
            Input.pointerHeld = Input.pointerDown = true;
            RunFrames(1);
            Input.pointerDown = false;
            RunFrames(Math.Max(1, (int)Math.Ceiling(holdSeconds / FrameStep)));
            Input.pointerOver = to;
            Input.pointerPosition += new Vector3(100f, 0f, 0f);
            RunFrames(1);
            Input.pointerHeld = false;
            Input.pointerUp = true;
            RunFrames(1);
            Input.pointerUp = false;
            Input.pointerOver = null;
            return true;
        }

        public static List<string> ScreenTexts()
        {
            List<string> texts = new List<string>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    string s = TextOf(c);
                    if (!string.IsNullOrEmpty(s))
                    {
                        texts.Add(s);
                    }
                }
            }
            return texts;
        }

        internal static string TextOf(Component c)
        {
            if (c == null || c.destroyed)
            {
                return null;
            }
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled)
            {
                return null;
            }
            UI.Text ui = c as UI.Text;
            if (ui != null)
            {
                return ui.text;
            }
            TextMesh tm = c as TextMesh;
            if (tm != null)
            {
                return tm.text;
            }
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                if (t.Name == "TMP_Text")
                {
                    System.Reflection.PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
                    return p == null ? null : (string)p.GetValue(c);
                }
            }
            return null;
        }
    }
}
