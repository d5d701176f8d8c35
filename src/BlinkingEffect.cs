using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The indicator buttons, 0 hazard, 1 left, 2 right: at most one blinks, swapping its sprite every
/// half second.
/// </summary>
public class BlinkingEffect : MonoBehaviour
{
    public Image[] buttons;
    public Sprite button_normal, button_lit;
    int blinking = -1;
    float timer;

    void Update()
    {
        if (blinking == -1)
            return;
        timer += Time.deltaTime;
        if (timer >= 0.5f)
        {
            timer = 0;
            Image button = buttons[blinking];
            button.sprite = button.sprite == button_lit ? button_normal : button_lit;
        }
    }
    public void ButtonBlinking(bool value, int index)
    {
        foreach (Image button in buttons)
            button.sprite = button_normal;
        blinking = value ? index : -1;
        timer = 0;
    }
}
