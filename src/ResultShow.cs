using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's result: its points and cash, the cash added to the saved Cash, shown on the completion
/// panels (3 and 4) or the failure panel.
/// </summary>
public class ResultShow : MonoBehaviour
{
    public Text[] complete_points, complete_cash;
    public Text fail_points, fail_cash;
    int points, cash;

    public void CalculateResult()
    {
        points = GetComponent<XPHandling>().xp;
        cash = DataStorage.current_level_cash;
        DataStorage.Cash(DataStorage.Cash() + cash);
    }
    public void ShowResult(int value)
    {
        if (value == 1)
        {
            foreach (Text text in complete_points)
                text.text = points.ToString();
            foreach (Text text in complete_cash)
                text.text = cash.ToString();
        }
        else
        {
            fail_points.text = points.ToString();
            fail_cash.text = cash.ToString();
        }
    }
}
