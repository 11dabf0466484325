/// <summary>
/// Plays the game end to end through Example.Play, which runs a script of commands (show, click,
/// key, hit, frames, press, drag, release) and returns one text transcript of scene loads, state
/// changes, sounds and object dumps. Each test cuts that transcript at markers such as "State ",
/// "Scene " or "Sound Death" and then asserts on the pieces with Example.Values, Count and
/// LevelButton. Example.Reach(n) supplies the command prefix that a test needs before it acts on
/// level n.
/// </summary>
public class JobTests
{
    [Fact]
    public void Start_GoesToMenu_PersistentObjectsMadeOnce()
    {
        // The transcript must open with Game_1 and still reach Menu before the click, so startup
        // passes through the game scene and then switches to the menu.
        var output = Example.Play("show", "click LVL. 1", "show");
        Assert.StartsWith("Scene Game_1\n", output);
        Assert.Contains("Scene Menu\nState MENU", output);
        // Slicing from the last "State " keeps only the dump taken inside level 1, so each name
        // counted once proves that entering the game scene did not duplicate the persistent
        // objects.
        var game = output[output.LastIndexOf("State ")..];
        Assert.StartsWith("State GAME", game);
        foreach (var name in new[] { "\nAdmobAdListener ", "\nAdManager ", "\nAudioGun ", "\nGameStateManager ", "\nGame " })
            Assert.Equal(1, Example.Count(game, name));
        // One ad-received callback over the whole run means that changing scenes did not load the
        // interstitial again.
        Assert.Equal(1, Example.Count(output, "OnReceiveAdInterstitial"));
    }

    [Fact]
    public void LevelSelect_PagesLocksMarksAndStars()
    {
        // Pages hold five levels each: D moves from 1–5 to 6–10, LeftArrow moves back, and seven
        // Next clicks reach 36–40. One more Next opens the preview page.
        var output = Example.Play(Example.Reach(2).Concat(new[] { "click Menu", "show MenuCanvas", "key D", "show Levels", "key LeftArrow", "click Next",
            "click Next", "click Next", "click Next", "click Next", "click Next", "click Next", "show Levels", "click Next", "show MenuCanvas" }).ToArray());
        // pages[1] to pages[4] are the four menu dumps in script order: first page, second page,
        // last level page and preview page.
        var pages = output.Split("State MENU");
        var first = Example.LevelButton(pages[1], 1);
        Assert.Contains("Text{text=LVL. 1 ", first);
        Assert.Contains("IconCleared (", first);
        // Removing vertexCount lets the gold star colour match whether or not the image has built
        // geometry.
        Assert.Contains("IconStar (0.00, 0.00, 0.00) Image{color=RGBA(1.000, 0.840, 0.000, 1.000)", first.Replace("vertexCount=0 ", "").Replace("vertexCount=4 ", ""));
        Assert.DoesNotContain("IconLock (", first);
        Assert.DoesNotContain("IconCleared (", Example.LevelButton(pages[1], 2));
        Assert.Contains("IconPlay (", Example.LevelButton(pages[1], 2));
        Assert.Contains("Button{interactable=False}", Example.LevelButton(pages[1], 3));
        Assert.Contains("IconLock (", Example.LevelButton(pages[1], 3));
        // On the first page Prev is shown but cannot be pressed.
        Assert.Contains("Prev (0.00, 0.00, 0.00) Image{vertexCount=0 color=RGBA(1.000, 1.000, 1.000, 1.000)} Button{interactable=False}", pages[1]);
        Assert.Contains("text=LVL. 6 ", pages[2]);
        Assert.Contains("text=LVL. 40 ", pages[3]);
        Assert.DoesNotContain("Preview (", pages[3]);
        Assert.DoesNotContain("LevelButton(Clone)", pages[4]);
        Assert.Contains("\n  Preview (", pages[4]);
        // On the preview page Next is drawn but not interactable, so it is the end of paging.
        Assert.Contains("Next (0.00, 0.00, 0.00) Image{vertexCount=4 color=RGBA(1.000, 1.000, 1.000, 1.000)} Button{interactable=False}", pages[4]);
    }

