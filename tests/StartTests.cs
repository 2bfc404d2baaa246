using Xunit;

namespace FishListeningToRadio.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashComesFirstThenTheTitleAfterSevenSeconds()
        {
            GameDriver driver = new GameDriver();
            Assert.IsType<Scenes.Zalvetro>(driver.Scene);
            Assert.True(driver.engine.vis.isActivated("canLogo"));

            // Seven seconds at 60 ticks, plus two ticks for the switch to happen.
            driver.Ticks(7 * 60 + 2);
            Assert.IsType<Scenes.Title>(driver.Scene);
        }
    }
}
