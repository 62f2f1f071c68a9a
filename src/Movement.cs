/*
 * Moves the player sprite with WASD or the arrow keys and plays a random footstep clip after each
 * fSoundDistance of travel. It also cycles a three-frame walk animation for the facing direction.
 * Velocities are zeroed every frame, so motion comes only from Translate.
 */
using System;
using UnityEngine;
public enum PE_DIRECTION { DIR_UP = 0, DIR_DOWN, DIR_RIGHT, DIR_LEFT };

public class Movement : MonoBehaviour
{
    public float fSpeed;
    Vector3 vMovement;
    Vector3 vLastPosition;
    public float fSoundDistance;
    public AudioClip[] StepSounds;
    public Texture[] characterImages;
    public float fLastChange;
    public int nAnim;
    public float fAnimTimer = 0.15f;
    bool bUpdateTime;
    PE_DIRECTION myDirection = PE_DIRECTION.DIR_RIGHT;

    // Use this for initialization
    void Start()
    {
        vMovement = new Vector3();
        vLastPosition = gameObject.transform.position;
     }

	// Update is called once per frame
	void Update () {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        vMovement = Vector3.zero;
        // Up wins over down when both are held. The horizontal checks run afterwards, so on a
        // diagonal the facing ends as right or left.
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            bUpdateTime = true;
            vMovement.y += 1;
            if (myDirection!= PE_DIRECTION.DIR_UP)
            {
                myDirection = PE_DIRECTION.DIR_UP;

            }
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            bUpdateTime = true;
            vMovement.y -= 1;
            if (myDirection != PE_DIRECTION.DIR_DOWN)
            {
                myDirection = PE_DIRECTION.DIR_DOWN;

            }
        }

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            bUpdateTime = true;
            vMovement.x += 1;

            if (myDirection != PE_DIRECTION.DIR_RIGHT)
            {
                myDirection = PE_DIRECTION.DIR_RIGHT;

            }
        }
        else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            bUpdateTime = true;
            vMovement.x -= 1;
            if (myDirection != PE_DIRECTION.DIR_LEFT)
            {
                myDirection = PE_DIRECTION.DIR_LEFT;

            }
        }
        if (bUpdateTime)
        {
            fLastChange += Time.deltaTime;
            bUpdateTime = false;

        }
        // vMovement is not normalised, so a diagonal moves at about 1.41 times fSpeed.
        transform.Translate(vMovement * Time.deltaTime * fSpeed);



        float fDistance = (transform.position - vLastPosition).magnitude;

        // Footsteps follow distance walked since the last step position, not time.
        if (fDistance >= fSoundDistance)
        {
            GetComponent<AudioSource>().clip = StepSounds[UnityEngine.Random.Range(0, StepSounds.Length)];
            GetComponent<AudioSource>().Play();
            vLastPosition = transform.position;

        }


        // Frames advance only while a movement key is held, since fLastChange grows only then;
        // nAnim steps once every fAnimTimer seconds.
        if (fLastChange > fAnimTimer)
        {
            fLastChange = 0;
            nAnim++;
            switch (myDirection)
            { 
            case PE_DIRECTION.DIR_DOWN:
                // characterImages is read in groups of three: 0-2 up, 3-5 down, 6-8 sideways.
                // nAnim % 3 picks the frame; for example, nAnim 4 facing down gives index 4.
                renderer.material.mainTexture = characterImages[3+ nAnim % 3];
                renderer.material.mainTextureScale = new Vector2(1.0f, 1);


                break;
            case PE_DIRECTION.DIR_LEFT:
                renderer.material.mainTexture = characterImages[6 + nAnim % 3];
                // Left reuses the right-facing frames, mirrored by a negative horizontal texture
                // scale.
                renderer.material.mainTextureScale = new Vector2(-1.0f, 1);

                break;
            case PE_DIRECTION.DIR_RIGHT:
                renderer.material.mainTexture = characterImages[6 + nAnim % 3];
                renderer.material.mainTextureScale = new Vector2(1.0f, 1);

                break;
            case PE_DIRECTION.DIR_UP:
                renderer.material.mainTexture = characterImages[0 + nAnim % 3];
                renderer.material.mainTextureScale = new Vector2(1.0f, 1);

                break;
            }

    
        }

	}
}
