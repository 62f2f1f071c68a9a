/*
 * Pulses the alpha of the play texts between 0 and 1. On Space it picks a random music choice,
 * plays a sound and counts fTransition down before loading nNextScene. Start makes sure an object
 * named MusicSelector exists, creating it from the MusicSel prefab if none is found, because
 * MusicLayer reads its choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{

    public Text[] playImage;
    public float bCurrentValue;
    public bool bUp=false;

    MusicSelection myMusic;

    public int nNextScene;

    public float fTransition;
    public bool bTransition;

    public AudioSource bMenuEffect;

    public GameObject MusicSel;
    // Use this for initialization
    void Start()
    {
        if (GameObject.Find("MusicSelector") == null)
        {
            GameObject newMusicObj= Instantiate(MusicSel) as GameObject;
            newMusicObj.name = "MusicSelector";

        }
        myMusic = GameObject.Find("MusicSelector").GetComponent<MusicSelection>();

    }

    // Update is called once per frame
    void Update()
    {

        if (!bTransition)
        {
            // Alpha moves one unit per second, so each fade takes about one second. The value can
            // overshoot slightly past 0 or 1 before bUp flips.
            bCurrentValue += 1.0f * (!bUp ? -Time.deltaTime : Time.deltaTime);

            if (bCurrentValue >= 1.0f)
                bUp = false;
            else
                if (bCurrentValue <= 0)
                    bUp = true;


            foreach (Text playText in playImage)
            {

                playText.color = new Vector4(playText.color.r, playText.color.g, playText.color.b, bCurrentValue);

            }

            if (Input.GetKey(KeyCode.Space))
            {
                myMusic.GenerateMusic();
                bMenuEffect.Play();
                bTransition = true;

            }
        }
        else
        {

            fTransition -= Time.deltaTime;

            if (fTransition <=0)
            {

                Application.LoadLevel(nNextScene);
            }



        }
    }
}
