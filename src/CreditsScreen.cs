/*
 * Runs a credits sequence as four stages advanced once per frame: fade the Cinematic image in,
 * hold it, fade it out, then scroll objCredits upward until its height reaches 1000 and load scene
 * 0. Each stage's bool turns true when its timer runs out. The chained else branches let only the
 * first unfinished stage run in a frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class CreditsScreen : MonoBehaviour {
    public Image Cinematic;
    public bool bFadeIn = false;
    public bool bFadeStay = false;
    public bool bFadeOut = false;
    public GameObject objCredits;

    public float fFadeIn =3.0f;
    public float fStayOn=3.0f;
    public float fFadeOut = 3.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


        if (bFadeIn == false)
        {

            fFadeIn -= Time.deltaTime;
          
            // Alpha rises as fFadeIn falls. With 1.5 s left, 1 - 1.5/3 gives 0.5. The divisor 3
            // matches only the default fFadeIn.
            Cinematic.color = new Vector4(Cinematic.color.r, Cinematic.color.g, Cinematic.color.b,1.0f- fFadeIn/3.0f);

            if (fFadeIn <=0)
            {
                bFadeIn = true;
                Cinematic.color = new Vector4(Cinematic.color.r, Cinematic.color.g, Cinematic.color.b, 1.0f);
            }
        }
        else
            if (!bFadeStay)
            {
               
                fStayOn-=Time.deltaTime;
                if (fStayOn <=0)
                    bFadeStay = true;


            }
            else
                if (!bFadeOut)
                {
                    fFadeOut -= Time.deltaTime;
                    Cinematic.color = new Vector4(Cinematic.color.r, Cinematic.color.g, Cinematic.color.b, fFadeOut/3.0f );

                    if (fFadeOut <= 0)
                    {
                        bFadeOut = true;
                        Cinematic.color = new Vector4(Cinematic.color.r, Cinematic.color.g, Cinematic.color.b, 0.0f);


                    }
                }
                else
                {
                    // This is 1300 units over 12 seconds, about 108 units per second once scaled
                    // by deltaTime.
                    Vector3 vScrollAmount = new Vector3(0, 1300.0F, 0) * (1/12.0f);

                    objCredits.transform.Translate(vScrollAmount * Time.deltaTime);


                        if (objCredits.transform.position.y>= 1000)
                    {
                        Application.LoadLevel(0);
                    }
                    
                    }
      

    }
}
