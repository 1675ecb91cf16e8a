/*
 * Swaps the SpriteRenderer's sprite through type4SpirteList every half second.
 */
using UnityEngine;

public class type4Script : MonoBehaviour {

    public Sprite[] type4SpirteList;
    int textureCount;
	// Use this for initialization
	void Start () {
        textureCount = 1;
        Invoke("changeTexture", 0.5f);
	}
    public void changeTexture()
    {
        transform.gameObject.GetComponent<SpriteRenderer>().sprite = type4SpirteList[textureCount];
        // The index runs 1, 2, 3, 4, 0 and repeats, so the list needs at least five sprites.
        if(textureCount<4)
        {
            textureCount += 1;
        }
        else
        {
            textureCount = 0;
        }
        Invoke("changeTexture", 0.5f);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
