using UnityEngine;
using UnityEngine.UI;

/// <summary>Daily bonus panel: a coin reward per day, the list starting again after its end.</summary>
public class DailyBonus : MonoBehaviour
{
    public int[] coins;
    public Text txtDay;
    public Text txtCoin;

    public void Daily(int day)
    {
        gameObject.SetActive(true);
        int coin = coins[(day - 1) % coins.Length];
        Data.AddValue("coin", coin);
        txtDay.text = "Day " + day;
        txtCoin.text = "+" + coin.ToString("N0");
    }
}
