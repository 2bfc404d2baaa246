/*
 * Runs one round for up to four players. Initialize builds each player's fish, score and lives and
 * registers them with the visual manager as "fish i", "score i" and "lives i", and a player joins
 * on their first input. In PLAYING, Update reads input, spawns hook lines and starfish at random,
 * resolves bites, catches and the radio, and recolours the scene as scores cross thresholds. The
 * round ends through STARTING_FINAL_SCORE into FINAL_SCORE when no active player has lives left or
 * the radio is pulled up. SELECT then leads to PlayAgain, which resets everything and returns to
 * PLAYING.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Moon_Engine;

namespace FishListeningToRadio.Scenes
{
    class InGame : SceneBase
    {
        /// <summary>
        /// Drives every per-player loop; the four-entry activePlayers and lastScores lists built in
        /// the constructor must match it.
        /// </summary>
        int playerCount = 4;

        Background background;
        Radio radio;
        Lives lives;
        Fish fish;

        AwardStar awardStar;

        MenuOverlays menuOverlays;
        List<Fish> fishes;
        List<Score> scores;
        List<Lives> liveses;
        List<LineNHook> lines;
        List<StarFish> starFishes;

        Random random = new Random();
        float hookLastAddTime = 0;
        /// <summary>
        /// Each time more than hookAddInterval seconds pass, one roll decides whether a line
        /// spawns, and the chance then grows by hookAddChanceIncrementRate.
        /// </summary>
        float hookAddInterval = .2f;
        float hookAddChancePercent = 2;
        float hookAddChanceIncrementRate = .05f;

        float starFishAddInterval = 10f;
        float starFishAddChancePercent = 50f;
        float starFishAddChanceIncrementRate;
        float starFishLastAddTime;

        /// <summary>
        /// Each player's score as copied at the start of this frame's PLAYING step, before any
        /// points are added, so Colorize can detect the frame in which a threshold is crossed.
        /// </summary>
        List<int> lastScores;

        int pointsForWorm = 10;
        int pointsForStarFish = 50;

        /// <summary>
        /// Score thresholds that bring colour back to parts of the scene; fish and lives use each
        /// player's own score, and the rest use the highest score of any player.
        /// </summary>
        int colorPointsLives = 50;
        int colorPointsStarFish = 100;
        int colorPointsWorms = 150;
        int colorPointsFish = 200;
        int colorPointsGround = 300;
        int colorPointsWater = 500;
        int colorPointsRadio = 700;
        int colorPointsSky = 1000;

        /// <summary>
        /// A round moves through PLAYING, STARTING_FINAL_SCORE, FINAL_SCORE, RESTART_REQUESTED and
        /// back to PLAYING; leaving for the title screen goes through the menu overlay's own state
        /// instead.
        /// </summary>
        public enum states { PLAYING, STARTING_FINAL_SCORE, FINAL_SCORE, RESTART_REQUESTED, END_REQUESTED }
        states state;

        /// <summary>
        /// Which players have joined; only ActivatePlayer sets an entry, and PlayAgain leaves the
        /// list as it is, so joined players stay in for the next round.
        /// </summary>
        List<Boolean> activePlayers;

        private AudioEngine audioEngine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        public InGame(MoonEngine engine)
        {
            this.engine = engine;
            background = new Background(engine);
            radio = new Radio(engine);
            lives = new Lives(engine);
            lines = new List<LineNHook>();
            starFishes = new List<StarFish>();

            awardStar = new AwardStar(engine);

            menuOverlays = new MenuOverlays(engine);
            menuOverlays.mode = MenuOverlays.modes.INGAME;

            scores = new List<Score>();
            fishes = new List<Fish>();
            liveses = new List<Lives>();
            activePlayers = new List<Boolean>();
            activePlayers.Add(false);
            activePlayers.Add(false);
            activePlayers.Add(false);
            activePlayers.Add(false);
            state = states.PLAYING;
            lastScores = new List<int>();
            lastScores.Add(0);
            lastScores.Add(0);
            lastScores.Add(0);
            lastScores.Add(0);
        }

        public override void LoadContent(ContentManager Content)
        {
            // XACT sound objects; the sound bank's "bite" cue plays on every worm, radio and
            // starfish bite.
            this.audioEngine = new AudioEngine(@"Content\sound effects.xgs");
            this.waveBank = new WaveBank(audioEngine, @"Content\Bites.xwb");
            this.soundBank = new SoundBank(audioEngine, @"Content\Bites.xsb");

            background.LoadContent(Content);
            radio.LoadContent(Content);
            awardStar.LoadContent(Content);
            menuOverlays.LoadContent(Content);
        }

        public override void UnloadContent()
        {
            // These names must match the ones used in Initialize and its per-player loop.
            engine.vis.unregister("background");
            engine.vis.unregister("radio");
            engine.vis.unregister("menu overlays");
            engine.vis.unregister("award star");
            for (int i = 0; i < playerCount; i++)
            {
                engine.vis.unregister("score " + i);
                engine.vis.unregister("fish " + i);
                engine.vis.unregister("lives " + i);
            }

            fishes.Clear();
            liveses.Clear();
            lines.Clear();

            radio.Reset();

            // Disposed in the reverse of creation order, so the banks are released before the
            // audio engine they were built on.
            soundBank.Dispose();
            waveBank.Dispose();
            audioEngine.Dispose();
        }

        public override void Initialize()
        {
            // Hides whatever the previous scene left active before this scene's own elements are
            // activated.
            engine.vis.deactivate_all();
            engine.vis.register("menu overlays", menuOverlays);
            engine.vis.activate("menu overlays");

            // The award star is registered but stays inactive until SwitchToFinalScore.
            engine.vis.register("award star", awardStar);

            engine.vis.register("background", background);
            engine.vis.activate("background");

            engine.vis.register("radio", radio);
            engine.vis.activate("radio");

            // Lives displays are activated for every slot, joined or not, while scores and fish
            // wait for ActivatePlayer.
            for (int i = 0; i < playerCount; i++)
            {
                Score score = new Score(engine);
                score.LoadContent(engine.game.Content);
                engine.vis.register("score " + i, score);
                score.playerIndex = (PlayerIndex)i;
                scores.Add(score);

                Fish fish = new Fish(engine);
                fish.playerIndex = (PlayerIndex)i;
                fish.LoadContent(engine.game.Content);
                engine.vis.register("fish " + i, fish);
                fishes.Add(fish);

                Lives lives = new Lives(engine);
                lives.LoadContent(engine.game.Content);
                engine.vis.register("lives " + i, lives);
                lives.playerIndex = (PlayerIndex)i;
                engine.vis.activate("lives " + i);
                liveses.Add(lives);

                // Players who joined in an earlier run of this scene object are brought back in
                // straight away.
                if (activePlayers[i])
                {
                    ActivatePlayer((PlayerIndex)i);
                }
            }

            foreach (SignedInGamer player in Gamer.SignedInGamers)
            {
                player.Presence.PresenceMode = GamerPresenceMode.ScoreIsTied;
            }
        }

        /// <summary>
        /// Joins a player by showing their score and fish and giving them fresh lives and a reset
        /// fish; Update calls it only for players not yet active, so a joined player's round is not
        /// reset by further input.
        /// </summary>
        public void ActivatePlayer(PlayerIndex index)
        {
            int i = (int)index;
            activePlayers[i] = true;
            engine.vis.activate("score " + i);
            engine.vis.activate("fish " + i);
            liveses[i].Reset();
            liveses[i].isPlaying = true;
            fishes[(int)index].Reset();
        }

        public override void Update(GameTime gameTime)
        {
            float delta = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            // The XACT audio engine is updated once per frame while the scene runs.
            audioEngine.Update();

            if (menuOverlays.state == MenuOverlays.states.END_REQUESTED)
            {
                // Returns at once after switching to the title scene, so nothing else in this
                // scene runs in that frame.
                Title title = new Title(engine);
                engine.InitializeScene(title);
                engine.paused = false;
                return;
            }

            FishListeningToRadio game = (FishListeningToRadio)engine.game;

            foreach (Input.InputEvent e in game.input.inputEvents)
            {
                if (!engine.paused)
                {
                    // During PLAYING, any input event from a player who has not joined, whether a
                    // direction or SELECT, makes that player join.
                    if (state == states.PLAYING && !activePlayers[(int)e.playerIndex])
                    {
                        ActivatePlayer(e.playerIndex);
                    }
                    if (e.type == Input.actions.SELECT)
                    {
                        if (state == states.FINAL_SCORE)
                        {
                            state = states.RESTART_REQUESTED;
                        }
                    }
                    if (state == states.PLAYING)
                    {
                        // e.percent scales each step; UP uses negative Y because screen Y grows
                        // downward.
                        switch (e.type)
                        {
                            case Input.actions.LEFT:
                                fishes[(int)e.playerIndex].Move(new Vector2(-e.percent, 0));
                                break;
                            case Input.actions.RIGHT:
                                fishes[(int)e.playerIndex].Move(new Vector2(e.percent, 0));
                                break;
                            case Input.actions.UP:
                                fishes[(int)e.playerIndex].Move(new Vector2(0, -e.percent));
                                break;
                            case Input.actions.DOWN:
                                fishes[(int)e.playerIndex].Move(new Vector2(0, e.percent));
                                break;
                        }
                    }
                }
            }
            if (!engine.paused)
            {
                switch (state)
                {
                    case states.PLAYING:
                        // The snapshot is taken before any points change this frame; Colorize
                        // compares it with the updated amounts.
                        foreach (Score score in scores)
                        {
                            lastScores[(int)score.playerIndex] = score.amount;
                        }
                        foreach (Fish fish in fishes)
                        {
                            // A hooked fish loses a life only after its line has climbed off
                            // screen and reached DONE; CheckLines removes DONE lines later in this
                            // same step.
                            if (fish.state == Fish.states.HOOKED)
                            {
                                if (fish.hookedOn!=null && fish.hookedOn.state == LineNHook.states.DONE)
                                {
                                    liveses[(int)fish.playerIndex].Decrement();
                                    if (liveses[(int)fish.playerIndex].count > 0)
                                    {
                                        fish.Reset();
                                    }
                                    else
                                    {
                                        fish.state = Fish.states.DEAD;
                                    }
                                }
                            }
                        }

                        // The sum counts the active players' lives once per fish; it is zero
                        // exactly when no active player has any life left.
                        int total = 0;
                        foreach (Fish fish in fishes)
                        {
                            foreach (Lives lives in liveses)
                            {
                                if (activePlayers[(int)lives.playerIndex])
                                {
                                    total += lives.count;
                                }
                            }
                        }

                        // With no lives left the round ends, and spawning and collision checks are
                        // skipped for this frame.
                        if (total == 0)
                        {
                            if (state == states.PLAYING)
                            {
                                state = states.STARTING_FINAL_SCORE;
                            }
                        }
                        else
                        {
                            CheckLines(delta);
                            CheckRadio();
                            CheckStarFish(delta);
                            Colorize();
                        }
                        break;
                    case states.STARTING_FINAL_SCORE:
                        // STARTING_FINAL_SCORE lasts one frame: SwitchToFinalScore sets
                        // FINAL_SCORE, so it runs once per round.
                        SwitchToFinalScore();
                        break;
                    case states.RESTART_REQUESTED:
                        PlayAgain();
                        break;
                    case states.FINAL_SCORE:
                        break;
                }
            }
        }

        /// <summary>
        /// Spawns lines, then tests every line against the radio and against every fish. In the
        /// spawn roll, random.Next(0, 100) gives 0 to 99, so at the starting chance of 2 the values
        /// 0, 1 and 2 spawn a line: a 3% chance roughly every 0.2 seconds. After 100 rolls, about
        /// 20 seconds, the chance has risen to 7.
        /// </summary>
        private void CheckLines(float delta)
        {
            hookLastAddTime += delta;
            if (hookLastAddTime > hookAddInterval)
            {
                hookLastAddTime = 0;
                int percentTest = random.Next(0, 100);
                if (hookAddChancePercent >= percentTest)
                {
                    AddLineNHook();
                }
                hookAddChancePercent += hookAddChanceIncrementRate;
            }

            List<LineNHook> linesToRemove = new List<LineNHook>();
            foreach (LineNHook line in lines)
            {
                // Only a free radio can be caught, and only while it is deeper than Y 50.
                if (radio.state != Radio.states.HOOKED)
                {
                    // CHECK RADIO COLLISION
                    if (radio.collisionBox.ToRectangle().Intersects(line.collisionBox.ToRectangle()))
                    {
                        if (radio.pos.Y > 50)
                        {
                            line.HookedRadio();
                            radio.Hooked(line);
                        }
                    }
                }
                // CHECK FISH COLLISION
                if (line.state == LineNHook.states.DONE)
                {
                    // DONE lines are gathered and removed after the loop, because removing from
                    // lines inside the foreach would break the enumeration.
                    linesToRemove.Add(line);
                }
                else
                {
                    foreach (Fish fish in fishes)
                    {
                        // fish gets worm
                        if (fish.state != Fish.states.HOOKED)
                        {
                            if (CheckLineCollision(fish, line))
                            {
                                // A worm can be eaten only while its line is still sinking;
                                // WormEaten clears hasWorm, so each worm scores once.
                                if (line.state == LineNHook.states.SINKING && line.hasWorm)
                                {
                                    scores[(int)fish.playerIndex].wormCount++;
                                    scores[(int)fish.playerIndex].Increment(pointsForWorm);
                                    scores[(int)fish.playerIndex].ShowWhereObtained(pointsForWorm, new Vector2(fish.movement.position.X, fish.movement.position.Y));
                                    fish.EatWorm();
                                    soundBank.PlayCue("bite");
                                    line.WormEaten();
                                }
                                else if (line.state == LineNHook.states.HOOKED_RADIO)
                                {
                                    if (fish.state != Fish.states.DEAD)
                                    {
                                        line.UnhookRadio();
                                        radio.Unhook();
                                        fish.EatWorm();
                                        soundBank.PlayCue("bite");
                                    }
                                }
                                else if (line.state == LineNHook.states.RETURNING)
                                {
                                    if (fish.Hooked(line))
                                    {
                                        line.state = LineNHook.states.HOOKED_SOMETHING;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (LineNHook l in linesToRemove)
            {
                lines.Remove(l);
            }
            linesToRemove.Clear();
        }

        /// <summary>
        /// Each test fires only in the frame the score first reaches its threshold: a last score of
        /// 195 plus a 10-point worm gives 205, and since 195 &lt; 200 and 205 &gt;= 200, that fish
        /// switches to colour once.
        /// </summary>
        private void Colorize()
        {
            foreach (Fish fish in fishes)
            {
                if (lastScores[(int)fish.playerIndex] < colorPointsFish && scores[(int)fish.playerIndex].amount >= colorPointsFish)
                {
                    fish.SwitchToColor();
                }
                if (lastScores[(int)fish.playerIndex] < colorPointsLives && scores[(int)fish.playerIndex].amount >= colorPointsLives)
                {
                    liveses[(int)fish.playerIndex].SwitchToColor();
                }
            }

            // Scene-wide colours follow the highest score of any player, compared before and after
            // this frame.
            int lastScoreHighest = 0;
            foreach (int lastScore in lastScores)
            {
                if (lastScoreHighest < lastScore)
                {
                    lastScoreHighest = lastScore;
                }
            }

            int scoreHighest = 0;
            foreach (Score score in scores)
            {
                if (scoreHighest < score.amount)
                {
                    scoreHighest = score.amount;
                }
            }
            if (lastScoreHighest < colorPointsGround && scoreHighest >= colorPointsGround)
            {
                background.SwitchGroundToColor();
            }
            if (lastScoreHighest < colorPointsWater && scoreHighest >= colorPointsWater)
            {
                background.SwitchWaterToColor();
            }
            if (lastScoreHighest < colorPointsSky && scoreHighest >= colorPointsSky)
            {
                background.SwitchSkyToColor();
                // At the sky threshold, the lives displays of players who never joined also switch
                // to colour.
                foreach (Lives live in liveses)
                {
                    if (!activePlayers[(int)live.playerIndex])
                    {
                        live.SwitchToColor();
                    }
                }
            }
            if (lastScoreHighest < colorPointsRadio && scoreHighest >= colorPointsRadio)
            {
                radio.SwitchToColor();
            }
        }

        /// <summary>
        /// Ends the round once the radio is pulled above Y -20.
        /// </summary>
        private void CheckRadio()
        {
            if (radio.state == Radio.states.HOOKED)
            {
                foreach (Fish fish in fishes)
                {
                    if (fish.state != Fish.states.DEAD)
                    {
                        if (fish.collisionBox.ToRectangle().Intersects(radio.collisionBox.ToRectangle()))
                        {

                        }
                    }
                }
            }

            if (radio.pos.Y < -20 && state == states.PLAYING)
            {
                state = states.STARTING_FINAL_SCORE;
            }
        }

        /// <summary>
        /// Works like the spawn roll in CheckLines, with one roll every 10 seconds: at the starting
        /// chance of 50, the values 0 through 50 spawn a starfish, 51 times in 100.
        /// </summary>
        private void CheckStarFish(float delta)
        {
            starFishLastAddTime += delta;
            if (starFishLastAddTime > starFishAddInterval)
            {
                starFishLastAddTime = 0;
                int percentTest = random.Next(0, 100);
                if (starFishAddChancePercent >= percentTest)
                {
                    AddStarFish();
                }
                starFishAddChancePercent += starFishAddChanceIncrementRate;
            }

            List<StarFish> starFishToRemove = new List<StarFish>();
            foreach (StarFish starFish in starFishes)
            {
                if (starFish.state == StarFish.states.DONE)
                {
                    // DONE starfish are removed after the loop, for the same enumeration reason as
                    // lines.
                    starFishToRemove.Add(starFish);
                }
                else
                {
                    foreach (Fish fish in fishes)
                    {
                        if (fish.state != Fish.states.HOOKED)
                        {
                            // Only a walking starfish can be caught. Once Bonked it is no longer
                            // WALKING, so it scores once.
                            if (starFish.state == StarFish.states.WALKING)
                            {
                                if (fish.collisionBox.ToRectangle().Intersects(starFish.collisionBox.ToRectangle()))
                                {
                                    starFish.Bonked();
                                    fish.EatWorm();
                                    soundBank.PlayCue("bite");
                                    scores[(int)fish.playerIndex].starFishCount++;
                                    scores[(int)fish.playerIndex].Increment(pointsForStarFish);
                                    scores[(int)fish.playerIndex].ShowWhereObtained(pointsForStarFish, new Vector2(fish.movement.position.X, fish.movement.position.Y));
                                }
                            }
                        }
                    }
                }
            }

            foreach (StarFish starFish in starFishToRemove)
            {
                starFishes.Remove(starFish);
            }
            starFishToRemove.Clear();
        }

        /// <summary>
        /// The winner is the first player with the strictly highest total, so a tie goes to the
        /// lower index and an all-zero round leaves PlayerIndex.One.
        /// </summary>
        private void SwitchToFinalScore()
        {
            PlayerIndex winnerIndex = PlayerIndex.One;
            int score = 0;
            foreach (Score sc in scores)
            {
                sc.state = Score.states.FINAL_SCORE;
                if (score < sc.total)
                {
                    score = sc.total;
                    winnerIndex = sc.playerIndex;
                }
            }
            foreach (Fish fish in fishes)
            {
                fish.state = Fish.states.FINAL_SCORE;
            }
            // Lives displays are hidden while the award star marks the winner.
            for (int i = 0; i < playerCount; i++)
            {
                engine.vis.deactivate("lives " + i);
            }
            engine.vis.activate("award star");
            awardStar.setPos(winnerIndex);
            background.state = Background.states.FINAL_SCORE;
            state = states.FINAL_SCORE;
        }

        /// <summary>
        /// Resets scores, joined fish, lives, background, radio and spawn chances for a new round,
        /// while joined players stay joined.
        /// </summary>
        private void PlayAgain()
        {
            engine.vis.deactivate("award star");
            foreach (Score sc in scores)
            {
                sc.NewRound();
            }
            foreach (Fish fish in fishes)
            {
                if (activePlayers[(int)fish.playerIndex])
                {
                    fish.Reset();
                    fish.SwitchToGray();
                }
            }
            foreach (Lives lives in liveses)
            {
                lives.Reset();
            }
            for (int i = 0; i < playerCount; i++)
            {
                engine.vis.activate("lives " + i);
            }
            // Lines and starfish are taken out of the visual manager before their lists are
            // cleared; otherwise they would stay on screen with nothing in the scene tracking
            // them.
            foreach (LineNHook line in lines)
            {
                line.RemoveFromVis();
            }
            background.state = Background.states.NORMAL;
            background.SwitchSkyToGray();
            background.SwitchWaterToGray();
            background.SwitchGroundToGray();
            lines.Clear();
            foreach (StarFish starFish in starFishes)
            {
                starFish.RemoveFromVis();
            }
            starFishes.Clear();
            radio.SwitchToGray();
            radio.Reset();
            // Spawn chances go back to the same starting values as the field initialisers.
            hookAddChancePercent = 2;
            starFishAddChancePercent = 50f;
            state = states.PLAYING;
        }

        /// <summary>
        /// True when the two collision boxes overlap once converted to Rectangle.
        /// </summary>
        private bool CheckLineCollision(Fish fish, LineNHook l)
        {
            Rectangle fishBox = fish.collisionBox.ToRectangle();
            Rectangle lineBox = l.collisionBox.ToRectangle();
            return fishBox.Intersects(lineBox);
        }

        private void AddLineNHook()
        {
            int max = 0;
            foreach (Score score in scores)
            {
                if (max < score.amount)
                {
                    max = score.amount;
                }
            }
            LineNHook line = new LineNHook(engine);
            // bottom is -19 to 0, so each line turns back at a slightly different depth.
            line.bottom = -random.Next(0, 20);
            // Once any score is above colorPointsWorms (150), a new line's worm starts at full
            // colour with no fade.
            if (max > colorPointsWorms)
            {
                line.percentColor = 100;
                line.inColor = true;
            }
            line.LoadContent(engine.game.Content);
            line.AddToVis();
            lines.Add(line);
        }

        private void AddStarFish()
        {
            int max = 0;
            foreach (Score score in scores)
            {
                if (max < score.amount)
                {
                    max = score.amount;
                }
            }
            StarFish star = new StarFish(engine);
            star.LoadContent(engine.game.Content);
            // Once any score is above 100, a new starfish starts fully coloured.
            if (max > colorPointsStarFish)
            {
                star.percentColor = 100;
                star.inColor = true;
            }
            star.AddToVis();
            starFishes.Add(star);
        }

        public override void Draw(GraphicsDeviceManager graphics, GameTime gameTime)
        {
            // Only clears to white; everything visible is drawn by the visual manager.
            graphics.GraphicsDevice.Clear(Color.White);
        }
    }
}