    [Fact]
    public void PlayLevel_LoadsGameWithBannerAndEngineSound()
    {
        // Level 2 is still locked, so the first click only logs a refusal, and the scene load
        // comes from the LVL. 1 click.
        var output = Example.Play("click LVL. 2", "click LVL. 1", "show", "frames 30", "show LevelBar", "frames 110", "show HUD");
        // The engine sound plays between the scene load and the switch to GAME.
        Assert.Contains("LVL. 2 is not interactable\nScene Game_1\nSound EngineStart pitch 1.00 volume 1.00\nState GAME", output);
        Assert.Contains("LevelBar (0.00, 240.00, 0.00) size (290.00, 70.00)", output);
        Assert.Contains("Text{text=LEVEL 1 ", output);
        // After 110 more frames the level banner has left the HUD dump.
        var last = output[output.LastIndexOf("State ")..];
        Assert.StartsWith("State GAME", last);
        Assert.DoesNotContain("LevelBar (", last);
    }

    [Fact]
    public void Runner_SpeedsUpStrafesJumpsAndTurns()
    {
        // 130 frames let the runner reach cruising speed. D is held for 30 frames to strafe, a
        // truck landing allows the Space jump, and hitting Direction turns the runner.
        var output = Example.Play("click LVL. 1", "frames 130", "show Runner", "key D 30", "show Runner", "hit Truck", "key Space 2", "show Runner", "hit Direction", "frames 60", "show Runner");
        var velocity = Example.Values(output, "velocity=");
        var position = Example.Values(output, "Runner (");
        Assert.InRange(velocity[0][2], 20, 24);
        // Strafing leaves forward speed unchanged to one decimal.
        Assert.Equal(velocity[0][2], velocity[1][2], 1);
        Assert.True(position[1][0] > position[0][0] + 1);
        Assert.True(velocity[2][1] > velocity[1][1] + 5);
        Assert.Equal(1, Example.Count(output, "Sound Land"));
        // The fourth facing value, read after the Direction hit, points almost fully along +x.
        Assert.True(Example.Values(output, "facing ")[3][0] > 0.9f);
    }

    [Fact]
    public void Trucks_DriveForwardAndRecordTheirStep()
    {
        var output = Example.Play("click LVL. 1", "frames 120", "show Truck");
        var position = Example.Values(output, "Truck (")[0];
        var moved = Example.Values(output, "Moved=")[0];
        Assert.True(position[2] > 10);
        // Moved is the distance covered in one fixed step: 15 × 0.02 = 0.3 units along z.
        Assert.Equal(15 * 0.02f, moved[2], 2);
    }

    [Fact]
    public void Win_UnlocksSavesAndShowsTheTimes()
    {
        var output = Example.Play("click LVL. 1", "frames 30", "hit Goal", "frames 60", "show WinPanel", "click Menu", "show Levels");
        // Winning freezes time with timeScale 0.
        Assert.Contains("State WIN, timeScale 0.0", output);
        Assert.Contains("LevelClearText (0.00, 0.00, 0.00) Text{text=LVL.1 Cleared ", output);
        // The 0.500 time appears twice on the win panel.
        Assert.Equal(2, Example.Count(output, "Text{text=0.500 "));
        // A time of 0.5 beats the gold limit, so the current-time icon takes the gold tint.
        Assert.Contains("CurrentTimeIcon (0.00, 0.00, 0.00) Image{vertexCount=4 color=RGBA(1.000, 0.840, 0.000, 1.000)}", output);
        // 10.000, 10.500 and 11.000 are the three medal limits for level 1, matching
        // GameStat.GetMedalID in RuleTests.
        Assert.Contains("Text{text=10.000 ", output);
        Assert.Contains("Text{text=10.500 ", output);
        Assert.Contains("Text{text=11.000 ", output);
        Assert.True(Example.Values(output, "alpha=")[0][0] > 0.9f);
        // Winning level 1 unlocks level 2, so its button shows the play icon.
        Assert.Contains("IconPlay (", Example.LevelButton(output, 2));
    }

    [Theory]
    [InlineData("Rate", true)]
    [InlineData("No", false)]
    public void Rate_OpensTheStoreOnlyOnRate_ThenWinPanel(string button, bool opens)
    {
        // Winning level 5 opens the rate panel before the win panel.
        var output = Example.Play(Example.Reach(5).Concat(new[] { "hit Goal", "frames 30", "show RatePanel", "click " + button, "frames 30", "show WinPanel" }).ToArray());
        Assert.Contains("State RATE", output);
        Assert.Contains("LevelClearText_RATE (0.00, 0.00, 0.00) Text{text=LVL.5 Cleared ", output);
        // Only the Rate button opens the store page.
        Assert.Equal(opens, output.Contains("Open URL https://play.google.com/store/apps/details?id=YOUR_APP_ID"));
        // Both answers lead on to the WIN state and its panel for level 5.
        Assert.Contains("State WIN", output[output.LastIndexOf("State ")..]);
        Assert.Contains("Text{text=LVL.5 Cleared ", output[output.LastIndexOf("WinPanel")..]);
    }

