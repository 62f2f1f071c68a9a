using UnityEngine;

/// <summary>
/// Base for objects the player uses with Space while standing inside their trigger; PlayerName must
/// match the player's GameObject name.
/// </summary>
public class InteractionObject : MonoBehaviour
{

    public string PlayerName;
    public GameObject PlayerObject = null;


    bool bOncePerFrame;

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        // Resets the once-per-frame guard, then checks Space here: a key press lasts one frame,
        // which may have no physics step to send OnTriggerStay.
        bOncePerFrame = false;
        HandleInteraction();
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        SetPlayerObject(col);
    }
    public virtual void OnTriggerStay(Collider col)
    {
        SetPlayerObject(col);// redunndancy
    }
    public virtual void OnTriggerExit(Collider col)
    {
        if (PlayerObject != null && col.gameObject.name == PlayerName)
        {
            PlayerObject = null;
        }
    }


    public void SetPlayerObject(Collider col)
    {

        // Keeps the first matching player and ignores other colliders until that player leaves.
        if (PlayerObject == null && col.gameObject.name == PlayerName)
        {
            PlayerObject = col.gameObject;
        }

    }
    public virtual void HandleInteraction()
    {

        if (Input.GetKeyDown(KeyCode.Space) && PlayerObject != null && !bOncePerFrame)
        {
            Debug.Log("Interaction");
            bOncePerFrame = true;
        }
    }
}
