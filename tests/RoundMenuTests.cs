using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FishListeningToRadio.Tests
{
    /// <summary>The round's final score, pause, quit question and full-screen switch.</summary>
    public class RoundMenuTests
    {
        [Fact]
        public void TheFinalScoreCrownsTheBestTotalAndEnterPlaysAgain()
        {
            RoundDriver round = new RoundDriver();
            round.Press(Keys.W);
            Score two = round.Scores[1];
            two.amount = 295;
            round.EatWorm(round.Fishes[1]);
            Background background = round.Background();
            Assert.True(RoundDriver.InColor(background, "colorGround"));

            round.HookTheRadio();
            round.TicksUntil(() => round.State == Scenes.InGame.states.FINAL_SCORE);
            Assert.Equal(Score.states.FINAL_SCORE, two.state);
            Assert.Equal(Background.states.FINAL_SCORE, background.state);
            Assert.True(round.engine.vis.isActivated("award star"));
            round.Ticks(1);
            Assert.Equal(new Vector2(35, 5), round.Of<AwardStar>("awardStar").pos);
            Assert.False(round.engine.vis.isActivated("lives 0"));

            round.Press(Keys.Enter);
            Assert.Equal(Scenes.InGame.states.PLAYING, round.State);
            Assert.Equal(0, two.amount);
            Assert.Equal(0, two.wormCount);
            Assert.Equal(0, two.starFishCount);
            Assert.Equal(10, two.total);
            Assert.Equal(Score.states.PLAYING, two.state);
            Assert.Equal(3, round.Liveses[1].count);
            Assert.True(round.engine.vis.isActivated("lives 0"));
            Assert.False(round.engine.vis.isActivated("award star"));
            Assert.False(RoundDriver.InColor(background, "colorGround"));
            Assert.Equal(Background.states.NORMAL, background.state);
            Assert.Empty(round.Lines);
            Assert.Equal(Radio.states.NORMAL, round.Radio.state);
            Assert.Equal(new Vector2(40, 70), round.Radio.pos);
            Assert.Equal(Fish.states.NORMAL, round.Fishes[1].state);
        }

        [Theory]
        [InlineData(Keys.P)]
        [InlineData(Keys.Enter)]
        [InlineData(Keys.RightShift)]
        public void PPausesPlayUntilResumed(Keys resume)
        {
            RoundDriver round = new RoundDriver();
            MenuOverlays overlays = round.Of<MenuOverlays>("menuOverlays");
            LineNHook line = round.AddLine(0);
            round.Ticks(1);
            round.Press(Keys.P);
            Assert.Equal(MenuOverlays.states.SHOW_PAUSED, overlays.state);
            Fish fish = round.Fishes[0];
            Vector3 position = fish.movement.position;
            float depth = line.collisionBox.Y;

            round.Hold(30, Keys.Right);
            Assert.Equal(position, fish.movement.position);
            Assert.Equal(depth, line.collisionBox.Y);

            round.Press(resume);
            Assert.Equal(MenuOverlays.states.NONE, overlays.state);
            round.Hold(30, Keys.Right);
            Assert.True(fish.movement.position.X > position.X);
            Assert.True(line.collisionBox.Y > depth);
        }

        [Fact]
        public void PadStartPauses()
        {
            RoundDriver round = new RoundDriver();
            round.PressPad(PlayerIndex.One, Buttons.Start);
            Assert.Equal(MenuOverlays.states.SHOW_PAUSED, round.Of<MenuOverlays>("menuOverlays").state);
            Assert.True(round.engine.paused);
        }

        [Theory]
        [InlineData(Keys.Escape)]
        [InlineData(Keys.P)]
        [InlineData(Keys.RightShift)]
        public void TheQuitQuestionCanBeTakenAwayAndPlayGoesOn(Keys dismiss)
        {
            RoundDriver round = new RoundDriver();
            MenuOverlays overlays = round.Of<MenuOverlays>("menuOverlays");
            round.Press(Keys.Escape);
            Assert.Equal(MenuOverlays.states.SHOW_QUIT, overlays.state);
            Assert.True(round.engine.paused);

            round.Press(dismiss);
            Assert.Equal(MenuOverlays.states.NONE, overlays.state);
            Assert.False(round.engine.paused);
            Assert.Same(round.scene, round.Scene);
        }

        [Fact]
        public void EnterOnTheQuitQuestionReturnsToTheTitle()
        {
            RoundDriver round = new RoundDriver();
            round.PressPad(PlayerIndex.One, Buttons.Back);
            round.Press(Keys.Enter);
            round.Ticks(1);
            Assert.IsType<Scenes.Title>(round.Scene);
            Assert.False(round.engine.paused);
            Assert.True(round.engine.vis.isActivated("titleImages"));
        }

        [Fact]
        public void F10HeldOverSeveralFramesSwitchesTheScreenOnce()
        {
            RoundDriver round = new RoundDriver();
            Microsoft.Xna.Framework.Graphics.GraphicsDevice device = round.game.GraphicsDevice;
            Assert.True(device.IsFullScreen);

            round.Hold(4, Keys.F10);
            Assert.False(device.IsFullScreen);
            Assert.Equal(1870, device.Viewport.Width);
            Assert.Equal(1000, device.Viewport.Height);

            round.Ticks(1);
            round.Hold(3, Keys.F10);
            Assert.True(device.IsFullScreen);
            Assert.Equal(1920, device.Viewport.Width);
            Assert.Equal(1080, device.Viewport.Height);
        }
    }
}
