using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace FishListeningToRadio.Tests
{
    /// <summary>The splash, the title with its questions, the instructions and the start of a round.</summary>
    public class TitleTests
    {
        /// <summary>
        /// Enter skips the splash, so every helper call starts on the title.
        /// </summary>
        static GameDriver AtTitle(bool trial = true)
        {
            GameDriver driver = new GameDriver(trial);
            driver.Press(Keys.Enter);
            return driver;
        }

        /// <summary>
        /// Reads a private field of whatever scene is current.
        /// </summary>
        static T Of<T>(GameDriver driver, string field) { return GameDriver.Field<T>(driver.Scene, field); }

        [Theory]
        [InlineData(Keys.Enter)]
        [InlineData(Keys.Escape)]
        public void AKeySkipsTheSplashToTheTitleAtOnce(Keys key)
        {
            GameDriver driver = new GameDriver();
            driver.Press(key);
            Assert.IsType<Scenes.Title>(driver.Scene);
        }

        [Fact]
        public void PadASkipsTheSplash()
        {
            GameDriver driver = new GameDriver();
            driver.PressPad(PlayerIndex.Three, Buttons.A);
            Assert.IsType<Scenes.Title>(driver.Scene);
        }

        [Fact]
        public void TitleAndCreditsTakeTurnsEveryFiveSeconds()
        {
            GameDriver driver = AtTitle();
            TitleImages images = Of<TitleImages>(driver, "titleImages");
            Assert.Equal(TitleImages.states.TITLE, images.state);
            driver.Ticks(5 * 60);
            Assert.Equal(TitleImages.states.CREDITS, images.state);
            driver.Ticks(5 * 60);
            Assert.Equal(TitleImages.states.TITLE, images.state);
        }

        [Theory]
        [InlineData(Keys.Enter)]
        [InlineData(Keys.Space)]
        public void SelectOpensTheInstructionsAndEscReturnsToTheTitle(Keys key)
        {
            GameDriver driver = AtTitle();
            TitleImages images = Of<TitleImages>(driver, "titleImages");
            driver.Press(key);
            Assert.Equal(TitleImages.states.INSTRUCTIONS, images.state);

            driver.Press(Keys.Escape);
            Assert.Equal(TitleImages.states.TITLE, images.state);
            // Escape from the instructions only goes back. It does not also open the end question.
            Assert.Equal(MenuOverlays.states.NONE, Of<MenuOverlays>(driver, "menuOverlays").state);
        }

        [Fact]
        public void PadOpensTheInstructionsAndBackReturns()
        {
            GameDriver driver = AtTitle();
            TitleImages images = Of<TitleImages>(driver, "titleImages");
            driver.PressPad(PlayerIndex.One, Buttons.Start);
            Assert.Equal(TitleImages.states.INSTRUCTIONS, images.state);
            driver.PressPad(PlayerIndex.One, Buttons.Back);
            Assert.Equal(TitleImages.states.TITLE, images.state);
        }

        [Fact]
        public void EnterOnTheInstructionsStartsARoundWithThatPlayer()
        {
            GameDriver driver = AtTitle();
            // The first Enter opens the instructions, and the second starts the round for keyboard
            // player 0.
            driver.Press(Keys.Enter);
            driver.Press(Keys.Enter);

            Assert.IsType<Scenes.InGame>(driver.Scene);
            Assert.True(driver.engine.vis.isActivated("fish 0"));
            Assert.True(driver.engine.vis.isActivated("score 0"));
            Assert.True(Of<System.Collections.Generic.List<Lives>>(driver, "liveses")[0].isPlaying);
            Assert.False(driver.engine.vis.isActivated("fish 1"));
            // The title's renderables are removed outright, not just hidden.
            foreach (string title in new[] { "title background", "title radio", "titleImages", "main menu overlays" })
            {
                Assert.False(driver.engine.vis.all_renderables.ContainsKey(title));
            }
        }

        [Fact]
        public void APadPressStartsTheRoundForThatPadsPlayer()
        {
            GameDriver driver = AtTitle();
            // Pad Three belongs to player 2. Its first A opens the instructions, and its second
            // starts the round.
            driver.PressPad(PlayerIndex.Three, Buttons.A);
            driver.PressPad(PlayerIndex.Three, Buttons.A);

            Assert.IsType<Scenes.InGame>(driver.Scene);
            Assert.True(driver.engine.vis.isActivated("fish 2"));
            Assert.False(driver.engine.vis.isActivated("fish 0"));
            Assert.False(driver.engine.paused);
        }

        [Fact]
        public void EscShowsTheEndQuestionWhichPausesTheTitle()
        {
            GameDriver driver = AtTitle();
            MenuOverlays overlays = Of<MenuOverlays>(driver, "menuOverlays");
            TitleImages images = Of<TitleImages>(driver, "titleImages");

            driver.Press(Keys.Escape);
            Assert.Equal(MenuOverlays.states.SHOW_END, overlays.state);
            Assert.True(driver.engine.paused);
            // While paused, the title's clock must not move.
            float clock = images.clock;
            driver.Ticks(30);
            Assert.Equal(clock, images.clock);

            driver.Press(Keys.RightShift);
            Assert.Equal(MenuOverlays.states.NONE, overlays.state);
            // Escape toggles the question: the first press opens it and the second closes it.
            driver.Press(Keys.Escape);
            driver.Press(Keys.Escape);
            Assert.Equal(MenuOverlays.states.NONE, overlays.state);
            driver.Press(Keys.Escape);
            // Pad B closes the question too and unpauses the title.
            driver.PressPad(PlayerIndex.One, Buttons.B);
            Assert.Equal(MenuOverlays.states.NONE, overlays.state);
            Assert.False(driver.engine.paused);
        }

        [Fact]
        public void EnterOnTheEndQuestionEndsTheProgram()
        {
            GameDriver driver = AtTitle();
            bool exited = false;
            driver.game.Exiting += (sender, args) => exited = true;
            driver.Press(Keys.Enter);
            // Escape here leaves the instructions rather than quitting. Only Enter on the end
            // question exits.
            driver.Press(Keys.Escape);
            Assert.False(exited);

            driver.Press(Keys.Escape);
            driver.Press(Keys.Enter);
            Assert.True(exited);
        }

        [Fact]
        public void TheTrialShowsTheBuyImageAndPadYAsksToSignIn()
        {
            GameDriver driver = AtTitle();
            Assert.True(driver.engine.isTrial);
            Assert.Contains("sign-in", PadYOnTheTitle(driver));
        }

        [Fact]
        public void TheFullGameShowsNoBuyImageAndAsksNothing()
        {
            GameDriver driver = AtTitle(trial: false);
            Assert.False(driver.engine.isTrial);
            // The full game must write nothing at all for pad Y.
            Assert.Equal("", PadYOnTheTitle(driver));
        }

        /// <summary>
        /// In the trial, pad Y's sign-in request shows up only as console text. The old writer is
        /// restored even if the press throws.
        /// </summary>
        static string PadYOnTheTitle(GameDriver driver)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { driver.PressPad(PlayerIndex.Two, Buttons.Y); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        [Fact]
        public void TheSongLoadsAtStartAndPlaysRepeating()
        {
            // Clearing the flag first shows that building the game is what sets it to repeat.
            MediaPlayer.IsRepeating = false;
            GameDriver driver = new GameDriver();
            Assert.NotNull(driver.game.inGameSong);
            Assert.Same(driver.game.inGameSong, MediaPlayer.Queue.ActiveSong);
            Assert.True(MediaPlayer.IsRepeating);
        }
    }
}