    [Fact]
    public void Lose_OnceOnGround_PanelFadesAsTimeSlows()
    {
        // A second ground hit must not trigger a second death.
        var output = Example.Play("click LVL. 1", "hit Ground", "hit Ground", "frames 60", "show LosePanel");
        Assert.Equal(1, Example.Count(output, "Sound Death"));
        Assert.Contains("State LOSE, timeScale 0.0", output);
        Assert.True(Example.Values(output, "alpha=")[0][0] > 0.9f);
        // With no input for 300 frames the runner falls and loses in the same way.
        var fall = Example.Play("click LVL. 1", "frames 300", "show Game");
        Assert.Equal(1, Example.Count(fall, "Sound Death"));
        Assert.Contains("State LOSE", fall);
    }

    [Fact]
    public void Ads_ShownOnEveryThirdLoss_ReloadedWhenNoneLoaded()
    {
        var loss = new[] { "hit Ground", "frames 60", "click Repeat" };
        // Six losses, each followed by Repeat, with one loss script repeated.
        var output = Example.Play(new[] { "click LVL. 1" }.Concat(Enumerable.Repeat(loss, 6).SelectMany(x => x)).ToArray());
        var afterLoss = output.Split("Sound Death");
        // Splitting on the death sound gives seven parts, and afterLoss[i] is what follows the
        // i-th loss.
        Assert.Equal(7, afterLoss.Length);
        for (int i = 1; i <= 6; i++)
            Assert.Equal(i % 3 == 0, afterLoss[i].Contains("Interstitial shown\nAdmobAdListener - OnPresentScreenInterstitial() Fired.\nAdmobAdListener - OnDismissScreenInterstitial() Fired."));
        // After the ad shown at loss 3 is used, a new one is received during the next round.
        // Together with the startup load this makes two.
        Assert.Contains("OnReceiveAdInterstitial", afterLoss[4]);
        Assert.Equal(2, Example.Count(output, "OnReceiveAdInterstitial"));
    }

    [Fact]
    public void ResultButtons_RepeatNextAndMenu()
    {
        // After a loss on level 7, Space reloads the same level. Then J and Menu lead to the menu
        // page that holds level 7, which starts at LVL. 6.
        var output = Example.Play(Example.Reach(7).Concat(new[] { "hit Ground", "key Space", "show Game", "frames 60", "key J", "click Menu", "show Levels" }).ToArray());
        Assert.Equal(1, Example.Count(output[..output.IndexOf("State ")], "Scene Game_7"));
        Assert.Equal(2, Example.Count(output, "Scene Game_7"));
        Assert.Contains("Text{text=LVL. 6 ", output);
        // Next after winning the last level returns to Menu, which opens on the preview page with
        // no level buttons.
        var end = Example.Play(Example.Reach(40).Concat(new[] { "hit Goal", "frames 30", "click Next", "show MenuCanvas" }).ToArray());
        Assert.StartsWith("Scene Menu", end[end.LastIndexOf("Scene ")..]);
        Assert.Contains("\n  Preview (", end);
        Assert.DoesNotContain("LevelButton(Clone)", end[end.LastIndexOf("State MENU")..]);
    }

    [Fact]
    public void Sound_ToggleSavesSwapsIconAndDrivesMusic()
    {
        // Sound is switched off in the menu, the off icon survives a trip to the game and back,
        // and it is switched on again before the second game load.
        var output = Example.Play("frames", "show AudioGun", "click Sound", "frames", "show AudioGun", "show SoundIcon", "click LVL. 1", "click Menu",
            "show SoundIcon", "click Sound", "click LVL. 1", "frames", "show AudioGun");
        var volume = Example.Values(output, "volume=");
        var cutoff = Example.Values(output, "cutoffFrequency=");
        Assert.Equal(new[] { 1f, 0f, 1f }, volume.Select(v => v[0]));
        // The music cutoff is 800 in the menu and 5000 in the game.
        Assert.Equal(new[] { 800f, 800f, 5000f }, cutoff.Select(v => v[0]));
        Assert.Equal(2, Example.Count(output, "Image{sprite=SoundOff "));
        Assert.Equal(1, Example.Count(output, "Sound Button"));
        // EngineStart plays only on the load made after sound is switched back on. The first game
        // load happened while sound was off.
        Assert.Contains("Sound EngineStart", output[output.LastIndexOf("Scene ")..]);
        Assert.DoesNotContain("Sound EngineStart", output[..output.LastIndexOf("Scene ")]);
    }

