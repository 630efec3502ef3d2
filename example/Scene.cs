/*
 * Builds, out of plain GameObjects, the object tree that the game's scripts expect. The root holds
 * GameEngine, GameUI, InputManager, the HUD and the panels, and it points at templates for the
 * environment, terrain, cells, players, mines, flags and ice. Objects made with new GameObject are
 * only templates. The Instantiate at the end copies the root's tree, points each reference inside
 * it at the copies, and calls Awake and OnEnable on the active behaviours. At the bottom, blank
 * makes a child with a chosen active state, add puts one component on an active child, panel adds
 * a UIPanel that starts hidden, and many builds an array from indexes.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Linq;

/// <summary>
/// Builds in code what the engine would load from the game's scene and prefabs, with a blank object
/// wherever art would be.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Makes the scene live and returns its root.
    /// </summary>
    public static GameObject load()
    {
        GameObject root = new GameObject("Scene");
        GameEngine engine = root.AddComponent<GameEngine>();
        // The environment template is not a child of root, so the copy made at the end keeps
        // pointing at this same template instead of copying it.
        engine.envPrefab = environmentPrefab();
        engine.statsPrefab = new GameObject("PlayersStats");
        engine.statsPrefab.AddComponent<PlayersStats>();
        // The names follow the enums that index these arrays: musics go in MusicType order
        // (DEFAULT, LEVEL_1, END) and clips in ClipType order (MUSIC, PLAYER_JUMP, PLAYER_EFFECT).
        engine.musicSound = sounds(root, new[] { "menu", "level", "end" }, new[] { "menu", "finish", "effect" });
        // Makes one Special for each SpecialType value, named after it, in the enum's order.
        engine.specials = System.Enum.GetValues<SpecialType>().Select(type => add<Special>(type.ToString(), root)).ToArray();
        // Makes each index match its type, so specials[1] is MINE.
        for (int a = 0; a < engine.specials.Length; a++)
            engine.specials[a].specialType = (SpecialType)a;
        engine.mainPanel = panel("Main", root);
        engine.camera = add<CameraShake>("Camera", root);
        // With an empty array there are no InputHandlers to poll; the InputManager added next
        // reads the keys.
        engine.inputHandlers = new InputHandler[0];
        root.AddComponent<InputManager>();

        GameUI ui = root.AddComponent<GameUI>();
        ui.gameplayPanel = panel("Gameplay", root);
        GameObject hud = ui.gameplayPanel.gameObject;
        ui.scoreTexts = many(4, a => add<Text>("Score " + (a + 1), hud));
        ui.currencyTexts = many(4, a => add<Text>("Coins " + (a + 1), hud));
        ui.deathsTexts = many(4, a => add<Text>("Deaths " + (a + 1), hud));
        // Sixteen hidden icons, four per player at player * 4 + power-up, the same way
        // SetPlayerSpecialIconState indexes them.
        ui.specialIcons = many(16, a => blank("Icon", hud, false));
        ui.rainbows = many(4, a => blank("Rainbow " + (a + 1), hud, false));
        ui.priceTexts = many(4, a => add<Text>("Price " + (a + 1), hud));
        ui.powerupPops = many(4, a => add<ParticleSystem>("Pop", hud));
        ui.countdownPanel = panel("Countdown", root);
        ui.summaryPanel = panel("Summary", root);
        ui.roundText = add<Text>("Round", ui.summaryPanel.gameObject);
        ui.summaryRows = many(4, a => add<Text>("Row " + (a + 1), ui.summaryPanel.gameObject));
        ui.gameOverPanel = panel("GameOver", root);
        ui.hintsPanel = panel("Hints", root);

        // Only this copy is live; root stays a template, so its own components never get Awake or
        // Update.
        return Object.Instantiate(root);
    }

    private static GameObject environmentPrefab()
    {
        GameObject go = new GameObject("Environment");
        Environment env = go.AddComponent<Environment>();
        env.playerPrefab = playerPrefab();
        env.terrainPrefab = new GameObject("Terrain");
        env.terrainPrefab.AddComponent<Terrain>().cellPrefab = cellPrefab();
        // The music and clip arrays are empty; only the jump clip is set, below.
        env.envSounds = sounds(go, new string[0], new string[0]);
        env.envSounds.jump = new AudioClip("jump");

        LevelData level = go.AddComponent<LevelData>();
        // Pairs maze value types with weights: 0 gets 1, 1 gets 2, 2 gets 6 and 4 gets 1, ten in
        // all.
        level.datas = new[] { 0, 1, 2, 4 }.Zip(new[] { 1f, 2f, 6f, 1f }, (type, factor) => new ValData { type = type, factor = factor }).ToArray();
        env.levelsData = go.AddComponent<LevelsData>();
        env.levelsData.levels = new[] { level };
        return go;
    }

    private static GameObject cellPrefab()
    {
        GameObject go = new GameObject("Cell");
        Cell cell = go.AddComponent<Cell>();

        ItemedContent saw = content<ItemedContent>("Saw", 1);
        PilaItem pila = saw.gameObject.AddComponent<PilaItem>();
        pila.bold = blank("Bolt", saw.gameObject, true);
        pila.initialPos = blank("BoltStart", saw.gameObject, true).transform;
        pila.destPos = blank("BoltEnd", saw.gameObject, true).transform;
        saw.items = new Item[] { pila };

        ItemedContent exit = content<ItemedContent>("Exit", 3);
        ChildItem child = exit.gameObject.AddComponent<ChildItem>();
        child.anim = add<SkeletonAnimation>("Child", exit.gameObject);
        // Listed in ChildState order, so defines[1] is the non-looping jedzenie animation.
        child.defines = new[] { define("idle", true), define("jedzenie", false) };
        child.destPos = blank("Mouth", exit.gameObject, true).transform;
        exit.items = new Item[] { child };

        // Each content's index in this array equals its type value: 0 Floor, 1 Saw, 2 Wall, 3
        // Exit, 4 Floor with random variants.
        cell.contentPrefabs = new[] { content<CellContent>("Floor", 0), saw, content<RandomContent>("Wall", 2), exit,
            content<RandomContent>("Floor", 4) }.Select(c => c.gameObject).ToArray();
        // One stand per player, which Player reads at playerPositions[playerIndex].
        cell.playerPositions = many(4, a => blank("Position", go, true).transform);
        // Four splash sets in Direction order, each holding four hidden splashes.
        cell.splashes = many(4, a => add<ObjectsArray>("Splashes", go));
        foreach (ObjectsArray splashes in cell.splashes)
            splashes.array = many(4, a => blank("Splash", splashes.gameObject, false));
        // Hidden until shown; Program.screen draws an active cross as '+'.
        cell.crossPanel = panel("Cross", go);
        return go;
    }

    private static T content<T>(string name, int type) where T : CellContent
    {
        T content = new GameObject(name).AddComponent<T>();
        content.type = type;
        // Two hidden variants, of which RandomContent.init activates one.
        if (content is RandomContent random)
            random.variants = many(2, a => blank("Variant", content.gameObject, false));
        return content;
    }

    private static GameObject playerPrefab()
    {
        GameObject go = new GameObject("Player");
        Player player = go.AddComponent<Player>();
        player.effects = new[] { add<ParticleSystem>("Bomb", go) };

        player.minePrefab = new GameObject("Mina");
        Mina mina = player.minePrefab.AddComponent<Mina>();
        mina.panel = add<UIPanel>("Mine", player.minePrefab);
        mina.explosion = add<ParticleSystem>("Explosion", player.minePrefab);
        mina.explosion.gameObject.SetActive(false);

        player.flagPrefab = new GameObject("Flag");
        Flag flag = player.flagPrefab.AddComponent<Flag>();
        flag.anim = add<SkeletonAnimation>("Banner", player.flagPrefab);
        flag.defines = new[] { define("idle", true), define("wbijanie", false) };
        flag.pan = add<UIPanel>("Pole", player.flagPrefab);

        player.lodPrefab = new GameObject("Lod");
        Lod lod = player.lodPrefab.AddComponent<Lod>();
        lod.panel = panel("Ice", player.lodPrefab);
        lod.hit = add<ParticleSystem>("Hit", player.lodPrefab);
        return go;
    }

    private static SoundEngine sounds(GameObject parent, string[] musics, string[] clips)
    {
        SoundEngine sound = add<SoundEngine>("Sound", parent);
        // There is a single channel, so channel 0 carries both the music and every one-shot sound.
        sound.channels = new[] { sound.gameObject.AddComponent<AudioSource>() };
        sound.musics = musics.Select(name => new AudioClip(name)).ToArray();
        sound.clips = clips.Select(name => new AudioClip(name)).ToArray();
        return sound;
    }

    private static AnimationDefine define(string animation, bool loop)
    {
        return new AnimationDefine { animation = animation, loop = loop };
    }

    private static T[] many<T>(int count, System.Func<int, T> make)
    {
        return Enumerable.Range(0, count).Select(make).ToArray();
    }

    private static GameObject blank(string name, GameObject parent, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    private static T add<T>(string name, GameObject parent) where T : Component
    {
        return blank(name, parent, true).AddComponent<T>();
    }

    private static UIPanel panel(string name, GameObject parent)
    {
        UIPanel panel = add<UIPanel>(name, parent);
        // Deactivated after add, so the panel stays hidden until BringIn.
        panel.gameObject.SetActive(false);
        return panel;
    }
}
