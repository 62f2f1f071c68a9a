using System;
using UnityEngine;

/// <summary>
/// Persists across scenes so MusicLayer can read the chosen track.
/// </summary>
public class MusicSelection : MonoBehaviour
{
    public int soundEffect;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GenerateMusic()
    {

        // Integer Range excludes the max, so the result is 0 or 1.
        soundEffect = UnityEngine.Random.Range(0,2);
    }
}
