/*
 * Each test builds a small scene by hand, drives it with Play or PlayShortFrame while holding
 * chosen keys, and asserts the positions, textures, volumes, alphas and printed lines that the
 * game's scripts produce. The expectations rest on the stub engine's rules. Start is sent at the
 * beginning of a frame. Trigger messages need a trigger and a Rigidbody within the summed radii.
 * Destroy and LoadLevel take effect at the end of the frame. GetKeyDown holds only in the first
 * frame a key is pressed. Several tests replace Application.sceneBuilders entries, so that a load
 * is observable without building a real scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job in jobs.md, in its order, then the rules and branches those jobs rest on.
/// </summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Unlike the example's menu, the Text sits on the menu object itself, so the test can read its
    /// alpha through Find("Menu").
    /// </summary>
    static void BuildMenu()
    {
        GameObject objMenu = new GameObject("Menu");
        MainMenuScript menu = objMenu.AddComponent<MainMenuScript>();
        menu.playImage = new[] { objMenu.AddComponent<Text>() };
        menu.bMenuEffect = objMenu.AddComponent<AudioSource>();
        menu.MusicSel = new GameObject("MusicSelector");
        menu.MusicSel.AddComponent<MusicSelection>();
        menu.MusicSel.MakePrefab();
        menu.nNextScene = 1;
        menu.fTransition = 0.5f;
    }

    [Fact]
    public void MainMenuPulsesThenLoadsTheNextSceneOnSpaceKeepingOneMusicSelector()
    {
        // Scene 0 is replaced by this builder, so the queued load builds this menu at the end of
        // the first frame.
        Application.sceneBuilders[0] = BuildMenu;
        Application.LoadLevel(0);
        Play(3);
        List<float> alphas = new List<float>();
        for (int i = 0; i < 6; i++)
        {
            Play(1);
            alphas.Add(GameObject.Find("Menu").GetComponent<Text>().color.a);
        }
        // The alpha climbs 0.25 a step, turns back at 1 and falls again.
        Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1, 0.75f, 0.5f }, alphas);

        // Space plays the menu effect at once, but loadedLevel changes only two steps later, so
        // the scene change waits rather than happening in the frame of the key.
        Play(1, KeyCode.Space);
        Assert.True(GameObject.Find("Menu").GetComponent<AudioSource>().isPlaying);
        Play(1);
        Assert.Equal(0, Application.loadedLevel);
        Play(1);
        Assert.Equal(1, Application.loadedLevel);

        // Loading the menu a second time must not leave two MusicSelection components in the
        // scene. This holds even though a copy from the first load is kept.
        Application.LoadLevel(0);
        Play(2);
        Assert.Single(Object.FindObjectsOfType<MusicSelection>());
    }

    [Fact]
    public void MusicSelectionPicksZeroOrOneAndOutlivesSceneLoads()
    {
        MusicSelection selection = Make("MusicSelector", 0, 0).AddComponent<MusicSelection>();
        Play(1);
        HashSet<int> picks = new HashSet<int>();
        // Two hundred draws make missing a value of a 0-or-1 pick vanishingly unlikely. Asserting
        // the exact set also rules out any other value.
        for (int i = 0; i < 200; i++)
        {
            selection.GenerateMusic();
            picks.Add(selection.soundEffect);
        }
        Assert.Equal(new HashSet<int> { 0, 1 }, picks);

        Application.LoadLevel(1);
        Play(1);
        // A load removes every object not kept with DontDestroyOnLoad, so the selector is still
        // found only if the script keeps it.
        Assert.True(GameObject.Find("MusicSelector") != null);
    }

    static Movement MakeWalker()
    {
        GameObject objPlayer = MakePlayer(0, 0);
        objPlayer.AddComponent<Renderer>();
        objPlayer.AddComponent<AudioSource>();
        Movement walker = objPlayer.AddComponent<Movement>();
        walker.fSpeed = 4;
        walker.fSoundDistance = 2;
        walker.fAnimTimer = 0.3f;
        walker.StepSounds = Clips("step0", "step1");
        // There are nine frames, named frame0 to frame8, so the asserted texture names identify
        // which index the walker picked.
        walker.characterImages = Enumerable.Range(0, 9).Select(n => new Texture { name = "frame" + n }).ToArray();
        return walker;
    }

    [Fact]
    public void MovementWalksAnimatesByDirectionMirrorsLeftAndStepsEveryTwoUnits()
    {
        Movement walker = MakeWalker();
        // Nonzero starting velocities let the test show that walking zeroes both of them.
        walker.rigidbody.velocity = new Vector3(1, 1, 0);
        walker.rigidbody.angularVelocity = new Vector3(0, 0, 1);
        Play(2, KeyCode.W);
        Assert.Equal(new Vector3(0, 2, 0), walker.transform.position);
        Assert.Equal(Vector3.zero, walker.rigidbody.velocity);
        Assert.Equal(Vector3.zero, walker.rigidbody.angularVelocity);
        Assert.Equal("frame1", walker.renderer.material.mainTexture.name);
        Assert.Contains(walker.GetComponent<AudioSource>().clip, walker.StepSounds);
        // The walker has moved 2 units and fSoundDistance is 2, which gives exactly one step sound
        // so far.
        Assert.Equal(1, Count(" plays step"));

        Play(2, KeyCode.A);
        Assert.Equal(new Vector3(-2, 2, 0), walker.transform.position);
        Assert.Equal("frame8", walker.renderer.material.mainTexture.name);
        // Walking left uses frame8 with the texture's x scale flipped to -1. Walking right at 889
        // restores the scale to 1 and shows frame6.
        Assert.Equal(new Vector2(-1, 1), walker.renderer.material.mainTextureScale);

        Play(2, KeyCode.RightArrow);
        Assert.Equal("frame6", walker.renderer.material.mainTexture.name);
        Assert.Equal(new Vector2(1, 1), walker.renderer.material.mainTextureScale);

        Play(2, KeyCode.S);
        Assert.Equal("frame4", walker.renderer.material.mainTexture.name);
        Play(3);
        // The walk up, left, right and down has covered 8 units in total, so with a sound every 2
        // units there are 4 step sounds. Standing still keeps the last frame.
        Assert.Equal(new Vector3(0, 0, 0), walker.transform.position);
        Assert.Equal("frame4", walker.renderer.material.mainTexture.name);
        Assert.Equal(4, Count(" plays step"));
    }

    [Fact]
    public void InteractionLogsOnSpaceOnlyForThePlayerInsideItsTrigger()
    {
        MakeTrigger<InteractionObject>("Sign", 0, 0, 1).PlayerName = "PlayerObject";
        // A player-shaped object with another name sits inside the trigger, and Space logs
        // nothing. Only the object named in PlayerName counts.
        MakePlayer(0, 0).name = "Other";
        Play(1);
        Play(1, KeyCode.Space);
        Assert.Equal(0, Count("Interaction"));

        GameObject objPlayer = MakePlayer(0, 0);
        Play(1);
        PlayShortFrame(KeyCode.Space);
        Assert.Equal(1, Count("Interaction"));

        // Five units out, the next physics step sends OnTriggerExit, and later presses log nothing
        // more.
        objPlayer.transform.position = new Vector3(5, 0, 0);
        Play(1);
        Play(1, KeyCode.Space);
        Assert.Equal(1, Count("Interaction"));
    }

    [Fact]
    public void DeskSwapsWithItsSpotOnSpaceReleaseAndBackOnTheNext()
    {
        DeskTrigger desk = MakeTrigger<DeskTrigger>("Desk", 0, 0, 1.5f);
        desk.PlayerName = "PlayerObject";
        desk.offSetAmount = Make("DeskSpot", 0, 1);
        MakePlayer(0, 0);
        Play(1);
        Play(1, KeyCode.Space);
        // Holding Space alone does not move the desk. The swap shows only in the following frame,
        // when the key is released and GetKeyUp is true.
        Assert.False(desk.bPushed);

        PlayShortFrame();
        Assert.True(desk.bPushed);
        Assert.Equal(new Vector3(0, 1, 0), desk.transform.position);
        // The desk and its spot have traded positions. The next press and release trades them
        // back.
        Assert.Equal(new Vector3(0, 0, 0), desk.offSetAmount.transform.position);

        Play(1, KeyCode.Space);
        Play(1);
        Assert.False(desk.bPushed);
        Assert.Equal(new Vector3(0, 0, 0), desk.transform.position);
        Assert.Equal(new Vector3(0, 1, 0), desk.offSetAmount.transform.position);
    }

    [Fact]
    public void PuzzleCompletesOnlyOnceEveryDeskIsPushed()
    {
        PuzzleEvent puzzle = Make("Puzzle", 0, 0).AddComponent<PuzzleEvent>();
        puzzle.myDesks = new[] { Make("Desk1", 0, 0).AddComponent<DeskTrigger>(), Make("Desk2", 0, 0).AddComponent<DeskTrigger>() };
        puzzle.objDisable = Make("Reward", 0, 0);
        puzzle.objDisable.SetActive(false);
        puzzle.bEnableObject = true;
        puzzle.MusicObj = MakeLayer("DeskMusic", 50, 1);

        // Pushing only the second desk leaves the reward hidden and the music locked. Both desks
        // must be pushed.
        puzzle.myDesks[1].bPushed = true;
        Play(1);
        Assert.False(puzzle.objDisable.activeSelf);
        Assert.False(puzzle.MusicObj.bUnlocked);

        puzzle.myDesks[0].bPushed = true;
        Play(1);
        Assert.True(puzzle.objDisable.activeSelf);
        Assert.True(puzzle.MusicObj.bUnlocked);
    }

    [Fact]
    public void LockerRemovesItsObjectAndUnlocksMusicOnce()
    {
        LockerSystem locker = MakeTrigger<LockerSystem>("Locker", 0, 0, 1);
        locker.PlayerName = "PlayerObject";
        locker.objDelete = Make("LockerDoor", 0, 1);
        locker.musicObj = MakeLayer("LockerMusic", 50, 1);
        MakePlayer(0, 0);
        Play(1);
        PlayShortFrame(KeyCode.Space);
        // Destroy takes effect at the end of the frame, and the stub's == then treats the door as
        // null.
        Assert.True(locker.objDelete == null);
        Assert.True(locker.musicObj.bUnlocked);

        Play(1);
        Play(1, KeyCode.Space);
        // The count stays at one, so a second press inside the trigger does nothing.
        Assert.Equal(1, Count("Interaction"));
    }

    static SnowMan MakeSnowMan(float fMaterialScaleX, float fMaterialOffsetX)
    {
        SnowMan snowman = MakeTrigger<SnowMan>("SnowMan", 10, 4, 3);
        // The snowman is raised to z 2, so its head and the expected positions below include that
        // depth.
        snowman.transform.position = new Vector3(10, 4, 2);
        snowman.PlayerName = "PlayerObject";
        snowman.gameObject.AddComponent<Renderer>();
        snowman.fMaterialScaleX = fMaterialScaleX;
        snowman.fMaterialOffsetX = fMaterialOffsetX;
        snowman.objEnable = Make("Scarf", 0, 0);
        snowman.objEnable.SetActive(false);
        snowman.bEnableObj = true;
        MakePlayer(10, 4);
        return snowman;
    }

    [Fact]
    public void SnowManOnceEnablesMovesTheHeadRetexturesAndUnlocks()
    {
        SnowMan snowman = MakeSnowMan(2, 0.5f);
        snowman.Head = Make("Head", 0, 0);
        snowman.Head.transform.parent = snowman.transform;
        snowman.Head.transform.localPosition = new Vector3(1, 2, 3);
        snowman.fOffsetX = 0.5f;
        snowman.fOffsetY = 0.25f;
        snowman.myMusic = MakeLayer("SnowMusic", 50, 1);
        Play(1);
        PlayShortFrame(KeyCode.Space);
        Assert.True(snowman.objEnable.activeSelf);
        // The head started at the snowman's (10, 4, 2) plus (1, 2, 3), which is (11, 6, 5). It
        // ends with x and z grown by fOffsetX 0.5 and fOffsetY 0.25, and y at the snowman's 4.
        Assert.Equal(new Vector3(11.5f, 4, 5.25f), snowman.Head.transform.position);
        Assert.Equal(new Vector2(2, 1), snowman.renderer.material.mainTextureScale);
        Assert.Equal(new Vector2(0.5f, 1), snowman.renderer.material.mainTextureOffset);
        Assert.True(snowman.myMusic.bUnlocked);

        Play(1);
        Play(1, KeyCode.Space);
        // A second press leaves the head where it is, so the change happens only once.
        Assert.Equal(new Vector3(11.5f, 4, 5.25f), snowman.Head.transform.position);
    }

    [Fact]
    public void SnowManLeavesTheMaterialAloneForZeroScaleAndOffset()
    {
        SnowMan snowman = MakeSnowMan(0, 0);
        Play(1);
        Play(1, KeyCode.Space);
        Assert.True(snowman.objEnable.activeSelf);
        // Zero scale and offset mean "leave alone": the material keeps its defaults of (1, 1) and
        // (0, 0), while the scarf is still enabled.
        Assert.Equal(new Vector2(1, 1), snowman.renderer.material.mainTextureScale);
        Assert.Equal(new Vector2(0, 0), snowman.renderer.material.mainTextureOffset);
    }

    [Fact]
    public void MusicLayerPlaysTheChosenClipAndRisesAsThePlayerNearsUntilUnlocked()
    {
        MusicLayer layer = MakeLayer("Layer", 0, 4);
        // Setting the selection to 1 picks the clip at index 1, the one named "bright".
        GameObject.Find("MusicSelector").GetComponent<MusicSelection>().soundEffect = 1;
        AudioSource source = layer.GetComponent<AudioSource>();
        AudioLowPassFilter filter = layer.GetComponent<AudioLowPassFilter>();
        GameObject objPlayer = MakePlayer(10, 0);
        Play(1);
        Assert.Equal("bright", source.clip.name);
        Assert.True(source.isPlaying);
        // The player starts too far away to be heard, so the layer plays at volume 0.
        Assert.Equal(0, source.volume);

        foreach ((float x, float fVolume) in new[] { (3f, 0.5f), (2f, 0.75f) })
        {
            objPlayer.transform.position = new Vector3(x, 0, 0);
            Play(1);
            Assert.Equal(fVolume, source.volume);
            // The cutoff follows the volume: 2500 Hz at 0.5 and 3750 Hz at 0.75.
            Assert.Equal(5000 * fVolume, filter.cutoffFrequency);
        }

        layer.bUnlocked = true;
        objPlayer.transform.position = new Vector3(10, 0, 0);
        Play(1);
        // Once unlocked, the layer is at full volume and a 5000 Hz cutoff even from 10 units away.
        Assert.Equal(1, source.volume);
        Assert.Equal(5000, filter.cutoffFrequency);
    }

    [Fact]
    public void MusicLayerClampsItsRatioAndIsKeptAcrossLoadsUnlessMarked()
    {
        MusicLayer layer = MakeLayer("Layer", 0, 6);
        MusicLayer roomLayer = MakeLayer("RoomLayer", 50, 1);
        roomLayer.bGetsDestroyed = true;
        GameObject objPlayer = MakePlayer(0, 0);
        Play(1);
        Assert.Equal(1, layer.GetComponent<AudioSource>().volume);
        Assert.Equal(5000, layer.GetComponent<AudioLowPassFilter>().cutoffFrequency);

        objPlayer.transform.position = new Vector3(5.8f, 0, 0);
        Play(1);
        Assert.Equal(0, layer.GetComponent<AudioSource>().volume);
        // The stub's AudioSource clamps volume itself, but the filter does not clamp. A cutoff of
        // exactly 0 therefore shows that the layer clamps its own ratio.
        Assert.Equal(0, layer.GetComponent<AudioLowPassFilter>().cutoffFrequency);

        Application.LoadLevel(1);
        Play(1);
        Assert.True(layer != null);
        // The layer marked bGetsDestroyed is gone after the load, while the unmarked one survives.
        Assert.True(roomLayer == null);
    }

    [Fact]
    public void MusicManagerMakesOnePlayingLayerPerClipWithOnlyLayerZeroHeard()
    {
        GameObject objSystem = Make("MusicSystem", 0, 0);
        objSystem.AddComponent<AudioSource>();
        objSystem.MakePrefab();
        MusicManager manager = Make("MusicManager", 0, 0).AddComponent<MusicManager>();
        manager.musicSystem = objSystem;
        manager.musicClips = Clips("intro", "verse", "chorus");
        Play(1);
        for (int i = 0; i < 3; i++)
        {
            AudioSource source = GameObject.Find("Chapter Layer " + i).GetComponent<AudioSource>();
            Assert.Equal(manager.musicClips[i], source.clip);
            Assert.True(source.isPlaying);
            // Three clips give three copies named "Chapter Layer 0" to "Chapter Layer 2", each
            // playing its own clip. Only layer 0 is at volume 1.
            Assert.Equal(i == 0 ? 1 : 0, source.volume);
        }

        Application.LoadLevel(1);
        Play(1);
        Assert.True(GameObject.Find("MusicManager") != null);
    }

    [Fact]
    public void CutoffEffectOpensChapterLayerZerosFilterAsThePlayerNears()
    {
        MusicLayer systemLayer = MakeLayer("MusicSystem", 0, 1);
        systemLayer.bUnlocked = true;
        systemLayer.gameObject.MakePrefab();
        MusicManager manager = Make("MusicManager", 0, 0).AddComponent<MusicManager>();
        manager.musicSystem = systemLayer.gameObject;
        manager.musicClips = Clips("intro", "verse");
        GameObject objPlayer = MakePlayer(0, 0);
        CutoffEffect effect = Make("Radio", 10, 0).AddComponent<CutoffEffect>();
        effect.thePlayer = objPlayer;
        effect.fMaxDistance = 10;
        Play(1);
        MusicLayer layer = GameObject.Find("Chapter Layer 0").GetComponent<MusicLayer>();
        foreach ((float x, float fCutoff) in new[] { (0f, 250f), (5f, 2625f), (10f, 5000f) })
        {
            objPlayer.transform.position = new Vector3(x, 0, 0);
            Play(1);
            // With the radio at x 10, the cutoff fits 250 + 4750 × (1 − distance / 10). At
            // distance 5 this gives 2625, and standing on the radio gives 5000. The layer's field
            // and its filter agree.
            Assert.Equal(fCutoff, layer.fFrequencyCutoff);
            Assert.Equal(fCutoff, layer.GetComponent<AudioLowPassFilter>().cutoffFrequency);
        }
    }

    [Fact]
    public void LevelTransitionLoadsItsSceneOnlyForThePlayer()
    {
        MakeTrigger<LevelTransition>("Exit", 0, 0, 1).nNextLevel = 2;
        MakePlayer(0, 0).name = "Other";
        Play(3);
        // An object with another name standing on the exit loads nothing.
        Assert.Equal(0, Application.loadedLevel);

        MakePlayer(0, 0);
        Play(2);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void RandomSoundPlaysWhenThePlayerFirstEntersOnly()
    {
        RandomSound chime = MakeTrigger<RandomSound>("Chime", 0, 0, 1);
        chime.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "chime" };
        MakePlayer(0, 0).name = "Other";
        GameObject objPlayer = MakePlayer(5, 0);
        Play(2);
        // The renamed object inside the trigger and the real player outside it trigger no sound.
        Assert.Equal(0, Count("Chime plays chime"));

        objPlayer.transform.position = new Vector3(0, 0, 0);
        Play(1);
        Assert.Equal(1, Count("Chime plays chime"));

        objPlayer.transform.position = new Vector3(5, 0, 0);
        Play(1);
        objPlayer.transform.position = new Vector3(0, 0, 0);
        Play(1);
        // Leaving and entering again does not replay the chime, so it plays only on the first
        // entry.
        Assert.Equal(1, Count("Chime plays chime"));
    }

    static TextureSwap MakeSwap(string sName, bool bSwitchTexture)
    {
        GameObject obj = Make(sName, 0, 0);
        obj.AddComponent<Renderer>();
        TextureSwap swap = obj.AddComponent<TextureSwap>();
        swap.newTexture = new Texture2D { name = sName + "New" };
        swap.bSwitchTexture = bSwitchTexture;
        return swap;
    }

    [Fact]
    public void TextureSwapPutsTheNewTextureOnItsMaterialAtMostOnce()
    {
        TextureSwap poster = MakeSwap("Poster", true);
        TextureSwap sign = MakeSwap("Sign", false);
        Play(1);
        Assert.Equal(poster.newTexture, poster.renderer.material.mainTexture);
        // With the switch off, the material keeps its original null texture.
        Assert.Null(sign.renderer.material.mainTexture);

        Texture2D first = sign.newTexture;
        sign.SwitchTexture();
        Assert.Equal(first, sign.renderer.material.mainTexture);

        sign.newTexture = new Texture2D { name = "Later" };
        sign.SwitchTexture();
        sign.bSwitchTexture = true;
        Play(1);
        // A later call with a different texture, followed by switching on again, still leaves the
        // first texture. The swap is applied at most once.
        Assert.Equal(first, sign.renderer.material.mainTexture);
    }

    [Fact]
    public void CinematicHoldsTwoSecondsThenFadesOutInOne()
    {
        Image image = Make("Intro", 0, 0).AddComponent<Image>();
        image.gameObject.AddComponent<CinematicScript>().myImage = image;
        Play(8);
        Assert.Equal(1, image.color.a);
        Play(1);
        Assert.Equal(0.75f, image.color.a);
        Play(3);
        Assert.Equal(0, image.color.a);
        Play(1);
        // The alpha holds at 1 for eight steps, then drops 0.25 a step to 0 and stays there.
        Assert.Equal(0, image.color.a);
    }

    [Fact]
    public void CreditsFadeInHoldFadeOutThenScrollAndReturnToSceneZero()
    {
        bool bMenuLoaded = false;
        // The menu builder is replaced by a flag, so the return to scene 0 can be seen without
        // building a menu.
        Application.sceneBuilders[0] = () => bMenuLoaded = true;
        Image image = Make("Cinematic", 0, 0).AddComponent<Image>();
        CreditsScreen credits = image.gameObject.AddComponent<CreditsScreen>();
        credits.Cinematic = image;
        credits.objCredits = Make("Credits", 0, 0);
        Play(6);
        Assert.Equal(0.5f, image.color.a);
        Play(6);
        Assert.Equal(1, image.color.a);
        Play(12);
        Assert.Equal(1, image.color.a);
        Play(6);
        Assert.Equal(0.5f, image.color.a);
        Play(6);
        // The alpha rises by 1/12 a step over twelve steps, holds for twelve and falls over
        // twelve. The credits do not move during the fade.
        Assert.Equal(0, image.color.a);
        Assert.Equal(0, credits.objCredits.transform.position.y);

        Play(4);
        // Four steps of scrolling reach about 108.33, roughly 27.08 a step, so a tolerance is
        // needed for the fraction.
        Assert.Equal(108.33f, credits.objCredits.transform.position.y, 0.01f);
        Play(32);
        Assert.False(bMenuLoaded);
        Play(1);
        // The load back to scene 0 runs at the end of the step after the thirty-second one.
        Assert.True(bMenuLoaded);
    }
}
