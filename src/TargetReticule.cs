/*
 * Centres a 64 by 64 pixel GUI texture on the mouse cursor every frame.
 */
using UnityEngine;

public class TargetReticule : MonoBehaviour {
	
	void Start () {
	
	}

    void Update()
    {
        guiTexture.pixelInset = new Rect(Input.mousePosition.x - 32, Input.mousePosition.y - 32, 64, 64);
    }
}
