/*
 * Plays one music layer whose clip comes from the MusicSelection index. While locked, volume and
 * low-pass cutoff rise as the player nears. Once bUnlocked is set, the layer plays at full volume
 * with its cutoff taken from fFrequencyCutoff. Start needs the MusicSelector object to exist.
 */
using UnityEngine;

public class MusicLayer : MonoBehaviour
{

    public AudioLowPassFilter myFilter;
    public float fFrequencyCutoff;

    public float fRatio;

    GameObject PlayerUnit;
    public string PlayerName;

    public float fMaxDistance;
    public float fMinDistance;

    //The actual distance between this and the player
    public float fDistance;

    //whether this musiclayer is unlocked
    public bool bUnlocked;

    //Music 
    public AudioClip[] possibleClips;
    public int myMusicSelected;

    public bool bGetsDestroyed;

    // Use this for initialization
    void Start()
    {
        if (!bGetsDestroyed)
        {

            DontDestroyOnLoad(gameObject);
        }

        // possibleClips needs an entry for each index GenerateMusic can produce, 0 or 1.
        myMusicSelected = GameObject.Find("MusicSelector").
             GetComponent<MusicSelection>().soundEffect;

        gameObject.GetComponent<AudioSource>().clip = possibleClips[myMusicSelected];

        gameObject.GetComponent<AudioSource>().Play();

        myFilter = GetComponent<AudioLowPassFilter>();
        fFrequencyCutoff = myFilter.cutoffFrequency;

    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerUnit != null && !bUnlocked)
        {

            fDistance =( PlayerUnit.transform.position - transform.position).magnitude;

            // With fMinDistance 2 and fMaxDistance 10, a distance of 6 gives 1 - 4/10 = 0.6.
            fRatio = 1.0f - (fDistance - fMinDistance) / (fMaxDistance);


            // Volume takes the ratio before clamping; only the cutoff below uses the clamped
            // value.
            GetComponent<AudioSource>().volume = fRatio;

            if (fRatio < 0)
                fRatio = 0;
            else
                if (fRatio > 1)
                    fRatio = 1;


            // With the clamped ratio, the cutoff spans 0 Hz to 5000 Hz.
            myFilter.cutoffFrequency = 5000.0f * fRatio;
        }
        else
        {
            if (bUnlocked)
            {
        
                GetComponent<AudioSource>().volume = 1;
                // Takes the cutoff that CutoffEffect sets; Start copies the filter's 5000 Hz into it.
                myFilter.cutoffFrequency = fFrequencyCutoff;
            }
            else
            {
                // When the layer is locked and the player is outside the trigger, the layer is
                // silent.
                GetComponent<AudioSource>().volume = 0;
            }
        }
    }
    void OnTriggerEnter(Collider col)
    {
        SetPlayerObject(col);
    }
    void OnTriggerExit(Collider col)
    {
        if (PlayerUnit != null && col.gameObject.name == PlayerName)
        {
            PlayerUnit = null;
        }
    }
    void OnTriggerStay(Collider col)
    {
        SetPlayerObject(col);
    }

    void SetPlayerObject(Collider col)
    {

        if (PlayerUnit == null && col.gameObject.name == PlayerName)
        {
            PlayerUnit = col.gameObject;
        }

    }
}
