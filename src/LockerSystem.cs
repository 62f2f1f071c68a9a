using UnityEngine;

/// <summary>
/// One-shot interaction that removes objDelete and unlocks its music layer.
/// </summary>
public class LockerSystem : InteractionObject
{
    public GameObject objDelete;
    public MusicLayer musicObj;
    // Use this for initialization

    bool bOnce;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Space lasts one frame, which may have no physics step to send OnTriggerStay.
        HandleInteraction();
    }
    public override void OnTriggerEnter(Collider col)
    {
        SetPlayerObject(col);
    }
    public override void OnTriggerStay(Collider col)
    {
        SetPlayerObject(col);// redunndancy
    }
    public override void OnTriggerExit(Collider col)
    {
        if (PlayerObject != null && col.gameObject.name == PlayerName)
        {
            PlayerObject = null;
        }
    }

    public override void HandleInteraction()
    {
        // bOnce is never reset, so the locker opens only once.
        if (Input.GetKeyDown(KeyCode.Space) && PlayerObject != null && !bOnce)
        {
            Debug.Log("Interaction");
            // Destroying an already destroyed objDelete is not reached because bOnce blocks a
            // second run.
            Destroy(objDelete);
            bOnce = true;

            // musicObj must be assigned; unlike SnowMan and PuzzleEvent there is no null check.
            musicObj.bUnlocked = true;
        }
    }
}
