using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FishListeningToRadio.Tests
{
    /// <summary>Play in a round: joining, moving, worms, hooks, starfish, the radio and colour.</summary>
    public class RoundTests
    {
        /// <summary>
        /// Player 0 is already in the round, so each of these keys belongs to a different, not yet
        /// joined set.
        /// </summary>
        [Theory]
        [InlineData(Keys.W, 1)]
        [InlineData(Keys.J, 2)]
        [InlineData(Keys.NumPad2, 3)]
        public void InputFromAnUnjoinedSetJoinsThatPlayer(Keys key, int player)
        {
            RoundDriver round = new RoundDriver();
            Assert.False(round.engine.vis.isActivated("fish " + player));
            round.Press(key);
            Assert.True(round.engine.vis.isActivated("fish " + player));
            Assert.True(round.engine.vis.isActivated("score " + player));
            Assert.True(round.Liveses[player].isPlaying);
        }

        [Fact]
        public void APadJoinsItsOwnPlayer()
        {
            RoundDriver round = new RoundDriver();
            round.PressPad(PlayerIndex.Four, Buttons.DPadUp);
            Assert.True(round.engine.vis.isActivated("fish 3"));
            Assert.True(round.Liveses[3].isPlaying);
        }

        [Fact]
        public void EachPlayersKeysPushTheirOwnFishWithinItsBounds()
        {
            RoundDriver round = new RoundDriver();
            Fish one = round.Fishes[0], two = round.Fishes[1];
            // W first joins player 1, so its fish is in play before both sets are held together.
            round.Press(Keys.W);
            float startX = one.movement.position.X, startY = two.movement.position.Y;

            // Right pushes player 1's fish to the right, and W pushes player 2's fish upward (Y
            // falls).
            round.Hold(30, Keys.Right, Keys.W);
            Assert.True(one.movement.position.X > startX);
            Assert.True(two.movement.position.Y < startY);
            // With no key held, the push dies away to exactly zero within three seconds.
            round.Ticks(180);
            Assert.Equal(0, one.movement.velocity.X);

            // Ten seconds of holding pins each fish against its bound: X stops at 85 and Y at 20.
            round.Hold(600, Keys.Right, Keys.W);
            Assert.Equal(85, one.movement.position.X);
            Assert.Equal(20, two.movement.position.Y);
        }

        [Fact]
        public void FPushesPlayerOneRightAtAThirdOfTheStrength()
        {
            RoundDriver round = new RoundDriver();
            Fish fish = round.Fishes[0];
            round.Hold(1, Keys.F);
            float weak = fish.movement.velocity.X;
            // Zeroing the velocity makes the next tick's velocity come from Right alone, so the
            // two pushes compare directly.
            fish.movement.velocity = Vector3.Zero;
            round.Hold(1, Keys.Right);
            // F's push is 0.3 of Right's, to three decimal places.
            Assert.Equal(0.3f * fish.movement.velocity.X, weak, 3);
        }

        [Fact]
        public void PadStickAndDPadPushTheirFish()
        {
            RoundDriver round = new RoundDriver();
            Fish fish = round.Fishes[1];
            // A left stick at -0.5 on pad Two must give player 1's fish a leftward velocity.
            GamePad.SetState(PlayerIndex.Two, new GamePadState(new Vector2(-0.5f, 0), new Vector2(), 0, 0));
            round.Ticks(2);
            Assert.True(fish.movement.velocity.X < 0);
            GamePad.SetState(PlayerIndex.Two, new GamePadState(new Vector2(), new Vector2(), 0, 0, Buttons.DPadDown));
            round.Ticks(2);
            Assert.True(fish.movement.velocity.Y > 0);
        }

        [Fact]
        public void AFishEatsTheWormOfASinkingLine()
        {
            RoundDriver round = new RoundDriver();
            Fish fish = round.Fishes[0];
            LineNHook line = round.EatWorm(fish);

            Score score = round.Scores[0];
            Assert.Equal(10, score.amount);
            Assert.Equal(10, score.total);
            Assert.Equal(1, score.wormCount);
            Assert.False(line.hasWorm);
            Assert.Equal(Fish.states.EATING, fish.state);
            // Eating switches the drawn sprite to the happy one.
            Assert.Same(GameDriver.Field<object>(fish, "fish_happy"), GameDriver.Field<object>(fish, "fish_current"));
            Assert.Contains(round.engine.vis.all_renderables.Keys, name => name.StartsWith("+!*"));
            Assert.Equal("bite", round.Of<SoundBank>("soundBank").LastCuePlayed);

            // The worm scores once: a minute later the amount is still 10.
            round.Ticks(60);
            Assert.Equal(10, score.amount);
        }

        /// <summary>
        /// Waits for the line to turn back, puts the fish on its box, and expects the hook within
        /// three ticks.
        /// </summary>
        static void Hook(RoundDriver round, Fish fish)
        {
            LineNHook line = round.AddLine(-50);
            round.TicksUntil(() => line.state == LineNHook.states.RETURNING);
            RoundDriver.PlaceAt(fish, line.collisionBox);
            round.TicksUntil(() => fish.state == Fish.states.HOOKED, 3);
        }

        [Fact]
        public void AReturningLineHooksAFishOnlyAfterItsGrace()
        {
            RoundDriver round = new RoundDriver();
            Fish fish = round.Fishes[1];
            round.Ticks(3 * 60);
            LineNHook line = round.AddLine(-50);
            round.TicksUntil(() => line.state == LineNHook.states.RETURNING);
            // Player 1 joins only now, just before touching the line, so its grace keeps it NORMAL
            // for the next ten ticks.
            round.Press(Keys.W);
            RoundDriver.PlaceAt(fish, line.collisionBox);
            round.Ticks(10);
            Assert.Equal(Fish.states.NORMAL, fish.state);
        }

        [Fact]
        public void AHookedFishLosesALifeAndAtNoneTheRoundEnds()
        {
            RoundDriver round = new RoundDriver();
            Fish fish = round.Fishes[0];
            Lives lives = round.Liveses[0];
            // Three lives, one lost per hook, counting down 2, 1, 0.
            for (int life = 2; life >= 0; life--)
            {
                // Lets a fresh or respawned fish outlast its grace before the next line.
                round.Ticks(125);
                Hook(round, fish);
                Assert.Equal(Fish.states.HOOKED, fish.state);
                float depth = fish.movement.position.Y;
                round.Ticks(10);
                // A hooked fish is reeled upward.
                Assert.True(fish.movement.position.Y < depth);

                round.TicksUntil(() => fish.state != Fish.states.HOOKED);
                Assert.Equal(life, lives.count);
                Assert.Equal(life > 0 ? Fish.states.NORMAL : Fish.states.DEAD, fish.state);
                // A fish with lives left comes back at (15, 50), and a dead one is parked off
                // screen at (-100, -100).
                Assert.Equal(life > 0 ? new Vector3(15, 50, 0) : new Vector3(-100, -100, 0), fish.movement.position);
            }
            // The round switches to the final score a tick or two after the last life goes.
            round.Ticks(2);
            Assert.Equal(Scenes.InGame.states.FINAL_SCORE, round.State);
        }

        [Fact]
        public void AStarFishWalksOnAndScoresFiftyOnce()
        {
            RoundDriver round = new RoundDriver();
            // A 100 percent chance forces a star fish at the check after ten seconds. The negative
            // chance afterwards stops any more, so Single and the final Empty hold.
            round.Set("starFishAddChancePercent", 100f);
            round.Ticks(10 * 60 + 2);
            StarFish star = round.Of<System.Collections.Generic.List<StarFish>>("starFishes").Single();
            round.Set("starFishAddChancePercent", -1000f);
            // Waits until X - 6 still lands the fish inside its own bounds.
            round.TicksUntil(() => star.collisionBox.X > 10 && star.collisionBox.X < 70);

            Fish fish = round.Fishes[0];
            // Zero velocity keeps the fish where it is put, in the star's path at Y 80.
            fish.movement.velocity = Vector3.Zero;
            fish.movement.position = new Vector3(star.collisionBox.X - 6, 80, 0);
            round.TicksUntil(() => star.state != StarFish.states.WALKING, 4);
            Assert.Equal(StarFish.states.SURPRISED, star.state);
            Assert.Equal(50, round.Scores[0].amount);
            Assert.Equal(1, round.Scores[0].starFishCount);

            float x = star.collisionBox.X;
            round.TicksUntil(() => star.state == StarFish.states.DONE);
            // After the surprise, the star leaves by the nearer side: past 50 it ends at 110,
            // otherwise at -10.
            Assert.Equal(x > 50 ? 110 : -10, star.collisionBox.X, 0);
            round.Ticks(2);
            Assert.Empty(round.Of<System.Collections.Generic.List<StarFish>>("starFishes"));
            // Leaving does not score again.
            Assert.Equal(50, round.Scores[0].amount);
        }

        [Fact]
        public void AFishFreesTheRadioFromItsLineAndItFallsBackToRest()
        {
            RoundDriver round = new RoundDriver();
            LineNHook line = round.HookTheRadio();
            Assert.Equal(Radio.states.HOOKED, round.Radio.state);
            round.Ticks(30);
            // The hooked radio is lifted above its rest height of 70.
            Assert.True(round.Radio.pos.Y < 70);

            RoundDriver.PlaceAt(round.Fishes[0], line.collisionBox);
            round.TicksUntil(() => round.Radio.state == Radio.states.FALLING, 3);
            // The radio is still falling two ticks later, so it does not snap back to rest.
            round.Ticks(2);
            Assert.Equal(Radio.states.FALLING, round.Radio.state);
            round.TicksUntil(() => round.Radio.state == Radio.states.NORMAL);
            Assert.Equal(70, round.Radio.pos.Y);
            Assert.Equal(Scenes.InGame.states.PLAYING, round.State);
        }

        [Fact]
        public void ARadioPulledAwayEndsTheRound()
        {
            RoundDriver round = new RoundDriver();
            round.HookTheRadio();
            round.TicksUntil(() => round.State != Scenes.InGame.states.PLAYING);
            // The round stops playing once the radio is hauled above -20, and shows the final
            // score one tick later.
            Assert.True(round.Radio.pos.Y < -20);
            round.Ticks(1);
            Assert.Equal(Scenes.InGame.states.FINAL_SCORE, round.State);
        }

        [Fact]
        public void PlayersScoresColourTheirLivesAndFish()
        {
            RoundDriver round = new RoundDriver();
            Fish fish = round.Fishes[0];
            // 45 + 10 = 55 colours the lives, but not the fish. 195 + 10 = 205 colours the fish,
            // but not the ground at 300.
            round.Scores[0].amount = 45;
            round.EatWorm(fish);
            Assert.True(RoundDriver.InColor(round.Liveses[0]));
            Assert.False(RoundDriver.InColor(fish));

            round.Scores[0].amount = 195;
            round.EatWorm(fish);
            Assert.True(RoundDriver.InColor(fish));
            Assert.False(RoundDriver.InColor(round.Background(), "colorGround"));
        }

        [Fact]
        public void TheHighestScoreColoursTheSceneAndNewStarFishAndLines()
        {
            // The full game is needed because the trial caps the score at 500, below the later
            // steps.
            RoundDriver round = new RoundDriver(trial: false);
            Fish fish = round.Fishes[0];
            Background background = round.Background();
            round.Call("AddStarFish");
            round.Scores[0].amount = 145;
            round.Call("AddStarFish");
            var starFishes = round.Of<System.Collections.Generic.List<StarFish>>("starFishes");
            // At a score of 0 the star fish is grey, and at 145 it comes in colour.
            Assert.Equal(new[] { false, true }, starFishes.Select(star => star.inColor));
            // The line added at 145 is grey. After the worm brings the score to 155, the next one
            // is in colour.
            foreach (bool inColor in new[] { false, true })
            {
                LineNHook line = round.AddLine(0);
                Assert.Equal(inColor, line.inColor);
                line.state = LineNHook.states.DONE;
                round.EatWorm(fish);
            }

            (int points, System.Func<bool> coloured)[] steps =
            {
                (300, () => RoundDriver.InColor(background, "colorGround")),
                (500, () => RoundDriver.InColor(background, "colorWater")),
                (700, () => RoundDriver.InColor(round.Radio)),
                (1000, () => RoundDriver.InColor(background, "colorSky") && RoundDriver.InColor(round.Liveses[2])),
            };
            foreach ((int points, System.Func<bool> coloured) in steps)
            {
                // Five short of each step, so the worm's 10 points cross it.
                round.Scores[0].amount = points - 5;
                Assert.False(coloured());
                round.EatWorm(fish);
                // At 1000 even player 2's lives are coloured, although only player 0 has scored.
                Assert.True(coloured(), points + " colours nothing");
            }
        }

        [Fact]
        public void TheTrialStopsARoundScoreAt500()
        {
            RoundDriver round = new RoundDriver();
            round.Scores[0].amount = 495;
            // 495 + 10 stops at 500, and the second worm adds nothing.
            round.EatWorm(round.Fishes[0]);
            round.EatWorm(round.Fishes[0]);
            Assert.Equal(500, round.Scores[0].amount);
            Assert.True(round.engine.isTrial);
        }
    }
}
