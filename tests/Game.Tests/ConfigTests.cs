/*
 * Checks the base settings on their own: switching the server selection moves both the API address
 * and the live match app id, and the debug log writes nothing to the console while debug is off.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The code that everything else rests on: the server domain and the debug log.
    /// </summary>
    public class ConfigTests
    {
        [Fact]
        public void SetDomainMovesApiUrlAndLiveMatchAppId()
        {
            // API_DOMAIN is static, so it is saved here and restored in finally, and no later test
            // sees the domain this one chose.
            string saved = Config.API_DOMAIN;
            try
            {
                Config.SetDomain(Config.SERVER_SELECT.TEST);
                Assert.Equal("https://api-test.sample-studio.example/api/v1", Config.API_URL);
                Assert.Equal("privelia_test", Config.LIVE_MATCH_APP_ID);
                Config.SetDomain(Config.SERVER_SELECT.LOCAL);
                Assert.Equal("privelia_dev", Config.LIVE_MATCH_APP_ID);
                // The out-of-range value 99 falls back to the local address.
                Config.SetDomain((Config.SERVER_SELECT)99);
                Assert.Equal("http://local.sample-studio.example/api/v1", Config.API_URL);
            }
            finally
            {
                Config.API_DOMAIN = saved;
            }
        }

        [Fact]
        public void AlreRixStaysSilentWhileDebugIsOff()
        {
            TextWriter saved = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured in a StringWriter and restored in finally, even if a log
            // call throws.
            Console.SetOut(output);
            try
            {
                AlreRix.Log("hidden");
                AlreRix.LogError("hidden");
                AlreRix.LogWithColor("FF00FF", "hidden");
            }
            finally
            {
                Console.SetOut(saved);
            }
            Assert.DoesNotContain("hidden", output.ToString());
        }
    }
}
