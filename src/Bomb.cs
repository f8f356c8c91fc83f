/*
 * Grows the object flat on x and z every frame at a speed set by the saved "Bomb" level. It
 * removes the object once its x scale passes a multiple of its starting width. Any other saved
 * value leaves the object unchanged.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

    private float BombScaleX;
    private float BombScaleMaxMultiplier = 25;

    // Use this for initialization
    void Start () {

        // Cached starting width. Both end sizes are multiples of it, so a prefab scaled
        // differently keeps the same growth ratio.
        BombScaleX = this.transform.localScale.x;
    }
	
	// Update is called once per frame
	void Update () {

        if (PlayerPrefs.GetFloat("Bomb") == 1)
        {

            this.transform.localScale += new Vector3(30, 0, 30) * Time.deltaTime;

            // Starting from x = 1, level 1 ends after (25 - 1) / 30, about 0.8 s. Level 2 below
            // needs 50 times the width at 75 per second, about 0.65 s.
            if (this.transform.localScale.x >= BombScaleX*BombScaleMaxMultiplier)
            {
                Destroy(this.gameObject);
            }
        }

        else if (PlayerPrefs.GetFloat("Bomb") == 2)
        {
            this.transform.localScale += new Vector3(75, 0, 75) * Time.deltaTime;

            if (this.transform.localScale.x >= BombScaleX * BombScaleMaxMultiplier*2)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
