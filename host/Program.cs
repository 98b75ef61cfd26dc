// The host: does the engine's part for the game. It builds what the first scene holds (the loader
// with AppInitializer and its LoaderBar child), points Config.API_DOMAIN at the server stand-in,
// runs frames, and between frames reads commands from standard input:
//   tap NAME [N]  a touch on the (Nth, from 1, in the screen's order) active object of that name
//   type NAME TEXT the user's typing of TEXT into the active input field of that name
//   drag FROM [N] TO [M] a finger pressed on one active object, held, moved onto another and lifted
//   screen        prints the current page and its active texts
//   frames N      runs N more frames
//   slide NAME V  a drag of the active slider of that name to the value V
//   quit
// Flags set the sign-in and ads stand-ins as the tests do: --facebook-user ID TOKEN,
// --google-user ID NAME [TOKEN], --ad-video (the ads stand-in holds a rewarded video).
// --bonus-offer TYPE and --video-offer ID set the engagement stand-in's campaigns (a timed offer at the
// manager hub, a rewarded video on the free offers page).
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

        /// <summary>
        /// The active object named at parts[at], the Nth of that name when a number follows it.
        /// </summary>
        static GameObject Named(string[] parts, ref int at)
        {
            if (at >= parts.Length)
            {
                return null;
            }
            string name = parts[at++];
            int n;
            if (at < parts.Length && int.TryParse(parts[at], out n))
            {
                at++;
                return PlayerLoop.FindActive(name, n);
            }
            return PlayerLoop.FindActive(name);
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
                else if (args[i] == "--facebook-user" && i + 2 < args.Length)
                {
                    Facebook.Unity.FacebookStandIn.SetUser(args[++i], args[++i]);
                }
                else if (args[i] == "--google-user" && i + 2 < args.Length)
                {
                    // The token kept with the Google account is optional.
                    string id = args[++i], name = args[++i];
                    GooglePlayGamesPlugin.GooglePlayStandIn.SetUser(id, name, i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : null);
                }
                else if (args[i] == "--ad-video")
                {
                    IronSourceStandIn.VideoAvailable = true;
                }
                else if (args[i] == "--bonus-offer" && i + 1 < args.Length)
                {
                    // The engagement service's campaign at the manager hub: a timed offer of this type.
                    DeltaDNA.DeltaDNAStandIn.SetCampaign("manager_hub", "{\"parameters\":{\"action\":\"bonus_offer\",\"offer\":{\"type\":\"" + args[++i] + "\",\"expires_in\":3600}}}");
                }
                else if (args[i] == "--video-offer" && i + 1 < args.Length)
                {
                    // The engagement service's campaign on the free offers page: a rewarded video under this transaction.
                    DeltaDNA.DeltaDNAStandIn.SetCampaign("rewarded_videos", "{\"transactionID\":\"" + args[++i] + "\",\"parameters\":{\"action\":\"rewarded_video\"}}");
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
                    // A last word that is a number counts among objects of the same name.
                    string name = line.Substring(4).Trim();
                    int n, space = name.LastIndexOf(' ');
                    if (space < 0 || !int.TryParse(name.Substring(space + 1), out n))
                    {
                        n = 1;
                    }
                    else
                    {
                        name = name.Substring(0, space);
                    }
                    Console.WriteLine(PlayerLoop.Tap(name, n) ? "tapped " + name : "no active object named " + name);
                    RunFrames(FRAMES_PER_COMMAND);
                }
                else if (line.StartsWith("type "))
                {
                    string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    string name = parts.Length > 1 ? parts[1] : "";
                    Console.WriteLine(PlayerLoop.Type(name, parts.Length > 2 ? parts[2] : "") ? "typed into " + name : "no active input field named " + name);
                    RunFrames(FRAMES_PER_COMMAND);
                }
                else if (line.StartsWith("drag "))
                {
                    string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    int at = 1;
                    GameObject from = Named(parts, ref at);
                    GameObject to = Named(parts, ref at);
                    Console.WriteLine(to != null && PlayerLoop.Drag(from, to) ? "dragged onto " + to.name : "no active objects to drag between");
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
                    RunFrames(FRAMES_PER_COMMAND);
                }
                else if (line.Length > 0)
                {
                    Console.WriteLine("commands: tap NAME [N], type NAME TEXT, drag FROM [N] TO [M], slide NAME VALUE, screen, frames N, quit");
                }
            }
        }
    }
}
