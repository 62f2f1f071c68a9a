/*
 * Runs the three scenes without a real engine, as a console loop. Main registers the scene
 * builders and queues scene 0. It then plays a zero-length frame so that the scene is built, and
 * turns each input line into a run of equal frames with the same keys held. After each line,
 * PrintReadouts compares every active object's state with what lastReadouts last recorded, so the
 * output shows only what changed. The builders share the helpers Make, Trigger, Interaction and
 * Layer. These place objects, give them trigger colliders and point each interaction and music
 * layer at the object named "PlayerObject".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the game's three scenes in code with blank placeholder art and
/// sounds, loads scene 0 and plays frames from standard input, one line a step: the names of the keys
/// held (or - for none), then optionally for how many frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per played frame. Against the stub's Time.fixedDeltaTime of 0.02, each frame
    /// completes about five physics steps, with the accumulator carrying any remainder. A player
    /// who walks into a trigger therefore gets its enter message within the same frame.
    /// </summary>
    const float fDeltaTime = 0.1f;

    // The level, in the x-y plane: walking right from the player's start reaches each in turn.
    static readonly Vector3 vPlayer = new Vector3(0, 0, 0);
    static readonly Vector3 vPoster = new Vector3(2, 3, 0);
    static readonly Vector3 vSign = new Vector3(4, 0, 0);
    /// <summary>
    /// Each desk's spot is the point one unit above it that the desk trades places with.
    /// </summary>
    static readonly Vector3 vDesk1 = new Vector3(8, 0, 0), vDesk1Spot = new Vector3(8, 1, 0);
    static readonly Vector3 vDeskMusic = new Vector3(10, 0, 0), vReward = new Vector3(10, 3, 0);
    static readonly Vector3 vDesk2 = new Vector3(12, 0, 0), vDesk2Spot = new Vector3(12, 1, 0);
    static readonly Vector3 vLocker = new Vector3(16, 0, 0), vLockerDoor = new Vector3(16, 1, 0);
    /// <summary>
    /// vHeadLocal is an offset from the snowman, not a world point: the head is placed one unit
    /// above it once parented.
    /// </summary>
    static readonly Vector3 vSnowMan = new Vector3(20, 0, 0), vHeadLocal = new Vector3(0, 1, 0);
    static readonly Vector3 vRadio = new Vector3(24, 0, 0);
    static readonly Vector3 vChime = new Vector3(26, 0, 0);
    static readonly Vector3 vExit = new Vector3(30, 0, 0);

    /// <summary>
    /// Keyed by GameObject reference. An object that is destroyed or deactivated stays here until
    /// the sweep at the end of PrintReadouts reports it as gone and drops it.
    /// </summary>
    static Dictionary<GameObject, string> lastReadouts = new Dictionary<GameObject, string>();

    public static void Main()
    {
        // Makes number formatting and parsing (ToString("0.00"), int.TryParse) use a dot whatever
        // the machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The list index is the scene number. The menu's nNextScene 1 and the exit's nNextLevel 2
        // refer to these positions.
        Application.sceneBuilders.AddRange(new Action[] { BuildMenu, BuildLevel, BuildCredits });
        // LoadLevel only queues the index. The stub builds the scene at the end of the next
        // PlayFrame.
        Application.LoadLevel(0);
        // A zero-length frame builds scene 0 without advancing time or running a physics step. The
        // new objects get Start at the beginning of the first frame played from input, because
        // Start is sent before the load at the end of this one.
        Application.PlayFrame(0);
        PrintReadouts();

        string sLine;
        while ((sLine = Console.ReadLine()) != null)
        {
            // Echoes the step so that the readout lines printed after it can be matched to it.
            Console.WriteLine("> " + sLine);
            List<KeyCode> keys = new List<KeyCode>();
            int nFrames = 1;
            // A number sets the frame count, and the last number on the line wins. Numbers are
            // tested first, so "3" is never read as a key. Key names are matched case-sensitively.
            // For example, "RightArrow Space 3" holds both keys for three frames, and "- 10" holds
            // nothing for ten. A count of 0 or less plays no frames but still prints readouts.
            foreach (string sWord in sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(sWord, out int nCount))
                    nFrames = nCount;
                else if (Enum.TryParse(sWord, out KeyCode key))
                    keys.Add(key);
                else if (sWord != "-")
                    Console.WriteLine("Unknown key " + sWord);
            }
            // Every frame of the line holds the same keys, so Input.GetKeyDown is true only in the
            // first frame. It is not true even there if the previous line ended holding the same
            // key.
            for (int i = 0; i < nFrames; i++)
                Application.PlayFrame(fDeltaTime, keys.ToArray());
            // Printed once per line, not once per frame, so intermediate states within a
            // multi-frame step are not shown.
            PrintReadouts();
        }
    }

    static void BuildMenu()
    {
        // playImage is the Text that the menu pulses. The tests show its alpha rising and falling
        // by 0.25 a frame.
        MainMenuScript menu = new GameObject("Menu").AddComponent<MainMenuScript>();
        menu.playImage = new[] { new GameObject("PressSpace").AddComponent<Text>() };
        menu.bMenuEffect = menu.gameObject.AddComponent<AudioSource>();
        menu.bMenuEffect.clip = Sound("menu_select");
        menu.MusicSel = new GameObject("MusicSel");
        // MakePrefab takes the selector out of the live scene. It gets no Start or Update and is
        // only ever copied by Instantiate.
        menu.MusicSel.AddComponent<MusicSelection>();
        menu.MusicSel.MakePrefab();
        menu.nNextScene = 1;
        menu.fTransition = 0.5f;
    }

    static void BuildLevel()
    {
        // The name must match the PlayerName given to every interaction and layer below.
        GameObject objPlayer = Make("PlayerObject", vPlayer);
        // The stub sends trigger messages only for pairs where one object has a Rigidbody, so the
        // player's body is what makes every trigger in the level fire.
        objPlayer.AddComponent<Rigidbody>();
        objPlayer.AddComponent<Collider>();
        // Starts on player6, the same texture as characterImages[6], which is the frame the tests
        // show for walking right.
        objPlayer.AddComponent<Renderer>().material.mainTexture = Art("player6");
        objPlayer.AddComponent<AudioSource>();
        Movement walker = objPlayer.AddComponent<Movement>();
        walker.fSpeed = 4;
        walker.fSoundDistance = 2;
        walker.StepSounds = new[] { Sound("step1"), Sound("step2") };
        walker.characterImages = Enumerable.Range(0, 9).Select(n => Art("player" + n)).ToArray();

        Image intro = Make("Intro", Vector3.zero).AddComponent<Image>();
        intro.gameObject.AddComponent<CinematicScript>().myImage = intro;

        Interaction<InteractionObject>("Sign", vSign);

        DeskTrigger desk1 = Interaction<DeskTrigger>("Desk1", vDesk1);
        desk1.offSetAmount = Make("Desk1Spot", vDesk1Spot);
        DeskTrigger desk2 = Interaction<DeskTrigger>("Desk2", vDesk2);
        desk2.offSetAmount = Make("Desk2Spot", vDesk2Spot);
        PuzzleEvent puzzle = Make("Puzzle", vDeskMusic).AddComponent<PuzzleEvent>();
        puzzle.myDesks = new[] { desk1, desk2 };
        puzzle.objDisable = Make("Reward", vReward);
        // The reward starts inactive. FindObjectsOfType skips it, so it does not appear in
        // readouts until the puzzle enables it.
        puzzle.objDisable.SetActive(false);
        puzzle.bEnableObject = true;
        puzzle.MusicObj = Layer("DeskMusic", vDeskMusic);

        LockerSystem locker = Interaction<LockerSystem>("Locker", vLocker);
        locker.objDelete = Make("LockerDoor", vLockerDoor);
        locker.musicObj = Layer("LockerMusic", vLocker);

        SnowMan snowman = Interaction<SnowMan>("SnowMan", vSnowMan);
        snowman.gameObject.AddComponent<Renderer>().material.mainTexture = Art("snowman");
        snowman.Head = Make("Head", vSnowMan);
        // Setting the parent keeps the head's world position. localPosition must be set after this
        // line, because the parent setter recomputes the local offset from the world position. The
        // head then ends at (20, 1, 0).
        snowman.Head.transform.parent = snowman.transform;
        snowman.Head.transform.localPosition = vHeadLocal;
        snowman.objEnable = Make("Scarf", vSnowMan);
        // Inactive until the snowman enables it, so it first appears in the readouts then.
        snowman.objEnable.SetActive(false);
        snowman.bEnableObj = true;
        snowman.fOffsetX = 0.5f;
        snowman.fOffsetY = 0.5f;
        snowman.fMaterialScaleX = 0.5f;
        snowman.fMaterialOffsetX = 0.5f;
        snowman.myMusic = Layer("SnowMusic", vSnowMan);

        MusicLayer systemLayer = Layer("MusicSystem", Vector3.zero);
        // The template is unlocked before being made a prefab, so every copy the manager makes
        // starts unlocked.
        systemLayer.bUnlocked = true;
        systemLayer.gameObject.MakePrefab();
        MusicManager manager = Make("MusicManager", Vector3.zero).AddComponent<MusicManager>();
        manager.musicSystem = systemLayer.gameObject;
        // One chapter layer is copied from musicSystem per clip. The tests show only the copy for
        // clip 0 is heard at the start.
        manager.musicClips = new[] { Sound("chapter_a"), Sound("chapter_b") };

        CutoffEffect radio = Make("Radio", vRadio).AddComponent<CutoffEffect>();
        radio.thePlayer = objPlayer;
        // With the radio at x 24, the player walking from 14 to 24 moves into the range that the
        // tests show raises chapter layer 0's cutoff from 250 Hz toward 5000 Hz.
        radio.fMaxDistance = 10;

        GameObject objChime = Trigger("Chime", vChime, 1);
        objChime.AddComponent<AudioSource>().clip = Sound("chime");
        // The tests show the chime playing only the first time the player enters its one-unit
        // trigger.
        objChime.AddComponent<RandomSound>();

        GameObject objPoster = Make("Poster", vPoster);
        objPoster.AddComponent<Renderer>().material.mainTexture = Art("poster_old");
        TextureSwap swap = objPoster.AddComponent<TextureSwap>();
        swap.newTexture = Art("poster_new");
        // With bSwitchTexture set, the tests show poster_new replacing poster_old after the first
        // frame.
        swap.bSwitchTexture = true;

        // Reaching x 30 loads scene 2, the credits.
        Trigger("Exit", vExit, 1).AddComponent<LevelTransition>().nNextLevel = 2;
    }

    static void BuildCredits()
    {
        Image image = Make("Cinematic", Vector3.zero).AddComponent<Image>();
        // The image starts fully transparent, and the credits fade it in.
        image.color = new Color(1, 1, 1, 0);
        CreditsScreen credits = image.gameObject.AddComponent<CreditsScreen>();
        credits.Cinematic = image;
        credits.objCredits = Make("Credits", Vector3.zero);
    }

    static GameObject Make(string sName, Vector3 vPosition)
    {
        GameObject obj = new GameObject(sName);
        // No parent is set, so the world position and the local position are the same.
        obj.transform.position = vPosition;
        return obj;
    }

    static GameObject Trigger(string sName, Vector3 vPosition, float fRadius)
    {
        GameObject obj = Make(sName, vPosition);
        Collider trigger = obj.AddComponent<Collider>();
        trigger.isTrigger = true;
        // Overlap in the stub is at most the sum of the radii. A radius-1 trigger therefore meets
        // the player's default 0.5 collider at 1.5 units.
        trigger.radius = fRadius;
        return obj;
    }

    static T Interaction<T>(string sName, Vector3 vPosition) where T : InteractionObject, new()
    {
        T interaction = Trigger(sName, vPosition, 1).AddComponent<T>();
        // The new() constraint is required because AddComponent creates the component itself.
        interaction.PlayerName = "PlayerObject";
        return interaction;
    }

    // A locked layer heard from 1 to 4 units away, with a clip for each of the menu's two choices.
    static MusicLayer Layer(string sName, Vector3 vPosition)
    {
        GameObject obj = Trigger(sName, vPosition, 4);
        obj.AddComponent<AudioSource>();
        obj.AddComponent<AudioLowPassFilter>();
        MusicLayer layer = obj.AddComponent<MusicLayer>();
        // The order matters: index 0 is the calm clip and index 1 the bright one. The tests show a
        // selection of 1 choosing the bright clip.
        layer.possibleClips = new[] { Sound(sName + "_calm"), Sound(sName + "_bright") };
        layer.PlayerName = "PlayerObject";
        layer.fMinDistance = 1;
        layer.fMaxDistance = 4;
        return layer;
    }

    static Texture2D Art(string sName)
    {
        // Only the name is set. Readouts identify art and sound by that name.
        return new Texture2D { name = sName };
    }

    static AudioClip Sound(string sName)
    {
        return new AudioClip { name = sName };
    }

    static string Name(UnityEngine.Object asset)
    {
        // The stub's == treats a destroyed asset as null, so it also reads "none".
        return asset == null ? "none" : asset.name;
    }

    // Prints each live, active object whose readout changed since it was last printed, and those
    // that have gone since.
    static void PrintReadouts()
    {
        HashSet<GameObject> shown = new HashSet<GameObject>();
        // Only active objects in the live scene are visited. Deactivating an object reports it as
        // gone, and enabling it again prints it as new. Prefabs are never shown.
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            GameObject obj = transform.gameObject;
            shown.Add(obj);
            // Positions print with one decimal, as in "Sign at (4.0, 0.0, 0.0)".
            string sReadout = obj.name + " at " + transform.position;
            if (obj.renderer != null)
            {
                Material material = obj.renderer.material;
                sReadout += ", texture " + Name(material.mainTexture) + " scale " + material.mainTextureScale + " offset " + material.mainTextureOffset;
            }
            AudioSource source = obj.GetComponent<AudioSource>();
            if (source != null)
                sReadout += ", clip " + Name(source.clip) + (source.isPlaying ? " playing at volume " + source.volume.ToString("0.00") : " stopped");
            AudioLowPassFilter filter = obj.GetComponent<AudioLowPassFilter>();
            if (filter != null)
                sReadout += ", cutoff " + filter.cutoffFrequency.ToString("0") + " Hz";
            Graphic graphic = obj.GetComponent<Graphic>();
            if (graphic != null)
                sReadout += ", alpha " + graphic.color.a.ToString("0.00");

            // An object is printed when it is first seen or when its text differs from the last
            // print.
            if (!lastReadouts.TryGetValue(obj, out string sLast) || sLast != sReadout)
                Console.WriteLine("  " + sReadout);
            lastReadouts[obj] = sReadout;
        }
        // ToList materialises the lazy Except before entries are removed, so the dictionary is not
        // changed while it is being enumerated.
        foreach (GameObject obj in lastReadouts.Keys.Except(shown).ToList())
        {
            Console.WriteLine("  " + obj.name + " gone");
            lastReadouts.Remove(obj);
        }
    }
}
