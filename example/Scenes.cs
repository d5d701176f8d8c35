/*
 * Builds each scene of the build order in code. Each method makes GameObjects with Make, Add, Many
 * and Named and wires them into the scripts' public fields. Host.Load runs build_order[index]
 * while it is loading, so no Awake runs until the whole scene exists, and then Awake runs in the
 * order the roots were made. An object made inactive stays unwoken, with its children, until
 * something activates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build order's scenes, each as code that makes the objects its scripts look up or are given.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index 0 and index 4 both build the loading scene; 1 is the menu, 2 the mode choice, 3 the
    /// level choice and 5 the run.
    /// </summary>
    public static List<Action> build_order = new List<Action> { Loading, Menu, ModeChoice, LevelChoice, Loading, Run };

    /// <summary>
    /// A null parent leaves the object at the root; SetActive wakes nothing here while a scene is
    /// loading.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        return made;
    }
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }
    /// <summary>
    /// Each name gets a space and an index: Many("level", 3) makes "level 0", "level 1" and "level
    /// 2".
    /// </summary>
    static GameObject[] Many(string name, int count, GameObject parent = null, bool active = true)
    {
        return Enumerable.Range(0, count).Select(i => Make(name + " " + i, parent, active)).ToArray();
    }
    static T[] Many<T>(string name, int count, GameObject parent = null) where T : Component, new()
    {
        return Many(name, count, parent).Select(made => made.AddComponent<T>()).ToArray();
    }
    /// <summary>
    /// These objects have no GameObject, so they never appear among the roots, and the show command
    /// prints them only by name.
    /// </summary>
    static T[] Named<T>(params string[] names) where T : UnityEngine.Object, new()
    {
        return names.Select(name => new T { name = name }).ToArray();
    }
    static AudioSource[] Sources(GameObject owner)
    {
        return new[] { Add<AudioSource>("music", owner), Add<AudioSource>("sound", owner) };
    }

    static void Loading()
    {
        Add<LoadingScene>("loading");
    }

    static void Menu()
    {
        MainMenu menu = Add<MainMenu>("main menu");
        // A prefab is outside the scene, so its DataStorage and RewardedVideoHandler do not wake
        // until a copy is made with Instantiate.
        menu.data_storage = Host.Prefab("data_storage");
        menu.data_storage.AddComponent<DataStorage>();
        menu.data_storage.AddComponent<RewardedVideoHandler>();
        menu.audio_source = Sources(menu.gameObject);
        menu.button_clip = new AudioClip { name = "click" };
        menu.unlock_all = Make("unlock all button");
        menu.remove_ad_btn = Make("remove ads button");
        // The dialogues start inactive, so the buttons, arrows, icons and sliders made under
        // setting stay unwoken until it is shown.
        GameObject setting = Make("setting dialogue", null, false);
        menu.dialogues = new[] { setting, Make("exit dialogue", null, false) };
        menu.setting_btns = Many<Image>("steering button", 3, setting).Select(image => image.gameObject).ToArray();
        Sprite[] buttons = Named<Sprite>("button unpressed", "button pressed");
        menu.setting_btn_unpressed = buttons[0];
        menu.setting_btn_pressed = buttons[1];
        menu.driving_selection_arrow = Many("driving arrow", 2, setting);
        menu.music_sound = new[] { Add<Image>("music icon", setting), Add<Image>("sound icon", setting) };
        // There are two sprites per icon, off then on: music at 0 and 1, sound at 2 and 3.
        menu.music_sound_sprites = Named<Sprite>("music off", "music on", "sound off", "sound on");
        menu.music_slider = Add<Slider>("music slider", Make("music slider panel", setting, false));
        menu.sound_slider = Add<Slider>("sound slider", Make("sound slider panel", setting, false));
    }

    static void ModeChoice()
    {
        ModeSelection selection = Add<ModeSelection>("mode selection");
        selection.audio_source = Sources(selection.gameObject);
        selection.button_clip = new AudioClip { name = "click" };
        selection.lock_img = Make("free mode lock", null, false);
        selection.lock_dialogue = Make("free mode locked dialogue", null, false);
    }

    /// <summary>
    /// Slot s sits at x 290 s - 1835 on the panel, so the code's panel at x 1835 - 290 s puts it on
    /// the middle point; bonus levels take slots 3, 7 and 11.
    /// </summary>
    static void LevelChoice()
    {
        LevelSelection selection = Add<LevelSelection>("level selection");
        selection.audio_source = Sources(selection.gameObject);
        selection.button_clip = new AudioClip { name = "click" };
        selection.panel = Make("panel");
        List<GameObject> levels = new List<GameObject>(), bonus_levels = new List<GameObject>();
        // Thirteen slots give ten levels and three bonus levels. Each name counts within its own
        // list, so slot 3 is "bonus level 0", slot 4 is "level 3" and slot 12 is "level 9".
        for (int slot = 0; slot < 13; slot++)
        {
            bool bonus = slot == 3 || slot == 7 || slot == 11;
            List<GameObject> list = bonus ? bonus_levels : levels;
            GameObject level = Make((bonus ? "bonus level " : "level ") + list.Count, selection.panel);
            // Slot 0 lands at x -1835 and slot 12 at 1645, with 290 between neighbours.
            level.transform.localPosition = new Vector3(slot * 290 - 1835, 0, 0);
            // Each level gets a child named lock and an Image child named status.
            Make("lock", level);
            Add<Image>("status", level);
            list.Add(level);
        }
        selection.levels = levels.ToArray();
        selection.bonus_levels = bonus_levels.ToArray();
        selection.middle_point = Make("middle point");
        selection.middle_point.transform.localPosition = new Vector3(0, -75, 0);
        selection.level_status = Named<Sprite>("open", "unlockable", "locked");
        selection.dialogues = new[] { Make("video unlock dialogue", null, false), Make("message dialogue", null, false), Make("locked dialogue", null, false) };
        selection.select_btn = Add<Button>("select button");
    }

    static void Run()
    {
        GameObject player = Make("player");
        // FuelHandling and VehicleControl find the player by this tag in Awake, which runs only
        // after the scene is built, so the tag is in place by then.
        player.tag = "Player";
        player.AddComponent<VehicleController>();
        player.AddComponent<DistanceCalculation>();
        Material[] light_mats = Named<Material>("light off", "light on");
        // Six lights sit under a Lights child of the player, each starting on the first material,
        // light off. The same two-material array goes to IndicatorHandling below.
        foreach (Renderer light in Many<Renderer>("light", 6, Make("Lights", player)))
            light.material = light_mats[0];
        Add<WheelCollider>("front left wheel", Make("WheelCollider", player));
        Add<MoveVehicle>("other car").forward = true;

        GameObject manager = Make("game manager");
        // The run's managers share this one object because TimeSystem gets GameManager and
        // ResultShow gets XPHandling through GetComponent, which only searches the same object.
        GameManager game = manager.AddComponent<GameManager>();
        manager.AddComponent<VehicleControl>();
        // FuelHandling has its own object and reaches GameManager through FindObjectOfType
        // instead.
        game.fuel_handling = Add<FuelHandling>("fuel");
        game.generic_controls = Make("generic controls");
        GameObject indicators = Make("indicator buttons", game.generic_controls);
        Make("pause button", game.generic_controls);
        game.vehicle_controls = Make("vehicle controls");
        Many("control", 9, game.vehicle_controls);
        game.dialogues = Make("dialogues");
        GameObject pause = Make("pause dialogue", game.dialogues, false);
        GameObject offer = Make("reward offer", game.dialogues, false);
        Make("time offer", offer, false);
        Make("fuel offer", offer, false);
        // The panel order is 0 failed, 1 complete, 2 last level complete and 3 rating. ResultShow
        // below writes its completion texts into 1 and 2 and its failure texts into 0.
        GameObject[] panels = new[] { "failed", "complete", "last level complete", "rating" }
            .Select(name => Make(name + " dialogue", game.dialogues, false)).ToArray();
        game.pause_btns = Many<Image>("steering choice", 3, pause).Select(image => image.gameObject).ToArray();
        Sprite[] pause_sprites = Named<Sprite>("button unpressed", "button pressed");
        game.pause_btn_unpressed = pause_sprites[0];
        game.pause_btn_pressed = pause_sprites[1];
        game.driving_selection_arrow = Many("driving arrow", 2, pause);
        game.music_sound_slider = new[] { Add<Slider>("music slider", pause, false).gameObject, Add<Slider>("sound slider", pause, false).gameObject };
        // Ten levels and three bonus levels, all inactive roots: the same counts as the level
        // choice scene.
        game.levels = Many("level", 10, null, false);
        game.bonus_level = Many("bonus level", 3, null, false);
        game.engine_start = Make("engine start", null, false);

        SoundManager sound = manager.AddComponent<SoundManager>();
        // SoundManager relies on this order: 0 for music, 1 for sounds and 2 for the looping
        // indicator tick.
        sound.audio_source = new[] { Add<AudioSource>("music", manager), Add<AudioSource>("sound", manager), Add<AudioSource>("indicator sound", manager) };
        AudioClip[] clips = Named<AudioClip>("click", "level complete", "level fail", "indicator tick");
        sound.button_clip = clips[0];
        sound.level_complete_clip = clips[1];
        sound.level_fail_clip = clips[2];
        sound.indicator_clip = clips[3];
        manager.AddComponent<TimeSystem>();
        ResultShow result = manager.AddComponent<ResultShow>();
        result.complete_points = new[] { Add<Text>("points", panels[1]), Add<Text>("points", panels[2]) };
        result.complete_cash = new[] { Add<Text>("cash", panels[1]), Add<Text>("cash", panels[2]) };
        result.fail_points = Add<Text>("points", panels[0]);
        result.fail_cash = Add<Text>("cash", panels[0]);
        manager.AddComponent<IndicatorHandling>().light_mats = light_mats;
        MessagePopUp message = manager.AddComponent<MessagePopUp>();
        // Hide switches each animation's object off and returns the GameObject that the message
        // fields hold.
        message.positive_points_msg = Many<Animation>("points gained", 2, null).Select(Hide).ToArray();
        message.negative_points_msg = Many<Animation>("points lost", 2, null).Select(Hide).ToArray();
        message.cash_message = Hide(Add<Animation>("cash message"));
        message.seat_belt_message = Hide(Add<Animation>("seat belt message"));
        manager.AddComponent<XPHandling>();
        BlinkingEffect blinking = manager.AddComponent<BlinkingEffect>();
        blinking.buttons = new[] { Add<Image>("hazard", indicators), Add<Image>("left", indicators), Add<Image>("right", indicators) };
        Sprite[] indicator_sprites = Named<Sprite>("indicator normal", "indicator lit");
        blinking.button_normal = indicator_sprites[0];
        blinking.button_lit = indicator_sprites[1];
        // Every indicator starts on the normal sprite, because BlinkingEffect swaps only the one
        // it blinks, by comparing that sprite with button_lit.
        foreach (Image button in blinking.buttons)
            button.sprite = blinking.button_normal;
    }
    static GameObject Hide(Component component)
    {
        component.gameObject.SetActive(false);
        return component.gameObject;
    }
}
