/*
 * Holds the image fully visible for two seconds, then fades its alpha from 1 to 0 over one second,
 * using the remaining fFadeOut seconds as the alpha.
 */
using UnityEngine;
using UnityEngine.UI;


public class CinematicScript : MonoBehaviour {

    public Image myImage;
    private float fStay = 2.0f;
    private float fFadeOut = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (fStay > 0)
            fStay -= Time.deltaTime;
        else
         if (fFadeOut > 0)
        {
            fFadeOut -= Time.deltaTime;

            myImage.color = new Vector4(myImage.color.r, myImage.color.g, myImage.color.b, fFadeOut / 1.0f);
        }
	}
}
