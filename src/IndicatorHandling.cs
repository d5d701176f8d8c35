/*
 * Checks turn-signal use on the player's vehicle. In regular levels, Start finds the two indicator
 * light renderers and the front-left wheel collider; in bonus levels the component switches itself
 * off. Update judges each turn past 10 degrees at speed 6 or more: with the matching indicator on
 * it awards XP, otherwise it deducts XP. The check flag then blocks further judgements for 5 s.
 * LeftIndicator, RightIndicator and Alert only flip flags, which the blink coroutines read once
 * per cycle; left_blinking and right_blinking keep a second coroutine from starting on a side that
 * is already blinking.
 */
using UnityEngine;
using System.Collections;
using EVP;

public class IndicatorHandling : MonoBehaviour
{
    public WheelCollider front_left_wheel;
    public Material[] light_mats;

    MessagePopUp message;
    SoundManager sound_manager;
    /// <summary>
    /// Index 0 is the left light and index 1 the right, taken from children 4 and 5 of the player's
    /// Lights object.
    /// </summary>
    Renderer[] indicator_light = new Renderer[2];
    bool left_indicator, right_indicator, alert;
    bool left_blinking, right_blinking;
    BlinkingEffect blinking;
    VehicleController vehicle_controller;

    /// <summary>
    /// True while the 5 s cooldown after a steering judgement runs, so one long turn is scored only
    /// once.
    /// </summary>
    bool check;
    void Start()
    {
        blinking = GetComponent<BlinkingEffect>();
        message = GetComponent<MessagePopUp>();
        sound_manager = GetComponent<SoundManager>();
        vehicle_controller = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleController>();

        if(DataStorage.bonus_level == -1)
        {
            GameObject lights = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Lights").gameObject;
            for (int i = 4; i < 6; i++)
            {
                indicator_light[i - 4] = lights.transform.GetChild(i).GetComponent<Renderer>();
            }
            front_left_wheel = GameObject.FindGameObjectWithTag("Player").transform.FindChild("WheelCollider").GetChild(0).GetComponent<WheelCollider>();
        }
        else
        {
            // With the component disabled in bonus levels, Update never reads the wheel or the
            // light renderers there.
            GetComponent<IndicatorHandling>().enabled = false;
        }
    }
    void Update()
    {
        // A negative steer angle is a left turn. For example, an angle of -15 at speed 8 calls
        // UpdateInfo if the left indicator is on, and otherwise subtracts 10 XP through popup
        // index 1.
        if(front_left_wheel.steerAngle < -10 && vehicle_controller.speed >= 6 && !check)
        {
            check = true;
            if (left_indicator)
            {
                // UpdateInfo also clears both indicator flags, so the signal switches itself off
                // after a correctly signalled turn.
                UpdateInfo();
            }
            else
            {
                message.XPSubtract(1, 10);
            }
            StartCoroutine(wait());
        }
        if (front_left_wheel.steerAngle > 10 && vehicle_controller.speed >= 6 && !check)
        {
            check = true;
            if (right_indicator)
            {
                UpdateInfo();
            }
            else
            {
                message.XPSubtract(1, 10);
            }
            StartCoroutine(wait());
        }
    }
	public void LeftIndicator()
    {
        left_indicator = !left_indicator;
        sound_manager.IndicatorStart();
        // When switching on, a coroutine starts only if none is blinking on that side. When
        // switching off, one is always started; it finds the flag clear at once and stops the
        // indicator sound.
        if (!left_indicator || !left_blinking)
            StartCoroutine(BlinkLightLeft());
        right_indicator = false;
        alert = false;
        blinking.ButtonBlinking(left_indicator, 1);
    }
    public void RightIndicator()
    {
        right_indicator = !right_indicator;
        sound_manager.IndicatorStart();
        if (!right_indicator || !right_blinking)
            StartCoroutine(BlinkLightRight());
        left_indicator = false;
        alert = false;
        blinking.ButtonBlinking(right_indicator, 2);
    }
    /// <summary>
    /// Clearing both flags lets the running blink coroutines end after their current cycle. It also
    /// stops the button highlight and adds 20 XP.
    /// </summary>
    void UpdateInfo()
    {
        left_indicator = false;
        right_indicator = false;
        sound_manager.IndicatorStop();
        blinking.ButtonBlinking(false, -1);
        message.XPAdd(1, 20);
    }
    /// <summary>
    /// The hazard setting sets both flags so both sides blink, and turning it off clears both. Its
    /// button highlight uses index 0, while the left and right buttons use 1 and 2.
    /// </summary>
    public void Alert()
    {
        alert = !alert;
       
        if(alert)
        {
            right_indicator = true;
            left_indicator = true;
            sound_manager.IndicatorStart();
            if (!left_blinking)
                StartCoroutine(BlinkLightLeft());
            if (!right_blinking)
                StartCoroutine(BlinkLightRight());
        }
        else
        {
            right_indicator = false;
            left_indicator = false;
        }
        blinking.ButtonBlinking(alert, 0);
    }
    IEnumerator wait()
    {
        Debug.Log("Wait");
        yield return new WaitForSeconds(5);
        check = false;
    }
    /// <summary>
    /// Each cycle is 0.5 s off then 0.5 s lit and reschedules itself while the flag stays set;
    /// clearing the flag stops it after the current cycle. One cycle a side runs at a time.
    /// </summary>
    IEnumerator BlinkLightRight()
    {
        if (right_indicator)
        {
            right_blinking = true;
            sound_manager.IndicatorStart();
            yield return new WaitForSeconds(0.5f);
            // light_mats[1] is the lit material and light_mats[0] the unlit one.
            indicator_light[1].material = light_mats[1];
            yield return new WaitForSeconds(0.5f);
            indicator_light[1].material = light_mats[0];
            right_blinking = false;
            StartCoroutine(BlinkLightRight());
        }
        else
        {
            sound_manager.IndicatorStop();
        }
    }
   
    /// <summary>
    /// Mirrors BlinkLightRight for indicator_light[0], using the left flags.
    /// </summary>
    IEnumerator BlinkLightLeft()
    {
        if (left_indicator)
        {
            left_blinking = true;
            sound_manager.IndicatorStart();
            yield return new WaitForSeconds(0.5f);
            indicator_light[0].material = light_mats[1];
            yield return new WaitForSeconds(0.5f);
            indicator_light[0].material = light_mats[0];
            left_blinking = false;
            StartCoroutine(BlinkLightLeft());
        }
        else
        {
            sound_manager.IndicatorStop();
        }
    }
}
