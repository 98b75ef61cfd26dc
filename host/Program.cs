// The host: does the engine's part for the game. It builds what the first scene holds (the loader
// with AppInitializer and its LoaderBar child), points Config.API_DOMAIN at the server stand-in,
// runs frames, and between frames reads commands from standard input:
//   tap NAME     a touch on the active object of that name
//   screen       prints the current page and its active texts
//   frames N     runs N more frames
//   slide NAME V a drag of the active slider of that name to the value V
//   quit
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const int FRAMES_PER_COMMAND = 90;

        public static bool ServerSelectMode;

        /// <summary>
        /// The first scene: the loader object whose first child holds the loader bar.
        /// </summary>
        public static void BuildScene()
        {
            GameObject loader = new GameObject("Loader", typeof(RectTransform));
            GameObject loadingImage = new GameObject("LoadingImage", typeof(RectTransform));
            loadingImage.transform.SetParent(loader.transform, false);
            loadingImage.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 40);
            GameObject loaderBar = new GameObject("LoaderBar", typeof(RectTransform));
            loaderBar.transform.SetParent(loadingImage.transform, false);
            loader.SetActive(false);
            AppInitializer initializer = loader.AddComponent<AppInitializer>();
            initializer.pagesToPreload = new PageState[0];
            initializer.serverSelectgMode = ServerSelectMode;
            loader.SetActive(true);
        }

        /// <summary>
        /// Starts the game against the server at apiDomain.
        /// </summary>
        public static void Start(string apiDomain, bool serverSelectMode)
        {
            Config.API_DOMAIN = apiDomain;
            ServerSelectMode = serverSelectMode;
            PlayerLoop.SceneBuilder = BuildScene;
            BuildScene();
        }

        /// <summary>
        /// Runs n frames. Frames here run faster than real time while the live match feed answers
        /// in real time, so before each frame this waits (up to 5 s) while the feed owes an answer
        /// to its connect or subscription, as the frame loop waits for web requests, and while the
        /// feed is subscribed each frame takes its real time.
        /// </summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                CymeTia.LiveMatchConnection feed = UnityEngine.Object.FindObjectOfType<CymeTia.LiveMatchConnection>();
                Stopwatch waited = Stopwatch.StartNew();
                while (feed != null && feed.WaitingForService && waited.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(1);
                }
                if (feed != null && feed.State == CymeTia.LiveMatchConnection.STATE_SUBSCRIBED)
                {
                    Thread.Sleep((int)(PlayerLoop.FrameStep * 1000));
                }
                PlayerLoop.RunFrames(1);
            }
        }

        public static string Screen()
        {
            string page = PageManager.IsInstantiated ? PageManager.Instance.CurrentPageState.ToString() : "None";
            return "page: " + page + Environment.NewLine + string.Join(Environment.NewLine, PlayerLoop.ScreenTexts());
        }

        public static void Main(string[] args)
        {
            string api = "http://127.0.0.1:8085";
            bool serverSelect = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--api" && i + 1 < args.Length)
                {
                    api = args[++i];
                }
                else if (args[i] == "--server-select")
                {
                    serverSelect = true;
                }
                else if (args[i] == "--token" && i + 1 < args.Length)
                {
                    // A stored login token, as a returning user's device has.
                    PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, args[++i]);
                }
                else if (args[i] == "--bonus-offer" && i + 1 < args.Length)
                {
                    // The engagement service's campaign at the manager hub: a timed offer of this type.
                    DeltaDNA.DeltaDNAStandIn.SetCampaign("manager_hub", "{\"parameters\":{\"action\":\"bonus_offer\",\"offer\":{\"type\":\"" + args[++i] + "\",\"expires_in\":3600}}}");
                }
            }
            Start(api, serverSelect);
            RunFrames(FRAMES_PER_COMMAND * 3);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                {
                    break;
                }
                if (line == "screen")
                {
                    Console.WriteLine(Screen());
                }
                else if (line.StartsWith("tap "))
                {
                    string name = line.Substring(4).Trim();
                    Console.WriteLine(PlayerLoop.Tap(name) ? "tapped " + name : "no active object named " + name);
                    RunFrames(FRAMES_PER_COMMAND);
                }
                else if (line.StartsWith("frames "))
                {
                    int frames;
                    RunFrames(int.TryParse(line.Substring(7), out frames) ? frames : FRAMES_PER_COMMAND);
                }
                else if (line.StartsWith("slide "))
                {
                    string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    GameObject go = parts.Length == 3 ? PlayerLoop.FindActive(parts[1]) : null;
                    UnityEngine.UI.Slider slider = go != null ? go.GetComponent<UnityEngine.UI.Slider>() : null;
                    float value;
                    if (slider != null && slider.interactable && float.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                    {
                        slider.value = value;
                        Console.WriteLine("slid " + parts[1] + " to " + slider.value);
                    }
                    else
                    {
                        Console.WriteLine("no active slider named " + (parts.Length > 1 ? parts[1] : ""));
                    }
                    PlayerLoop.RunFrames(FRAMES_PER_COMMAND);
                }
                else if (line.Length > 0)
                {
                    Console.WriteLine("commands: tap NAME, slide NAME VALUE, screen, frames N, quit");
                }
            }
        }
    }
}
