using UnityEngine;

/// <summary>
/// Each frame, turns to face mtarget and moves toward it at one unit per second along its own
/// forward axis.
/// </summary>
public class LookAtFollow : MonoBehaviour {

    public Transform mtarget;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // The target must be assigned, or this throws every frame.
        transform.LookAt(mtarget.position);
        transform.Translate(0, 0, 1 * Time.deltaTime); //Move towards target
    }

}
