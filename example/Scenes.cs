/*
 * Builds the example's three scenes in code and gives the host two helpers that work on the
 * running scene. Register puts one builder per scene name into SceneManager.builders. Engine.Load
 * clears the old scene and then calls the builder for the new one. Game wires up the raft, game
 * state, HUD, dead screen, intro cutscene, cameras and map by adding components and filling their
 * fields; the private fields are filled through reflection in Set. Click and Status look only at
 * what Engine.Active returns, so they see only objects that are active in the hierarchy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: builds in code the scenes that Unity would load from its scene files, with the scripts of src/
// and their field values. Art and sound are blank placeholders.
public static class Scenes
{
    /// <summary>
    /// Must run before the first Engine.Load, which looks each name up in SceneManager.builders and
    /// throws for a name that has no builder; calling it again only replaces the same three
    /// entries.
    /// </summary>
    public static void Register()
    {
        SceneManager.builders["Menu"] = () => new GameObject("Menu").AddComponent<ButtonManager>();
        SceneManager.builders["Help"] = () => new GameObject("Help").AddComponent<HelpMenu>();
        // The builder for this scene is the Game method itself, so every load of this scene, a
        // reload included, builds all of its objects anew.
        SceneManager.builders["My Scene 2"] = Game;
    }

    // A press of a UI button: calls the public method of that name of the scene's script that has one.
    public static void Click(string method)
    {
        // Engine.Active lists scripts in object creation order and then component order, so when
        // two active scripts share the name, only the first one's method is called; a name that no
        // active script has does nothing.
        foreach (MonoBehaviour script in Engine.Active<MonoBehaviour>())
        {
            // GetMethod by name alone throws when a script has more than one public overload of
            // that name.
            MethodInfo handler = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (handler != null)
            {
                // No arguments are passed, so the method must take none, or Invoke throws.
                handler.Invoke(script, null);
                return;
            }
        }
    }

    // One line: the active scene; in the game the player's position and y angle, the music, and each active Text.
    public static string Status()
    {
        // The menu gives just "[Menu]"; in the game the line has the form "[My Scene 2] player (x,
        // y, z) y-angle 0.0 music 1.02s", followed by each active Text after a bar.
        string status = "[" + Engine.ActiveScene + "]";
        foreach (DummyScript player in Engine.Active<DummyScript>())
        {
            // First throws when no AudioSource is active, so any scene with an active DummyScript
            // needs one; the game keeps its AudioSource on GameState.
            AudioSource music = Engine.Active<AudioSource>().First();
            status += " player " + player.transform.position + string.Format(" y-angle {0:F1}", player.transform.rotation.eulerAngles.y)
                + (music.isPlaying ? string.Format(" music {0:F2}s", music.time) : " music stopped");
        }
        // The dead screen's labels join the line only once their canvas is active.
        foreach (Text text in Engine.Active<Text>())
        {
            status += " | " + text.text;
        }
        return status;
    }

    // Sets a [SerializeField] private field by name, as Unity's scene loading does.
    static void Set(object script, string field, object value)
    {
        // Only non-public instance fields declared on the script's own type are found; a misspelt
        // name gives a null FieldInfo, and SetValue then throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static GameObject Make(string name, GameObject parent, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        // The parent is set before the position, and Transform.position takes world values, so the
        // given position is the object's place in the world whatever its parent.
        go.transform.position = position;
        return go;
    }

    static Text Label(Canvas canvas, string name, string text)
    {
        // Each label is a child of its canvas, so it is active only while that canvas is.
        Text label = Make(name, canvas.gameObject, new Vector3()).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Camera TaggedCamera(string name, Vector3 position)
    {
        GameObject go = Make(name, null, position);
        // Both cameras carry this tag. Camera.main takes the first active tagged object that has a
        // Camera, so the main camera starts inactive and the cutscene camera serves until the
        // intro has gone.
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    static void Game()
    {
        GameObject player = Make("Player", null, new Vector3(0, -2.66f, -179.58f));
        // The Rigidbody lets the physics step move the raft. Contacts are checked only for pairs
        // where at least one side has a body, so the raft's box is what meets coins and obstacles.
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>().size = new Vector3(2, 1, 3);
        // Public fields are set directly; private [SerializeField] fields go through Set.
        InputMoves moves = player.AddComponent<InputMoves>();
        moves.speed = 10;
        moves.StrafeSpeed = 2;
        moves.BigTurnAmount = 30;
        moves.ClockCooldown = 0.5f;
        moves.DriftTurnAmount = 10;
        Jump jump = player.AddComponent<Jump>();
        jump.InitialUpVel = 10;
        jump.UpVelMul = 0.95f;
        jump.FallVelMax = 10;
        jump.FallVelMul = 1.1f;
        Submerge submerge = player.AddComponent<Submerge>();
        submerge.InitialDownVel = 5;
        submerge.DownVelMul = 0.95f;
        submerge.UnderTime = 1;
        player.AddComponent<TouchController>();
        player.AddComponent<DummyScript>();
        // Made one unit above the player in world terms and parented to it, so it moves and turns
        // with the raft.
        Make("Rig", player, new Vector3(0, -1.66f, -179.58f)).AddComponent<RigScript>();

        GameObject game = Make("GameState", null, new Vector3());
        GameState state = game.AddComponent<GameState>();
        // The theme is a blank clip named Waves that is 10 s long.
        Set(game.AddComponent<AudioManager>(), "m_wavesTheme", new AudioClip { name = "Waves", length = 10 });
        game.AddComponent<AudioSource>();
        Set(state, "m_player", player);

        Canvas hud = Make("HUD", null, new Vector3()).AddComponent<Canvas>();
        Set(state, "m_defaultUI", hud);
        Set(state, "m_scoreUI", Label(hud, "Score", "0"));
        Set(state, "m_distance_UI", Label(hud, "Distance", "0m"));
        Canvas dead = Make("DeadScreen", null, new Vector3()).AddComponent<Canvas>();
        Set(state, "m_deadUI", dead);
        Set(state, "m_finalDistance", Label(dead, "FinalDistance", ""));
        Set(state, "m_finalScore", Label(dead, "FinalScore", ""));
        // Built active and then switched off, so its labels stay out of Engine.Active and Status
        // until it is shown.
        dead.gameObject.SetActive(false);

        Animator intro = Make("Cutscene", null, new Vector3()).AddComponent<Animator>();
        intro.behaviours.Add(new OnEndIntro());
        // At 1/60 s a frame, the 3 s state ends after about 180 frames; only then is OnEndIntro's
        // OnStateExit called.
        intro.stateLength = 3;
        Set(state, "m_cutscene", intro.gameObject);
        Set(state, "m_cutsceneCam", TaggedCamera("CutsceneCamera", new Vector3(0, 0, -170)).gameObject);
        Set(state, "m_introChar", Make("IntroCharacter", null, new Vector3(0, -2.66f, -175)));
        Camera main = TaggedCamera("MainCamera", new Vector3(0, 3, -190));
        main.gameObject.AddComponent<CameraScript>();
        // Starts inactive, so it is not Camera.main, and its CameraScript gets no Awake, Start or
        // Update until it is switched on.
        main.gameObject.SetActive(false);
        Set(state, "m_mainCam", main.gameObject);

        MapSpawning map = Make("Map", null, new Vector3()).AddComponent<MapSpawning>();
        // Two prefabs that differ only in their crate count, 6 and 9.
        Set(map, "m_riverSegs", new List<GameObject> { Segment("River A", 6), Segment("River B", 9) });
        Set(map, "m_maxSegs", 3);
        Set(map, "m_overlapOffset", 10f);
    }

    // A river-segment prefab, built at the origin in its own axes: x along the river, z across it.
    // MapSpawning turns it so that its x runs toward -z and its z toward +x.
    static GameObject Segment(string name, int crates)
    {
        GameObject segment = Make(name, null, new Vector3());
        // 400 along the river by 20 across, centred on the segment's origin.
        segment.AddComponent<Collider>().size = new Vector3(400, 1, 20);
        segment.AddComponent<MoveUpwards>();
        Bounds banks = segment.AddComponent<Bounds>();
        // along takes the 11 values -200, -160, and so on up to 200. Each value gets a left and a
        // right bound 8 to either side of the centre line, and the 9 values inside the ends also
        // get a coin on the line.
        for (int along = -200; along <= 200; along += 40)
        {
            banks.LeftBounds.Add(Make("LeftBound", segment, new Vector3(along, -2.66f, -8)));
            banks.RightBounds.Add(Make("RightBound", segment, new Vector3(along, -2.66f, 8)));
            // Tagged through Last, which is the object just added.
            banks.LeftBounds.Last().tag = "LeftBound";
            banks.RightBounds.Last().tag = "RightBound";
            if (along > -200 && along < 200)
            {
                GameObject coin = Make("Coin", segment, new Vector3(along, -2.66f, 0));
                // A trigger, so an overlap with the raft sends OnTriggerEnter rather than
                // OnCollisionEnter.
                coin.AddComponent<Collider>().isTrigger = true;
                coin.AddComponent<Collectible>();
            }
        }

        SimpleRandomCrates layout = segment.AddComponent<SimpleRandomCrates>();
        layout.obstacles = new List<GameObject>();
        for (int i = 0; i < crates; ++i)
        {
            // Made at the origin and listed in obstacles; the tests expect each listed obstacle to
            // end up inside the ranges below and at least minSeparation from the others.
            GameObject crate = Make("Crate", segment, new Vector3());
            crate.AddComponent<Collider>().size = new Vector3(1.5f, 1.5f, 1.5f);
            crate.AddComponent<ObstacleHit>();
            layout.obstacles.Add(crate);
        }
        GameObject floating = Make("FloatingObstacle", segment, new Vector3());
        FloatingObstacle turning = floating.AddComponent<FloatingObstacle>();
        turning.TurnRate = 45;
        turning.BobRate = 2;
        turning.BobAmount = 20;
        // The box and ObstacleHit sit on a child, while the parent carrying FloatingObstacle is
        // what goes into the list; the child moves and turns with the parent.
        GameObject mesh = Make("MeshAndCollision", floating, new Vector3());
        mesh.AddComponent<Collider>().size = new Vector3(2, 1, 2);
        mesh.AddComponent<ObstacleHit>();
        layout.obstacles.Add(floating);
        // In the world, at the segment's start: to the right of the raft's line, along the whole segment.
        layout.xMin = 2.5f;
        layout.xMax = 6;
        layout.yMin = -3;
        layout.yMax = -2.3f;
        layout.zMin = -190;
        layout.zMax = 190;
        layout.minSeparation = 10;
        // Taken out of the scene, so the prefab and its children are never updated or collided;
        // only copies made by Instantiate take part.
        return Engine.Prefab(segment);
    }
}
