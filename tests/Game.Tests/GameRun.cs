using System;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One run of the game as the host starts it: a fresh engine, the server stand-in on a free
    /// loopback port, and the first scene built by the host.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly StubServer Server;

        public GameRun(bool serverSelect = false, Action<StubServer> beforeStart = null)
        {
            PlayerLoop.Reset();
            Server = new StubServer();
            Server.Start(0);
            if (beforeStart != null)
            {
                beforeStart(Server);
            }
            Host.Program.Start(Server.Domain, serverSelect);
        }

        /// <summary>
        /// A returning user: the login token of an earlier run is saved on the device; setup runs
        /// before the start, with the server stand-in up.
        /// </summary>
        public static GameRun Returning(Action<StubServer> setup = null)
        {
            return new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "returning");
                if (setup != null)
                {
                    setup(server);
                }
            });
        }

        /// <summary>
        /// A returning user on a device that has been through every tutorial.
        /// </summary>
        public static GameRun PastTutorials(Action<StubServer> setup = null)
        {
            return Returning(server =>
            {
                TutorialProgress.MarkALLEventsAsCompleted();
                if (setup != null)
                {
                    setup(server);
                }
            });
        }

        public PageState Page
        {
            get { return PageManager.IsInstantiated ? PageManager.Instance.CurrentPageState : PageState.None; }
        }

        public string Screen
        {
            get { return string.Join("\n", PlayerLoop.ScreenTexts()); }
        }

        public void WaitForPage(PageState page, int maxFrames = 600)
        {
            Assert.True(PlayerLoop.RunUntil(() => Page == page, maxFrames), "page " + Page + " instead of " + page + "\n" + Screen);
            PlayerLoop.RunFrames(30);
        }

        /// <summary>
        /// From the first page, the burger menu's button to a page, as a user opens it.
        /// </summary>
        public void OpenFromMenu(string button, PageState page)
        {
            WaitForPage(PageState.Page_Next_Match);
            Tap("buttonMenu");
            Tap(button);
            WaitForPage(page);
        }

        /// <summary>
        /// The component of that type on a shown object, or null.
        /// </summary>
        public static T Shown<T>() where T : Component
        {
            T found = UnityEngine.Object.FindObjectOfType<T>();
            return found != null && found.gameObject.activeInHierarchy ? found : null;
        }

        public void Tap(string name)
        {
            Assert.True(PlayerLoop.Tap(name), "no active object named " + name + "\n" + Screen);
            PlayerLoop.RunFrames(30);
        }

        // No stand-in user stays signed in for the next run.
        public void Dispose()
        {
            Facebook.Unity.FacebookStandIn.SetUser(null, null);
            GooglePlayGamesPlugin.GooglePlayStandIn.SetUser(null, null, null);
            PlayerLoop.Reset();
            Server.Dispose();
        }
    }
}
