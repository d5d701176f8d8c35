/*
 * Drives the example game end to end through the Host test harness. Each test resets the engine,
 * loads scenes by build index and calls the same handlers the UI buttons call. It advances
 * simulated time with Host.Run or Host.Frame, then checks object state, values saved through
 * DataStorage and the lines logged in Host.shown. The helpers at the top fix the order every test
 * relies on: Open resets and seeds state before scene 0 loads, Go clears the log before each later
 * load, and Choose and Drive build on them to reach a level or a running drive. Tests share static
 * state, so parallel test runs are turned off.
 */
using System;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new engine, plays through the example's scenes, presses what a player presses
/// and checks what the player sees or what is saved.
/// </summary>
public class Tests
{
    /// <summary>A new engine with the given saved state, at the main menu, then at the given scene.</summary>
    static void Open(int scene, Action saved = null)
    {
        // Order matters here. The previous test's engine is reset first, then the static
        // DataStorage fields go back to mode 0, level 0 and no bonus level (-1). The saved
        // callback runs after those defaults so it can override them, but before scene 0 loads and
        // reads them.
        Host.Reset();
        Host.scenes = Scenes.build_order;
        DataStorage.current_mode = DataStorage.current_level = 0;
        DataStorage.bonus_level = -1;
        saved?.Invoke();
        // Scene 0 runs for 0.1 seconds. The first test shows that this alone ends at the main
        // menu, scene 1, which is why Go is skipped when scene 1 is asked for.
        Application.LoadLevel(0);
        Host.Run(0.1f);
        if (scene != 1)
            Go(scene);
    }
    static void Go(int scene)
    {
        // Clearing the log first means assertions on Host.shown see only lines from this load and
        // the 0.1 seconds after it.
        Host.shown.Clear();
        Application.LoadLevel(scene);
        Host.Run(0.1f);
    }
    static T Get<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
    static string Sprite(GameObject shown)
    {
        return shown.GetComponent<Image>().sprite.name;
    }
    /// <summary>Which children are active, as 1 and 0.</summary>
    static string Active(GameObject parent)
    {
        // Reads activeSelf, so a child whose own flag is on counts as 1 even if its parent is
        // hidden; for example, three children with only the last active give "001".
        return string.Concat(Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject.activeSelf ? 1 : 0));
    }
    static GameObject Dialogue(int index)
    {
        // Dialogues are picked by child index under the GameManager's dialogues object, so the
        // indexes in the tests follow that child order.
        return Get<GameManager>().dialogues.transform.GetChild(index).gameObject;
    }
    static void Choose(int slot)
    {
        LevelSelection selection = Get<LevelSelection>();
        selection.DragBegin();
        // Setting the position between DragBegin and DragEnd mimics a drag that stops at x = 1935
        // - 290 * slot; slot 6, for example, gives x = 195.
        selection.panel.transform.localPosition = new Vector3(1935 - 290 * slot, -75, 0);
        selection.DragEnd();
        // The dragging test shows the select button turns interactable between 1.9 and 2.1 seconds
        // after DragEnd, so 2.1 seconds is waited before Select. The last 0.1 seconds lets the
        // chosen scene or dialogue appear.
        Host.Run(2.1f);
        selection.ControlsHandling("Select");
        Host.Run(0.1f);
    }
    static GameManager Drive(Action saved = null)
    {
        // Scene 5 is the drive; in a normal level the clock stays still until EngineStart, so
        // Drive presses it for tests that need a running drive.
        Open(5, saved);
        Get<GameManager>().EngineStart();
        return Get<GameManager>();
    }
    static void Clock_runs(bool running)
    {
        // The clock counts down, so a running clock shows fewer seconds after 0.5 simulated
        // seconds; an unchanged value means paused or not started.
        float seconds = Get<TimeSystem>().seconds;
        Host.Run(0.5f);
        Assert.Equal(running, Get<TimeSystem>().seconds < seconds);
    }

    [Fact]
    public void Start_hides_the_banner_and_the_menu_restores_the_saved_choices()
    {
        // Music volume 0 and steering choice 2 are saved before start-up, so the menu must read
        // them back as a music slider at 0, a music-off icon and the third steering button
        // pressed.
        Open(1, () => { DataStorage.MusicVolume(0); DataStorage.SteeringSelection(2); });
        Assert.Equal(new[] { "Loaded scene 0", "Banner hidden", "Loaded scene 1", "Banner created", "Banner shown" }, Host.shown);
        MainMenu menu = Get<MainMenu>();
        Assert.Equal((0, 1), (menu.music_slider.value, menu.sound_slider.value));
        Assert.Equal((0, 1), (menu.audio_source[0].volume, menu.audio_source[1].volume));
        Assert.Equal(("music off", "sound on"), (menu.music_sound[0].sprite.name, menu.music_sound[1].sprite.name));
        Assert.Equal(new[] { "button unpressed", "button unpressed", "button pressed" }, menu.setting_btns.Select(Sprite));
        // Going to scene 2 and back must leave exactly one root object carrying DataStorage, so
        // the storage object survives scene loads without being duplicated.
        Go(2);
        Go(1);
        Assert.Single(Host.roots, root => root.GetComponent<DataStorage>() != null);
    }

    [Fact]
    public void Menu_settings_are_shown_and_saved()
    {
        Open(1);
        MainMenu menu = Get<MainMenu>();
        menu.ControlsHandling("Setting");
        menu.ControlsHandling("Music");
        menu.ControlsHandling("Sound");
        Assert.True(menu.dialogues[0].activeSelf && menu.music_slider.transform.parent.gameObject.activeSelf && menu.sound_slider.transform.parent.gameObject.activeSelf);
        menu.ControlsHandling("Music");
        Assert.False(menu.music_slider.transform.parent.gameObject.activeSelf);
        menu.sound_slider.value = 0;
        menu.SoundVolume();
        Assert.Equal((0, "sound off"), (DataStorage.SoundVolume(), menu.music_sound[1].sprite.name));
        // Steering buttons "1" and up set the saved steering choice and mark that button pressed;
        // "3" and "4" map to driving choices 0 and 1 and show the matching arrow.
        menu.ControlsHandling("1");
        Assert.Equal((1, "button pressed", "button unpressed"), (DataStorage.SteeringSelection(), Sprite(menu.setting_btns[1]), Sprite(menu.setting_btns[0])));
        menu.ControlsHandling("4");
        Assert.Equal((1, false, true), (DataStorage.DrivingSelection(), menu.driving_selection_arrow[0].activeSelf, menu.driving_selection_arrow[1].activeSelf));
        menu.ControlsHandling("3");
        Assert.Equal((0, true, false), (DataStorage.DrivingSelection(), menu.driving_selection_arrow[0].activeSelf, menu.driving_selection_arrow[1].activeSelf));
        menu.ControlsHandling("Exit");
        menu.ControlsHandling("Cancel");
        Assert.All(menu.dialogues, dialogue => Assert.False(dialogue.activeSelf));
    }

    [Fact]
    public void Menu_links_and_exit()
    {
        Open(1);
        MainMenu menu = Get<MainMenu>();
        // Each button must leave its expected text at the end of the newest log line; Exit also
        // opens dialogue 1, and Quit sets Host.quit.
        foreach ((string button, string shown) in new[] { ("Rate", "id=com.example.driving"), ("MoreApp", "developer?id=Example+Games"), ("Game1", "game1"),
            ("Game2", "game2"), ("Game3", "game3"), ("Exit", "interstitial interstitial-on-start shown"), ("Quit", "Application quits") })
        {
            menu.ControlsHandling(button);
            Assert.EndsWith(shown, Host.shown.Last());
        }
        Assert.True(menu.dialogues[1].activeSelf && Host.quit);
    }

    [Fact]
    public void Purchase_buttons_hide_once_paid()
    {
        Open(1);
        MainMenu menu = Get<MainMenu>();
        Assert.True(menu.unlock_all.activeSelf && menu.remove_ad_btn.activeSelf);
        // Purchases are read from PlayerPrefs on a frame, so Host.Frame is needed before the
        // buttons change; UnlockAll hides only its own button, RemoveAds the other.
        PlayerPrefs.SetInt("UnlockAll", 1);
        Host.Frame();
        Assert.Equal((false, true), (menu.unlock_all.activeSelf, menu.remove_ad_btn.activeSelf));
        PlayerPrefs.SetInt("RemoveAds", 1);
        Host.Frame();
        Assert.False(menu.remove_ad_btn.activeSelf);
    }

    [Fact]
    public void Mode_selection_opens_free_mode_once_unlocked()
    {
        Open(2);
        ModeSelection mode = Get<ModeSelection>();
        // Free mode is locked by default: pressing it shows the lock image and dialogue and stays
        // in scene 2.
        mode.ControlsHandling("Free");
        Host.Frame();
        Assert.Equal((true, true, 2), (mode.lock_img.activeSelf, mode.lock_dialogue.activeSelf, Application.loadedLevel));
        mode.ControlsHandling("Ok");
        Assert.False(mode.lock_dialogue.activeSelf);
        mode.ControlsHandling("Back");
        Host.Frame();
        Assert.Equal(1, Application.loadedLevel);
        // With free mode saved as 1 the lock is gone, and Free loads scene 3 in mode 1 with bonus
        // level -1; Career later sets mode 0.
        Open(2, () => DataStorage.FreeMode(1));
        Assert.False(Get<ModeSelection>().lock_img.activeSelf);
        Get<ModeSelection>().ControlsHandling("Free");
        Host.Frame();
        Assert.Equal((1, -1, 3), (DataStorage.current_mode, DataStorage.bonus_level, Application.loadedLevel));
        Go(2);
        Get<ModeSelection>().ControlsHandling("Career");
        Host.Frame();
        Assert.Equal((0, 3), (DataStorage.current_mode, Application.loadedLevel));
    }

    [Fact]
    public void Level_selection_shows_the_saved_progress()
    {
        Open(3, () => DataStorage.Level(4));
        LevelSelection selection = Get<LevelSelection>();
        // With level 4 saved, levels 0 to 4 are open, level 5 is unlockable and 6 to 9 are locked;
        // the first child is active on levels 5 to 9, the ones not yet open.
        Assert.Equal("open open open open open unlockable locked locked locked locked", string.Join(" ", selection.levels.Select(level => Sprite(level.transform.GetChild(1).gameObject))));
        Assert.Equal("0000011111", string.Concat(selection.levels.Select(level => Active(level)[0])));
        Assert.Equal(new[] { "open", "locked", "locked" }, selection.bonus_levels.Select(level => Sprite(level.transform.GetChild(1).gameObject)));
        // The panel starts centred on the highest open level.
        Assert.Equal(0, Vector3.Distance(selection.middle_point.transform.position, selection.levels[4].transform.position));
        // No interstitial shows here until AdsCriteria is saved as 1 and the scene is loaded
        // again.
        Assert.DoesNotContain(Host.shown, line => line.StartsWith("Ad:"));
        DataStorage.AdsCriteria(1);
        Go(3);
        Assert.Contains("Ad: interstitial interstitial-on-start shown", Host.shown);
    }

    [Fact]
    public void Choosing_a_level_loads_it_or_offers_or_refuses_it()
    {
        Open(3, () => DataStorage.Level(4));
        LevelSelection selection = Get<LevelSelection>();
        // With level 4 saved, slot 6 (level 5, unlockable) opens dialogue 0, slot 8 (level 6,
        // locked) opens dialogue 2, and slot 7 (a locked bonus) leaves only dialogue 2 open. Slots
        // 3 and 5 load the drive with bonus 0 or level 4 active.
        Choose(6);
        Assert.True(selection.dialogues[0].activeSelf);
        selection.ControlsHandling("Ok");
        Choose(8);
        Assert.True(selection.dialogues[2].activeSelf);
        selection.ControlsHandling("Ok");
        Choose(7);
        Assert.Equal("001", string.Concat(selection.dialogues.Select(dialogue => dialogue.activeSelf ? 1 : 0)));
        Choose(3);
        Assert.True(Get<GameManager>().bonus_level[0].activeSelf);
        Go(3);
        Choose(5);
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 10).Where(i => Get<GameManager>().levels[i].activeSelf));
        Go(3);
        Get<LevelSelection>().ControlsHandling("Back");
        Host.Frame();
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void Bonus_slots_and_level_numbers_follow_the_slots()
    {
        Open(3, () => DataStorage.Level(9));
        Assert.Equal(0, Vector3.Distance(Get<LevelSelection>().middle_point.transform.position, Get<LevelSelection>().levels[9].transform.position));
        // The cases show the slot layout: bonus levels sit in slots 3, 7 and 11, and level slots
        // skip them. So slot 8 is level 6 and slot 12 is level 9, and each choice sets either
        // current_level or bonus_level, with the other at -1.
        foreach ((int slot, int level, int bonus) in new[] { (7, -1, 1), (11, -1, 2), (12, 9, -1), (8, 6, -1) })
        {
            Go(3);
            Choose(slot);
            Assert.Equal((5, level, bonus), (Application.loadedLevel, DataStorage.current_level, DataStorage.bonus_level));
        }
    }

    [Fact]
    public void Dragging_the_panel_snaps_to_the_nearest_slot_two_seconds_later()
    {
        Open(3, () => DataStorage.Level(4));
        LevelSelection selection = Get<LevelSelection>();
        selection.DragBegin();
        // 1835 - 290 - 100 = 1445 is 100 to the left of 1545. The select button stays disabled for
        // the first 1.9 seconds, and by 2.1 seconds the panel has snapped to 1545 with the button
        // enabled.
        selection.panel.transform.localPosition = new Vector3(1835 - 290 - 100, -75, 0);
        selection.DragEnd();
        Host.Run(1.9f);
        Assert.False(selection.select_btn.interactable);
        Host.Run(0.2f);
        Assert.Equal((true, 1835 - 290), (selection.select_btn.interactable, selection.panel.transform.localPosition.x));
    }

    [Fact]
    public void Watching_a_video_unlocks_the_next_level()
    {
        Open(3, () => DataStorage.Level(4));
        LevelSelection selection = Get<LevelSelection>();
        Choose(6);
        // A video played to its end raises the saved level from 4 to 5, closes dialogue 0, shows
        // level 5 as open and recentres the panel on it.
        selection.ControlsHandling("Watch");
        Assert.Equal("Ad: rewarded video played to its end", Host.shown.Last());
        Assert.Equal((5, false, "open"), (DataStorage.Level(), selection.dialogues[0].activeSelf, Sprite(selection.levels[5].transform.GetChild(1).gameObject)));
        Assert.Equal(0, Vector3.Distance(selection.middle_point.transform.position, selection.levels[5].transform.position));
    }

    [Fact]
    public void A_run_starts_with_the_saved_controls_and_waits_for_the_engine()
    {
        // Saved steering 1, driving 1 and level 2 must give the pattern "100010110", the second
        // pause steering button pressed, the second driving arrow and only level object 2 active.
        Open(5, () => { DataStorage.SteeringSelection(1); DataStorage.DrivingSelection(1); DataStorage.current_level = 2; });
        GameManager game = Get<GameManager>();
        Assert.Equal(("100010110", "button pressed", "01"), (Active(game.vehicle_controls), Sprite(game.pause_btns[1]), string.Concat(game.driving_selection_arrow.Select(arrow => arrow.activeSelf ? 1 : 0))));
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => game.levels[i].activeSelf));
        // Controls stay hidden and the clock stays still until EngineStart; after it the controls
        // show and the start button hides.
        Assert.Equal((false, false, true), (game.generic_controls.activeSelf, game.vehicle_controls.activeSelf, game.engine_start.activeSelf));
        Clock_runs(false);
        game.EngineStart();
        Assert.Equal((true, true, false), (game.generic_controls.activeSelf, game.vehicle_controls.activeSelf, game.engine_start.activeSelf));
        Clock_runs(true);
        // A bonus level has no engine start button, the first generic control is hidden and the
        // clock runs at once.
        Open(5, () => DataStorage.bonus_level = 1);
        game = Get<GameManager>();
        Assert.Equal((true, false, false), (game.bonus_level[1].activeSelf, game.engine_start.activeSelf, game.generic_controls.transform.GetChild(0).gameObject.activeSelf));
        Clock_runs(true);
    }

    [Fact]
    public void Steering_changes_from_the_pause_dialogue_and_driving_switches()
    {
        GameManager game = Drive();
        // Default steering 0 shows "111100001".
        Assert.Equal("111100001", Active(game.vehicle_controls));
        game.ControlsHandling("Pause");
        game.ControlsHandling("2");
        // Choosing steering 2 from the pause dialogue saves it, swaps the visible controls and
        // leaves brakeInput at 1; the clock stays paused because the dialogue is still open.
        Assert.Equal((2, "110001001", 1f), (DataStorage.SteeringSelection(), Active(game.vehicle_controls), Get<VehicleController>().brakeInput));
        Clock_runs(false);
        // The driving switch only changes the last three controls, from 001 to 110.
        game.DrivingSwitch(1);
        Assert.Equal((1, "110001110"), (DataStorage.DrivingSelection(), Active(game.vehicle_controls)));
    }

    [Fact]
    public void Pause_resume_and_the_run_buttons()
    {
        GameManager game = Drive();
        game.ControlsHandling("Pause");
        // Pause opens dialogue 0, mutes the second audio source and shows an interstitial.
        Assert.Equal((true, true, "Ad: interstitial interstitial-on-game-end shown"), (Dialogue(0).activeSelf, Get<SoundManager>().audio_source[1].mute, Host.shown.Last()));
        Clock_runs(false);
        game.ControlsHandling("Music");
        game.ControlsHandling("Sound");
        Assert.True(game.music_sound_slider[0].activeSelf && game.music_sound_slider[1].activeSelf);
        game.ControlsHandling("Sound");
        Assert.False(game.music_sound_slider[1].activeSelf);
        Clock_runs(false);
        game.ControlsHandling("Resume");
        Assert.Equal((false, false), (Dialogue(0).activeSelf, Get<SoundManager>().audio_source[1].mute));
        Clock_runs(true);
        game.ControlsHandling("Game2");
        Assert.EndsWith("game2", Host.shown.Last());
        // Restart, Next and Home load scenes 5, 3 and 1; each case reloads scene 5 first so the
        // earlier press does not carry over.
        foreach ((string button, int scene) in new[] { ("Restart", 5), ("Next", 3), ("Home", 1) })
        {
            Go(5);
            Get<GameManager>().ControlsHandling(button);
            Host.Run(0.1f);
            Assert.Equal((scene, "Loaded scene " + scene), (Application.loadedLevel, Host.shown.Last(line => line.StartsWith("Loaded"))));
        }
    }

    [Fact]
    public void The_clock_running_out_offers_time_for_a_video_or_cash()
    {
        GameManager game = Drive();
        TimeSystem clock = Get<TimeSystem>();
        // Half a second left plus 0.6 seconds of running empties the clock, opening dialogue 1
        // with its first child, the time offer, shown.
        clock.seconds = 0.5f;
        Host.Run(0.6f);
        Assert.Equal((true, "10"), (Dialogue(1).activeSelf, Active(Dialogue(1))));
        Clock_runs(false);
        // The video sets the clock to 120 seconds and closes the dialogue.
        game.ControlsHandling("WatchVideo");
        Assert.Equal((120, false), (clock.seconds, Dialogue(1).activeSelf));
        Clock_runs(true);
        // A refill costs 500 cash. With exactly 500 the clock goes to 120 and cash drops to 0.
        // With 499, or on cancel, cash stays the same and dialogue 2 opens, closed again by Ok.
        foreach ((string button, int cash) in new[] { ("CancelVideo", 0), ("RefillCash", 499), ("RefillCash", 500) })
        {
            DataStorage.Cash(cash);
            clock.seconds = 0.5f;
            Host.Run(0.6f);
            game.ControlsHandling(button);
            Assert.Equal((cash == 500, cash == 500 ? 0 : cash), (clock.seconds == 120, DataStorage.Cash()));
            Assert.Equal(cash != 500, Dialogue(2).activeSelf);
            game.ControlsHandling("Ok");
        }
    }

    [Fact]
    public void An_empty_tank_offers_fuel_and_the_video_fills_it()
    {
        GameManager game = Drive();
        // 1.3 seconds at speed 8 covers 10.4, past the 10-unit tank, so dialogue 1 shows its
        // second child, the fuel offer. After the video, distance reads 8 after one second, and
        // 0.3 seconds more (10.4 in all) empties the tank again.
        Get<FuelHandling>().tank_distance = 10;
        Get<VehicleController>().speed = 8;
        Host.Run(1.3f);
        Assert.Equal((true, "01"), (Dialogue(1).activeSelf, Active(Dialogue(1))));
        game.ControlsHandling("WatchVideo");
        Host.Run(1);
        Assert.Equal((false, 8), (Dialogue(1).activeSelf, Math.Round(Get<DistanceCalculation>().distance)));
        Host.Run(0.3f);
        Assert.True(Dialogue(1).activeSelf);
    }

    [Fact]
    public void Completing_the_highest_level_unlocks_the_next_and_shows_the_result()
    {
        GameManager game = Drive(() => { DataStorage.Level(2); DataStorage.current_level = 2; DataStorage.Cash(100); });
        // Completing level 2 while it is the highest saved raises the saved level to 3 and adds
        // the 50 level cash to 100 for 150. The seat belt bonus shows as 100 points, and dialogues
        // 3 and 5 open.
        Get<MessagePopUp>().SeatBelt();
        DataStorage.current_level_cash = 50;
        game.ActivePanel(3);
        ResultShow result = Get<ResultShow>();
        Assert.Equal((3, 150, "100", "50"), (DataStorage.Level(), DataStorage.Cash(), result.complete_points[0].text, result.complete_cash[0].text));
        Assert.Equal("000101", Active(game.dialogues));
        game.ControlsHandling("Rate");
        // Rating saves 1 and closes dialogue 5, so a later completion of the same level opens only
        // dialogue 3 and leaves the saved level at 3.
        Assert.Equal((1, false), (DataStorage.Rating(), Dialogue(5).activeSelf));
        Go(5);
        Get<GameManager>().ActivePanel(3);
        Assert.Equal((3, "000100"), (DataStorage.Level(), Active(Get<GameManager>().dialogues)));
        // Completing level 9, the last one, unlocks free mode, keeps the level at 9 and opens
        // dialogue 4 instead of 3.
        game = Drive(() => { DataStorage.Level(9); DataStorage.current_level = 9; });
        game.ActivePanel(3);
        Assert.Equal((1, 9, "000010"), (DataStorage.FreeMode(), DataStorage.Level(), Active(game.dialogues)));
    }

    [Fact]
    public void Failing_shows_the_failure_panel_and_Ok_resumes()
    {
        GameManager game = Drive(() => DataStorage.current_level = 6);
        Get<MessagePopUp>().XPAdd(1, 20);
        game.ActivePanel(2);
        // A failure with 20 points opens dialogues 2 and 5, shows 20 points and 0 cash, and keeps
        // the clock paused through Dismiss.
        Assert.Equal(("001001", "20", "0"), (Active(game.dialogues), Get<ResultShow>().fail_points.text, Get<ResultShow>().fail_cash.text));
        Clock_runs(false);
        game.ControlsHandling("Dismiss");
        Clock_runs(false);
        game.ControlsHandling("Ok");
        // Ok closes every dialogue and resumes the clock without saving a rating.
        Assert.Equal(("000000", 0), (Active(game.dialogues), DataStorage.Rating()));
        Clock_runs(true);
    }

    [Fact]
    public void Indicators_blink_and_score_turns()
    {
        Drive();
        IndicatorHandling indicators = Get<IndicatorHandling>();
        BlinkingEffect blinking = Get<BlinkingEffect>();
        Transform lights = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Lights");
        Func<string> seen = () => lights.GetChild(4).GetComponent<Renderer>().material.name + ", " + lights.GetChild(5).GetComponent<Renderer>().material.name
            + ", " + string.Join(", ", blinking.buttons.Select(button => button.sprite.name)) + ", " + Get<SoundManager>().audio_source[2].isPlaying;
        // Alert lights both lamps and the first button and plays the third audio source; a second
        // Alert stops it, then Left and Right each light only their own side.
        indicators.Alert();
        Host.Run(0.6f);
        Assert.Equal("light on, light on, indicator lit, indicator normal, indicator normal, True", seen());
        indicators.Alert();
        Host.Run(1);
        indicators.LeftIndicator();
        Host.Run(0.6f);
        Assert.Equal("light on, light off, indicator normal, indicator lit, indicator normal, True", seen());
        indicators.RightIndicator();
        Host.Run(1.6f);
        Assert.Equal("light off, light on, indicator normal, indicator normal, indicator lit, True", seen());
        // Turning at speed 6 with steerAngle 11 for 4.9 seconds stops the indicator and its sound
        // and scores 20 points; turning the other way then costs 10.
        Get<VehicleController>().speed = 6;
        Get<WheelCollider>().steerAngle = 11;
        Host.Run(4.9f);
        Assert.Equal((20, "light off, light off, indicator normal, indicator normal, indicator normal, False"), (Get<XPHandling>().xp, seen()));
        Get<WheelCollider>().steerAngle = -11;
        Host.Run(0.2f);
        Assert.Equal(10, Get<XPHandling>().xp);
    }

    [Fact]
    public void Points_pop_ups_wait_their_turn()
    {
        Drive();
        MessagePopUp message = Get<MessagePopUp>();
        XPHandling xp = Get<XPHandling>();
        // The second +20 has to wait for its pop-up to be free, so xp is 20 - 10 = 10 at first.
        // Cash and seat belt add 100 for 110, and the queued +20 lands within 3.6 seconds for 130.
        message.XPAdd(1, 20);
        message.XPAdd(1, 20);
        message.XPSubtract(1, 10);
        Assert.Equal((10, true, true), (xp.xp, message.positive_points_msg[1].activeSelf, message.negative_points_msg[1].activeSelf));
        message.CashPickup();
        message.SeatBelt();
        Assert.Equal((110, true, true), (xp.xp, message.cash_message.activeSelf, message.seat_belt_message.activeSelf));
        Host.Run(3.6f);
        Assert.Equal(130, xp.xp);
    }

    [Fact]
    public void The_other_car_drives_forward_and_back()
    {
        Open(5);
        Transform car = Get<MoveVehicle>().transform;
        // The other car reaches about z = 4 after 1.9 seconds and is back near 0 three seconds
        // later.
        Host.Run(1.9f);
        Assert.InRange(car.localPosition.z, 3.9f, 4.1f);
        Host.Run(3);
        Assert.InRange(car.localPosition.z, -0.1f, 0.1f);
    }
}
