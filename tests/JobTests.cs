/*
 * Drives the example's scenes through Engine.Frame, one Fact per behaviour, and checks the outcome
 * through object names, label texts, physics values and captured console output. Load sends
 * Console output into m_log, registers the builders, clears all input and loads a scene, so each
 * Fact starts from freshly built objects. Engine and Input are static, so every input kind must be
 * reset before each step. Hold replaces the held set, which means a key held for one Run and
 * cleared for the next counts as one press for GetButtonDown. Sticks and Circle feed axis names
 * built as Left or Right, then "Stick", then X or Y, one frame per step.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/jobs.md, through the example's scenes and the stand-in's frame loop,
// then the rules that the jobs rest on. One class, so that they run one at a time on the one engine.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each Fact, so each test reads only its own log, which holds
    /// what Debug.Log wrote to standard output.
    /// </summary>
    StringWriter m_log = new StringWriter();

    void Load(string scene)
    {
        // Redirected before the scene is built, so messages from the first frames land in m_log.
        System.Console.SetOut(m_log);
        Scenes.Register();
        // Input is static, so leftovers from an earlier test are cleared before the new scene's
        // first frame.
        Hold();
        Engine.Load(scene);
    }

    // Loads the game and runs it past its 3 s intro; returns the player.
    GameObject Play()
    {
        Load("My Scene 2");
        // 190 frames are about 3.17 s, past the 3 s state of the intro Animator.
        Run(190);
        return Find("Player");
    }

    static void Hold(params string[] held)
    {
        Input.held.Clear();
        Input.held.UnionWith(held);
        Input.axes.Clear();
        Input.touches.Clear();
        Input.acceleration = new Vector3();
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; ++i)
        {
            Engine.Frame();
        }
    }

    static GameObject Find(string name)
    {
        // Objects includes inactive objects such as the dead screen and the main camera, but not
        // prefabs, which Engine.Prefab took out; First throws when no object has the name.
        return Engine.Objects.First(o => o.name == name);
    }

    static string Label(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    static List<GameObject> Segments()
    {
        // Only copies made from the river prefabs are found, in creation order, since Instantiate
        // appends to the scene's list.
        return Engine.Objects.Where(o => o.GetComponent<MoveUpwards>() != null).ToList();
    }

    // Each step one frame, in which the named sticks are held at that value of that axis.
    static void Sticks(string[] sticks, params (string axis, float value)[] steps)
    {
        foreach ((string axis, float value) in steps)
        {
            Hold();
            foreach (string stick in sticks)
            {
                // For example, with sticks Left and Right, the step ("Y", -1) sets LeftStickY and
                // RightStickY to -1 for that frame.
                Input.axes[stick + "Stick" + axis] = value;
            }
            Run(1);
        }
    }

    static void Circle(float clockwise, params string[] sticks)
    {
        // With clockwise 1 the four frames are Y -1, X 1, Y 1 and X -1; with -1 the X signs swap,
        // so the stick goes round the other way.
        Sticks(sticks, ("Y", -1), ("X", clockwise), ("Y", 1), ("X", -clockwise));
    }

    // Waits out the sticks' cooldowns and stills the raft.
    static void Settle(Rigidbody body)
    {
        Hold();
        // 40 frames are about 0.67 s, longer than the 0.5 s ClockCooldown the game sets on
        // InputMoves.
        Run(40);
        body.velocity = new Vector3();
        body.angularVelocity = new Vector3();
    }

    [Fact]
    public void MenuPlaysHelpsAndExits()
    {
        Load("Menu");
        // A scene change takes effect at the end of a frame, so one frame runs before the scene
        // name is checked; Exit needs no frame.
        Scenes.Click("Play");
        Run(1);
        Assert.Equal("My Scene 2", SceneManager.GetActiveScene().name);
        Load("Menu");
        Scenes.Click("Help");
        Run(1);
        Assert.Equal("Help", SceneManager.GetActiveScene().name);
        Load("Menu");
        Scenes.Click("Exit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void HelpGoesBackToTheMenuOnB()
    {
        Load("Help");
        // The first frame gives the script Awake and Start, since Send skips scripts that have not
        // started; the press in the next frame is then seen as new.
        Run(1);
        Hold("BButton");
        Run(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void IntroEndStartsTheGame()
    {
        Load("My Scene 2");
        Run(2);
        GameObject[] intro = { Find("Cutscene"), Find("CutsceneCamera"), Find("IntroCharacter") };
        // Moves the raft off its start, so the last position check shows the raft back on its line
        // once the intro ends.
        Find("Player").transform.position = new Vector3(1, 0, -179.58f);
        Assert.False(Find("HUD").activeInHierarchy);
        Run(190);
        // Object's == makes a destroyed object equal to null, which is how removal is checked
        // here.
        Assert.All(intro, o => Assert.True(o == null));
        Assert.True(Camera.main.gameObject == Find("MainCamera"));
        Assert.True(Find("HUD").activeInHierarchy);
        Assert.Equal("(0.00, -2.66, -179.58)", Find("Player").transform.position.ToString());
        Assert.NotEqual("0m", Label("Distance"));
    }

    [Fact]
    public void DistanceCountsOneEveryEighthOfASecond()
    {
        Play();
        int distance = int.Parse(Label("Distance").TrimEnd('m'));
        // 64 frames at 1/60 s are about 1.07 s, in which the label is expected to grow by exactly
        // 8.
        Run(64);
        Assert.Equal(distance + 8 + "m", Label("Distance"));
    }

    [Fact]
    public void CoinsSpinAndAreCollectedOnce()
    {
        Load("My Scene 2");
        Run(2);
        GameObject coin = Engine.Objects.First(o => o.GetComponent<Collectible>() != null);
        float angle = coin.transform.rotation.eulerAngles.y;
        Run(1);
        // 200/60 degrees in one frame is 200 degrees a second, compared to 2 decimal places.
        Assert.Equal(angle + 200f / 60, coin.transform.rotation.eulerAngles.y, 2);
        // Putting the coin on the raft makes the boxes overlap, and the coin is a trigger, so the
        // next frame's physics step sends OnTriggerEnter.
        coin.transform.position = Find("Player").transform.position;
        Run(1);
        Assert.True(coin == null);
        Assert.Equal("1", Label("Score"));
        Assert.Contains("COLLIDED!!!", m_log.ToString());
    }

    [Fact]
    public void CrashShowsTheDeadScreenAndStopsTheMusic()
    {
        GameObject player = Play();
        string distance = Label("Distance");
        string score = Label("Score");
        // The first Crate in the scene comes from the segment copy, not the prefab; its box is not
        // a trigger, so the overlap sends OnCollisionEnter.
        Engine.Objects.First(o => o.name == "Crate").transform.position = player.transform.position;
        Run(1);
        Assert.False(Find("HUD").activeInHierarchy);
        Assert.Equal("You travelled " + distance, Label("FinalDistance"));
        Assert.Equal("And collected " + score + " coins", Label("FinalScore"));
        Assert.True(Find("DeadScreen").activeInHierarchy);
        Assert.True(player.GetComponent<Rigidbody>().velocity.y < 0);
        Assert.False(Find("GameState").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void RestartLoadsTheSceneAfreshAndQuitEnds()
    {
        Play();
        GameState old = GameState.instance;
        Scenes.Click("Restart");
        // The reload asked for during a frame is built at that frame's end, and the new scripts
        // get Awake and Start only in the next frame.
        Run(2);
        Assert.True(old == null);
        Assert.Equal("My Scene 2", SceneManager.GetActiveScene().name);
        Assert.Equal(("0", "0m"), (Label("Score"), Label("Distance")));
        Assert.True(Find("Cutscene").activeInHierarchy);
        // The reload must not leave a second game state behind to report that one already exists.
        Assert.DoesNotContain("already exists", m_log.ToString());
        Scenes.Click("Quit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void MusicLoopsBackToItsLoopPoint()
    {
        Load("My Scene 2");
        // 60 frames are 1 s, so music.time of 1 shows that the music started playing in the first
        // frame.
        Run(60);
        AudioSource music = Find("GameState").GetComponent<AudioSource>();
        Assert.Equal("Waves", music.clip.name);
        Assert.Equal(1, music.time, 3);
        // Two frames of 1/60 s carry time past the clip's 10 s length, where AudioSource stops and
        // resets to 0; the test expects playback again at 5.581 s plus one frame.
        music.time = music.clip.length - 0.01f;
        Run(2);
        Assert.True(music.isPlaying);
        Assert.Equal(5.581 + 1 / 60.0, music.time, 3);
    }

    [Fact]
    public void ArrowsAndTriggersPushTheRaftSideways()
    {
        Rigidbody body = Play().GetComponent<Rigidbody>();
        Hold("RightArrow");
        Run(10);
        Assert.True(body.velocity.x > 0 && body.transform.position.x > 0);
        Settle(body);
        // Settle cleared the held keys, so only the trigger axis acts in these 10 frames.
        Input.axes["Triggers"] = 1;
        Run(10);
        Assert.True(body.velocity.x < 0);
    }

    [Fact]
    public void JumpRisesAndFallsBackToItsHeight()
    {
        GameObject player = Play();
        float start = player.transform.position.y;
        Hold("UpArrow");
        // Held for one frame only, so it counts as a single press.
        Run(1);
        Hold();
        Run(60);
        Assert.True(player.transform.position.y > start + 1);
        Run(300);
        // Exact equality: after 300 more frames the raft must be back at its start height to the
        // last bit.
        Assert.Equal(start, player.transform.position.y);
    }

    [Fact]
    public void DiveSinksStaysUnderAndRisesBack()
    {
        GameObject player = Play();
        float start = player.transform.position.y;
        Hold("DownArrow");
        Run(1);
        Hold();
        Run(90);
        float under = player.transform.position.y;
        Assert.True(under < start - 1);
        Run(30);
        // 30 frames are 0.5 s, within the 1 s UnderTime, so the height must not change at all.
        Assert.Equal(under, player.transform.position.y);
        Run(300);
        Assert.Equal(start, player.transform.position.y);
    }

    [Fact]
    public void TiltMovesTheRaftSideways()
    {
        GameObject player = Play();
        Input.acceleration = new Vector3(1, 0, 0);
        Run(30);
        // 30 frames of sideways tilt are 0.5 s.
        Assert.Equal(4, player.transform.position.x, 2);
    }

    [Fact]
    public void BanksHoldTheRaftBetweenTheNearestBounds()
    {
        GameObject player = Play();
        Rigidbody body = player.GetComponent<Rigidbody>();
        // Puts the raft far right of its banks and moving further right in x; the right bounds lie
        // 8 across the segment's line.
        player.transform.position = new Vector3(20, -2.66f, -150);
        body.velocity = new Vector3(5, 0, 0);
        Run(1);
        // The raft is held at x 8 and its z is back at -179.58, and the x velocity is cleared.
        Assert.Equal("(8.00, -2.66, -179.58)", player.transform.position.ToString());
        Assert.Equal(0, body.velocity.x);
        Assert.Contains("OUT OF RIGHT BOUND", m_log.ToString());
        player.transform.position = new Vector3(-20, -2.66f, -179.58f);
        Run(1);
        Assert.Equal(-8, player.transform.position.x);
        Assert.Contains("OUT OF LEFT BOUND", m_log.ToString());
    }

    [Fact]
    public void RiverSegmentsSpawnAtTheOriginAndMoveTowardTheRaft()
    {
        Load("My Scene 2");
        Run(1);
        GameObject first = Segments().Single();
        Assert.Equal("(0.00, 0.00, 0.00)", first.transform.position.ToString());
        Run(1);
        Assert.True(first.transform.position.z < 0);
        // -390 is the segment's 400 length less the map's overlap offset of 10.
        first.transform.position = new Vector3(0, 0, -390);
        Run(1);
        Assert.Equal(2, Segments().Count);
        Assert.Equal("(0.00, 0.00, 0.00)", Segments()[1].transform.position.ToString());
    }

    [Fact]
    public void ObstaclesArePlacedInRangeAndApart()
    {
        Load("My Scene 2");
        Run(2);
        GameObject segment = Segments().Single();
        SimpleRandomCrates layout = segment.GetComponent<SimpleRandomCrates>();
        // Offsets from the segment's position, so they can be compared with the layout's ranges.
        List<Vector3> placed = layout.obstacles.Select(o => o.transform.position - segment.transform.position).ToList();
        foreach (Vector3 p in placed)
        {
            Assert.InRange(p.x, layout.xMin, layout.xMax);
            Assert.InRange(p.y, layout.yMin, layout.yMax);
            // The 0.001 margin allows for float rounding at the ends of the z range.
            Assert.InRange(p.z, layout.zMin - 0.001f, layout.zMax + 0.001f);
            // Each point is closer than minSeparation only to itself, so every pair is at least 10
            // apart.
            Assert.Single(placed, q => (q - p).magnitude < layout.minSeparation);
        }
    }

    [Fact]
    public void FloatingObstaclesTurnAndBob()
    {
        Load("My Scene 2");
        Run(2);
        Transform floating = Engine.Objects.First(o => o.GetComponent<FloatingObstacle>() != null).transform;
        // Transform enumerates its children without a type, hence the Cast.
        Transform mesh = floating.Cast<Transform>().Single(t => t.gameObject.name == "MeshAndCollision");
        float angle = floating.rotation.eulerAngles.y;
        float height = mesh.position.y;
        Run(30);
        // 30 frames are 0.5 s, so a TurnRate of 45 gives 22.5 degrees.
        Assert.Equal(angle + 45 * 0.5f, floating.rotation.eulerAngles.y, 2);
        Assert.NotEqual(height, mesh.position.y);
    }

    [Fact]
    public void RigStaysAtItsParent()
    {
        Load("My Scene 2");
        Run(1);
        // Compared as strings, so the positions need only match to the 2 decimals that Vector3
        // prints.
        Assert.Equal(Find("Player").transform.position.ToString(), Find("Rig").transform.position.ToString());
    }

    [Fact]
    public void StickCirclesTurnOrDriftByDirection()
    {
        Rigidbody body = Play().GetComponent<Rigidbody>();
        Circle(1, "Left", "Right");
        // A full circle on both sticks only turns the raft; there is no sideways push.
        Assert.True(body.angularVelocity.y > 0 && body.velocity.x == 0);
        Settle(body);
        Circle(-1, "Left", "Right");
        Assert.True(body.angularVelocity.y < 0 && body.velocity.x == 0);
        Settle(body);
        Circle(1, "Right");
        // One stick alone turns the raft and also pushes it toward that stick's side.
        Assert.True(body.velocity.x > 0 && body.velocity.y == 0 && body.angularVelocity.y > 0);
        Settle(body);
        Circle(-1, "Left");
        Assert.True(body.velocity.x < 0 && body.velocity.y == 0 && body.angularVelocity.y < 0);
    }

    [Fact]
    public void OneStickJoinsTheOtherWithinTheCooldownAndABrokenCircleStartsAgain()
    {
        Rigidbody body = Play().GetComponent<Rigidbody>();
        Circle(1, "Left");
        // A single circle on one stick does nothing yet; the circle on the other stick in the next
        // lines must follow within the cooldown.
        Assert.Equal(0, body.angularVelocity.y);
        Circle(1, "Right");
        Assert.True(body.angularVelocity.y > 0 && body.velocity.x == 0);
        Settle(body);
        // The Y steps repeat before X comes, so this is not the Y -1, X, Y 1, X order of a circle,
        // and no drift may follow.
        Sticks(new[] { "Right" }, ("Y", -1), ("Y", 1), ("X", 1), ("Y", 1), ("X", -1));
        Assert.Equal(0, body.velocity.x);
        Circle(1, "Right");
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void JumpAndDiveDoNotStartWhileTheOtherRuns()
    {
        Transform player = Play().transform;
        Hold("DownArrow");
        // Ten frames with DownArrow held still make one press, since only the first frame is new.
        Run(10);
        float sinking = player.position.y;
        Hold("UpArrow");
        Run(1);
        // UpArrow during the dive must not start a jump, so the raft keeps sinking.
        Assert.True(player.position.y < sinking);
        Hold();
        Run(300);
        Hold("UpArrow");
        Run(10);
        float rising = player.position.y;
        Hold("DownArrow");
        Run(1);
        Assert.True(player.position.y > rising);
    }

    [Fact]
    public void MapKeepsAtMostMaxSegsAndDestroysTheOldest()
    {
        Load("My Scene 2");
        Run(1);
        GameObject oldest = Segments()[0];
        for (int i = 0; i < 5; ++i)
        {
            // Each time, the newest segment is pushed far enough along that the map spawns
            // another.
            Segments().Last().transform.position = new Vector3(0, 0, -400);
            Run(1);
        }
        Assert.True(oldest == null);
        // After five spawns, at most three segments may remain, and the first one made must have
        // been destroyed.
        Assert.InRange(Segments().Count, 2, 3);
    }
}
