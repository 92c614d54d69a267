/*
 * Checks that Splash stays up at 0.4 seconds, shows Home by 0.6 seconds and sets the target frame
 * rate to 60.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void splashShowsHomeAfterHalfASecond()
        {
            load("Splash");
            Player.wait(0.4f);
            Assert.Equal("Splash", Engine.sceneName);
            Player.wait(0.2f);
            Assert.Equal("Home", Engine.sceneName);
            Assert.Equal(60, Application.targetFrameRate);
            noErrors();
        }
    }
}
