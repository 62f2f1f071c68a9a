/*
 * Creates one persistent audio object per clip from the musicSystem prefab, named "Chapter Layer
 * 0", "Chapter Layer 1" and so on. It starts them all together muted and unmutes only the first.
 * CutoffEffect finds layer 0 by that name.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    public GameObject musicSystem;

    public  AudioSource[] musicData;

    public AudioClip[] musicClips;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        musicData = new AudioSource[musicClips.Length];

        for (uint i = 0; i < musicClips.Length; ++i)
        {
            GameObject newMusic = Instantiate(musicSystem, transform.position,
                Quaternion.identity) as GameObject;

            musicData[i] = newMusic.GetComponent<AudioSource>();

            musicData[i].gameObject.name = "Chapter Layer " + i;

            musicData[i].clip = musicClips[i];

            musicData[i].volume = 0;

            musicData[i].Play();

        }
        musicData[0].volume = 1;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
