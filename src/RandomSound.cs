using UnityEngine;

public class RandomSound : MonoBehaviour
{

    /// <summary>
    /// Latches after the first play, so the sound plays once per object lifetime.
    /// </summary>
    bool bPlaySound;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        // Only an object named exactly PlayerObject triggers the sound.
        if (col.gameObject.name == "PlayerObject" && !bPlaySound)
        {
            bPlaySound = true;
            GetComponent<AudioSource>().Play();
        }
    }
}
