using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps one static world, so tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test an empty world, three empty scenes and its own record of what the game prints.
/// </summary>
public abstract class SceneTest
{
    protected StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Application.Quit();
        Time.fixedDeltaTime = 0.125f;
        Application.sceneBuilders = new List<System.Action> { () => { }, () => { }, () => { } };
        System.Console.SetOut(output);
    }

    protected int Count(string sText)
    {
        return output.ToString().Split(sText).Length - 1;
    }

    // Frames of a quarter second, an exact binary step, each with two physics steps.
    protected static void Play(int nFrames, params KeyCode[] keys)
    {
        for (int i = 0; i < nFrames; i++)
            Application.PlayFrame(0.25f, keys);
    }

    // Half a physics step: after whole frames, a frame that has no trigger messages.
    protected static void PlayShortFrame(params KeyCode[] keys)
    {
        Application.PlayFrame(0.0625f, keys);
    }

    protected static GameObject Make(string sName, float x, float y)
    {
        GameObject obj = new GameObject(sName);
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    protected static GameObject MakePlayer(float x, float y)
    {
        GameObject objPlayer = Make("PlayerObject", x, y);
        objPlayer.AddComponent<Rigidbody>();
        objPlayer.AddComponent<Collider>();
        return objPlayer;
    }

    protected static T MakeTrigger<T>(string sName, float x, float y, float fRadius) where T : MonoBehaviour, new()
    {
        GameObject obj = Make(sName, x, y);
        Collider trigger = obj.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.radius = fRadius;
        return obj.AddComponent<T>();
    }

    protected static AudioClip[] Clips(params string[] names)
    {
        return names.Select(sName => new AudioClip { name = sName }).ToArray();
    }

    // A locked layer heard from 1 to 4 units away, with the menu's MusicSelector that it reads.
    protected static MusicLayer MakeLayer(string sName, float x, float fRadius)
    {
        if (GameObject.Find("MusicSelector") == null)
            Make("MusicSelector", 0, 0).AddComponent<MusicSelection>();
        MusicLayer layer = MakeTrigger<MusicLayer>(sName, x, 0, fRadius);
        layer.gameObject.AddComponent<AudioSource>();
        layer.gameObject.AddComponent<AudioLowPassFilter>();
        layer.possibleClips = Clips("calm", "bright");
        layer.PlayerName = "PlayerObject";
        layer.fMinDistance = 1;
        layer.fMaxDistance = 4;
        return layer;
    }
}
