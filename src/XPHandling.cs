/*
 * Keeps a running XP total: UpdateXP(5, -1) subtracts five.
 */
using UnityEngine;

public class XPHandling : MonoBehaviour
{
    public int xp;

    public void UpdateXP(int value, int sign)
    {
        xp += value * sign;
    }
}
