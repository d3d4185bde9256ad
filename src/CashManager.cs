using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the total-cash text and counts the shown amount up to a new total.
/// </summary>
public class CashManager : MonoBehaviour
{
    public void GoForReward(int newAmount, int prevAmount)
    {
        StartCoroutine(CountTo(newAmount, prevAmount));
    }

    // Counts over about a second of frames and always ends on the exact new amount.
    IEnumerator CountTo(int newAmount, int prevAmount)
    {
        Text cashText = GetComponent<Text>();
        for (float t = 0; t < 1; t += Time.deltaTime)
        {
            cashText.text = "$" + ((int)Mathf.Lerp(prevAmount, newAmount, t)).ToString();
            yield return null;
        }
        cashText.text = "$" + newAmount.ToString();
    }
}
