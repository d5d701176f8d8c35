/*
 * Moves the object forward at 2 units per second while forward is set. After 2 s it drives back
 * for the same time to about its start, then stops until forward is set again.
 */
using UnityEngine;

public class MoveVehicle : MonoBehaviour
{
    public bool forward, back;
    bool check;
    int reset_index;
    float time;
	void Update ()
    {
	    if(forward)
        {
            time += Time.deltaTime;
            transform.Translate(Vector3.forward * Time.deltaTime * 2);
            if(time >= 2)
            {
                forward = false;
                back = true;
            }
        }
        if(back)
        {
            time -= Time.deltaTime;
            transform.Translate(-Vector3.forward * Time.deltaTime * 2);
            if(time <= 0)
            {
                back = false;
            }
        }
    }
}
