using UnityEngine;

public class LevelTransition : MonoBehaviour
{

    public int nNextLevel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loads the next scene as soon as an object named PlayerObject is inside the trigger.
    /// </summary>
    void OnTriggerStay(Collider col)
    {

       if (col.gameObject.name == "PlayerObject")
       {
           Application.LoadLevel(nNextLevel);

       }
    }
}
