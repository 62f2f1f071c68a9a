/*
 * Runs a one-time interaction when the player is in the trigger and presses Space. It sets
 * objEnable active to bEnableObj, moves the optional Head, and sets this object's texture scale
 * and offset where those fields are non-zero. It also unlocks the optional music layer. bOnce
 * keeps any of this from repeating.
 */
using UnityEngine;

public class SnowMan : InteractionObject {

    public GameObject objEnable;
    public GameObject Head;

    public MusicLayer myMusic;

    public float fOffsetY, fOffsetX;
    public float fMaterialScaleX;
    public float fMaterialOffsetX;
    public bool bEnableObj;

    bool bOnce;
    // Use this for initialization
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
        if (Input.GetKeyDown(KeyCode.Space) && PlayerObject != null && !bOnce)
        {
            Debug.Log("Interaction");
            objEnable.SetActive(bEnableObj);

            if (Head != null)
            {
                // Head goes to this object's position plus its own local x and z plus the offsets.
                // fOffsetY is added to z, and y stays at this object's y.
                Head.transform.position = new Vector3(
                    transform.position.x + (Head.transform.localPosition.x + fOffsetX),
                    transform.position.y,
                    transform.position.z + (Head.transform.localPosition.z + fOffsetY));
            }
            // Zero means leave the material as it is, so a scale or offset of exactly 0 can't be
            // set here.
            if (fMaterialScaleX != 0)
            {
                renderer.material.mainTextureScale = new Vector2(fMaterialScaleX, 1);

            }

            if (fMaterialOffsetX != 0)
            {
                renderer.material.mainTextureOffset = new Vector2(fMaterialOffsetX, 1);

            }

            if (myMusic != null)
            {
                myMusic.bUnlocked = true;

            }

            bOnce = true;
        }
    }
}