    [Fact]
    public void Links_OpenTheirPages()
    {
        var output = Example.Play("click Facebook", "click OtherGame");
        // Each link opens its page, and the first one is followed by the button sound.
        Assert.Contains("Open URL https://www.facebook.com/sample.game.page\nSound Button", output);
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.othergame", output);
    }

    [Fact]
    public void Joystick_KnobStaysInsideTheRimAndRecentres()
    {
        var output = Example.Play("click LVL. 1", "press Joystick 400 300", "show Joystick", "drag Joystick 300 350", "show Joystick", "release Joystick", "show Joystick");
        var knob = Example.Values(output, "JoystickKnob (");
        var angle = Example.Values(output, "JoystickAngle=");
        // The press at x = 400 lies 100 from the centre (300, 300), so the knob is clamped to the
        // rim at 300 + 90 × 0.48 × 1.8 = 377.76.
        Assert.Equal(300 + 90 * 0.48f * 1.8f, knob[0][0], 2);
        // The drag point (300, 350) is only 50 from the centre and inside the rim, so the knob
        // follows it exactly. Release returns it to the centre.
        Assert.Equal(new[] { 300f, 350f }, knob[1][..2]);
        Assert.Equal(new[] { 300f, 300f }, knob[2][..2]);
        Assert.Equal(0, angle[0][0]);
        // Angle 0 points along +x, and straight up gives π/2.
        Assert.Equal(MathF.PI / 2, angle[1][0], 2);
        Assert.Equal(new[] { "True", "True", "False" }, System.Text.RegularExpressions.Regex.Matches(output, "JoystickHeld=(\\w+)").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void Scenery_MovesTurnsFlickersFollowsAndActivates()
    {
        // menus[2] is the menu dump after 60 frames, taken once scenery has settled.
        var output = Example.Play("frames", "show", "frames 60", "show", "click LVL. 1", "frames 30", "show DelayActive", "show Follower", "show Runner", "frames 40", "show DelayActive");
        var menus = output.Split("State MENU");
        Assert.Equal(new[] { 0f, 5f, -9f }, Example.Values(menus[2], "Camera (")[0].Select(v => MathF.Round(v)));
        Assert.Equal(new[] { 2f, 30f, -1f }, Example.Values(menus[2], "Clouds (")[0].Select(v => MathF.Round(v)));
        // The sun is turned 5°, so its facing x is sin 5°.
        Assert.Equal(MathF.Sin(5 * MathF.PI / 180), Example.Values(menus[2], "Sun (0.00, 0.00, 0.00) facing ")[0][0], 2);
        var flicker = Example.Values(output, "intensity=").Select(v => v[0]).ToArray();
        // Light flicker stays within 1.5–2.5 and changes between dumps.
        Assert.All(flicker, f => Assert.InRange(f, 1.5f, 2.5f));
        Assert.NotEqual(flicker[0], flicker[1]);
        // The follower sits exactly on the runner's position.
        Assert.Equal(Example.Values(output, "Follower (")[0], Example.Values(output, "Runner (")[0]);
        // The delayed object is seen active once and disabled once across the two dumps.
        Assert.Equal(1, Example.Count(output, "Delayed ("));
        Assert.Equal(1, Example.Count(output, "DelayActiveObject{delay"));
        Assert.Equal(1, Example.Count(output, "DelayActiveObject{disabled"));
    }

    [Fact]
    public void ScreenEffectsAndLayout_LensOnTouchAreaEmptyUIPlaced()
    {
        var output = Example.Play("frames", "show Camera", "click LVL. 1", "frames 30", "show HUD");
        Assert.Contains("LensCAAndDistortion{LensShader=LensShader}", output);
        Assert.Contains("EmptyGraphic{vertexCount=0 ", output);
        // The empty graphic is the invisible touch area. The on-screen buttons sit at fixed
        // anchors, and Left tints to grey 0.5 when pressed.
        Assert.Contains("Left (-450.00, -260.00, 0.00) SmartButton{TargetImage=[Left] ColorDown=[RGBA(0.500, 0.500, 0.500, 1.000)] IsHeld=False} Image{vertexCount=4 ", output);
        Assert.Contains("Right (-423.33, -260.00, 0.00) ", output);
        Assert.Contains("Jump (440.00, -260.00, 0.00) ", output);
        Assert.Contains("LevelBar (0.00, 240.00, 0.00) ", output);
    }
}
