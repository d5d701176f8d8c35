/*
 * Shows XP change popups. XPAdd and XPSubtract change XP through XPHandling and play popup entry 0
 * together with entry index. Each direction holds a lock for 3 s, and a call made during the lock
 * waits in a coroutine that polls every 0.5 s before replaying itself. Queued calls go through one
 * at a time: the first replay sets the lock again before the others poll.
 */
using UnityEngine;
using System.Collections;

public class MessagePopUp : MonoBehaviour
{
    XPHandling xp;
    public GameObject[] positive_points_msg, negative_points_msg;
    public GameObject cash_message, seat_belt_message;
    bool check_add, check_subtract;
	void Start ()
    {
        xp = GetComponent<XPHandling>();
	}
    public void XPAdd(int index, int value)
    {
        if (!check_add)
        {
            check_add = true;
            xp.UpdateXP(value, 1);
            positive_points_msg[0].SetActive(true);
            positive_points_msg[index].SetActive(true);
            positive_points_msg[0].GetComponent<Animation>().Play();
            positive_points_msg[index].GetComponent<Animation>().Play();
            StartCoroutine(waitAdd());
        }
        else
        {
            StartCoroutine(waitForNextAdd(index, value));
        }
    }
    public void XPSubtract(int index, int value)
    {
        if (!check_subtract)
        {
            check_subtract = true;
            xp.UpdateXP(value, -1);
            negative_points_msg[0].SetActive(true);
            negative_points_msg[index].SetActive(true);
            negative_points_msg[0].GetComponent<Animation>().Play();
            negative_points_msg[index].GetComponent<Animation>().Play();
            StartCoroutine(waitSubtract());
        }
        else
        {
            StartCoroutine(waitForNextSubtract(index, value));
        }
    }
    IEnumerator waitAdd()
    {
        yield return new WaitForSeconds(3);
        check_add = false;
    }
    IEnumerator waitForNextAdd(int index, int value)
    {
        while (check_add)
        {
            yield return new WaitForSeconds(0.5f);
        }
        XPAdd(index, value);
    }
    IEnumerator waitSubtract()
    {
        yield return new WaitForSeconds(3);
        check_subtract = false;
    }
    IEnumerator waitForNextSubtract(int index, int value)
    {
        while (check_subtract)
        {
            yield return new WaitForSeconds(0.5f);
        }
        XPSubtract(index, value);
    }
    public void CashPickup()
    {
        cash_message.SetActive(true);
        cash_message.GetComponent<Animation>().Play();
    }
    public void SeatBelt()
    {
        // Adds 100 XP directly, without the add lock or queue.
        xp.UpdateXP(100, 1);
        seat_belt_message.SetActive(true);
        seat_belt_message.GetComponent<Animation>().Play();

    }
}
