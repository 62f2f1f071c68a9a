/*
 * Maps the player's distance from this object to the low-pass cutoff of the music layer named
 * "Chapter Layer 0". The layer is looked up each frame until it is found.
 */
using UnityEngine;

public class CutoffEffect : MonoBehaviour
{

    public GameObject thePlayer;
    public MusicLayer editData;

    public float fMaxDistance;
    public float fRatio;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (editData != null)
        {
            Vector3 vDistance = thePlayer.transform.position - transform.position;
            float fDist = vDistance.magnitude;

            fRatio = 1.0f - fDist / fMaxDistance;

            if (fRatio < 0)
                fRatio = 0;
            if (fRatio > 1)
                fRatio = 1;

            // Closer gives a brighter sound. At distance 0 the ratio is 1 and the cutoff is 5000
            // Hz; at or beyond fMaxDistance it is 250 Hz.
            editData.fFrequencyCutoff = 250.0f + (4750.0f) * fRatio;
        }
        else
        {
            editData = GameObject.Find("Chapter Layer 0").GetComponent<MusicLayer>();
        }

    }
}
