/*
 * Replaces this object's material texture with newTexture once. The swap happens on the next
 * Update after bSwitchTexture is set, or when SwitchTexture is called. bHasSwitched blocks any
 * second swap.
 */
using UnityEngine;

public class TextureSwap : MonoBehaviour
{

    public Texture2D newTexture;
    Material material;

    public bool bSwitchTexture;

    bool bHasSwitched;
 
	// Use this for initialization
	void Start () {

        bHasSwitched = false;
        material = gameObject.renderer.material;
	}
	
	// Update is called once per frame
	public virtual void Update () {
        if (!bHasSwitched && bSwitchTexture)
        {
            bHasSwitched = true;
            material.mainTexture = newTexture;


        }
 
	}
    public void SwitchTexture()
    {
        if (!bHasSwitched)
        {
            bHasSwitched = true;
            material.mainTexture = newTexture;


        }

    }

}
