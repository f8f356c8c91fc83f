/*
 * A projectile that lives 1.5 s and, at ElectricBall level 2, grows while alive. It deletes any
 * efball or ebullet it touches and survives doing so; only a TO object removes it early.
 */
using UnityEngine;

public class EnergyBall : MonoBehaviour {

    private float lifetime = 1.5f;
    private float ExpansionSpeed = 5.0f;

    // Use this for initialization
    void Start () {

        Destroy(gameObject, lifetime);
    }

    private void FixedUpdate()
    {

        // At level 2, x and y grow by 5 per second and z by 1, so over a full lifetime they grow
        // by about 7.5 and 1.5. Here Time.deltaTime returns the fixed step.
        if (PlayerPrefs.GetFloat("ElectricBall") == 2)
            transform.localScale += new Vector3(ExpansionSpeed, ExpansionSpeed, ExpansionSpeed/5) * Time.deltaTime;
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "TO")
        {
            Destroy(gameObject);
        }

        if (hit.gameObject.tag == "efball")
        {
            Destroy(hit.gameObject);
        }

        if (hit.gameObject.tag == "ebullet")
        {
            Destroy(hit.gameObject);
        }
    }
}
