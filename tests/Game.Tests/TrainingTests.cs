using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class TrainingTests
    {
        readonly ITestOutputHelper output;
        public TrainingTests(ITestOutputHelper output) { this.output = output; }

        static GameRun Returning()
        {
            return new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "returning");
                TutorialProgress.MarkALLEventsAsCompleted();
            });
        }

        void Show(GameRun run, string what)
        {
            output.WriteLine("== " + what + " page " + run.Page + "\n" + run.Screen);
        }

        [Fact]
        public void Probe()
        {
            using (GameRun run = Returning())
            {
                PlayerLoop.RunFrames(300);
                PlayerLoop.Tap("buttonMenu");
                PlayerLoop.RunFrames(30);
                PlayerLoop.Tap("buttonMenuTraining");
                PlayerLoop.RunFrames(100);
                output.WriteLine("tap " + PlayerLoop.Tap("buttonPlayMinigame"));
                PlayerLoop.RunFrames(60);
                Show(run, "game");
                for (int i = 0; i < 300; i++) { PlayerLoop.Tap("TapArea"); PlayerLoop.RunFrames(1); }
                Show(run, "after taps " + DoubleDribbleUI.instance?.currentGameState);
                PlayerLoop.RunFrames(200);
                Show(run, "end");
                PlayerLoop.RunFrames(300);
                Show(run, "overlay");
                output.WriteLine(string.Join("\n", run.Server.Requests));
                output.WriteLine(string.Join(",", run.Server.LastFields("training/use-training-camp")));
            }
        }
    }
}
