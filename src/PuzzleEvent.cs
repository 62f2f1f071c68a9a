/*
 * Watches a set of desks. Once all report bPushed at the same time, it unlocks the optional music
 * layer and sets objDisable active to bEnableObject, and it does this only once.
 */
using UnityEngine;

public class PuzzleEvent : MonoBehaviour
{
    public DeskTrigger[] myDesks;

    public GameObject objDisable;

    public MusicLayer MusicObj;

    bool bComplete;

    public bool bEnableObject;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (!bComplete)
        {
            // The loop breaks at the first unpushed desk, so completion needs the last index
            // itself to be pushed.
            for (uint i = 0; i < myDesks.Length; ++i)
            {
                if (!myDesks[i].bPushed)
                {
                    break;
                }
                else
                    if (i == myDesks.Length - 1)
                    {

                        bComplete = true;

                        if (MusicObj != null)
                        {
                            MusicObj.bUnlocked = true;
                        }

                        objDisable.SetActive(bEnableObject);
                    }


            }
        }
    }
}
