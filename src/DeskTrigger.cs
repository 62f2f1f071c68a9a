/*
 * Lets the player, while inside this trigger, swap this desk's position with the offSetAmount
 * marker by releasing Space. Each swap toggles bPushed, so the desk moves back and forth between
 * two spots. Trigger callbacks track the player by name, and Update polls the key.
 */
using UnityEngine;

public class DeskTrigger : InteractionObject
{
    public bool bPushed;

    public GameObject offSetAmount;
    bool bOnlyOnce;
    Vector3 vOldPosition;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Cleared every frame, then the release is checked here: it lasts one frame, which may
        // have no physics step to send OnTriggerStay.
        bOnlyOnce = false;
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
    public override  void OnTriggerExit(Collider col)
    {
        if (PlayerObject != null && col.gameObject.name == PlayerName)
        {
            PlayerObject = null;
        }
    }

    public override void HandleInteraction()
    {
        // GetKeyUp fires on release. bOnlyOnce stops a second swap within the same frame if
        // HandleInteraction runs again.
        if (Input.GetKeyUp(KeyCode.Space) && PlayerObject != null && !bOnlyOnce)
        {
            if (bPushed)
            {
                bPushed = false;

            // The desk's position is saved before it is overwritten so the marker can take it,
            // which gives a swap. The else branch does the same and differs only in bPushed.
            vOldPosition = transform.position;
              transform.position = new Vector3(offSetAmount.transform.position.x, offSetAmount.transform.position.y, offSetAmount.transform.position.z);
              offSetAmount.transform.position = new Vector3(vOldPosition.x, vOldPosition.y, vOldPosition.z);



            }
            else{
                bPushed = true;

                vOldPosition = transform.position;
                transform.position = new Vector3(offSetAmount.transform.position.x, offSetAmount.transform.position.y, offSetAmount.transform.position.z);
                offSetAmount.transform.position = new Vector3(vOldPosition.x, vOldPosition.y, vOldPosition.z);


            }
            bOnlyOnce = true;
        }
    }
}
