/*
 * Shows a score as its plain decimal number on one label.
 */
using UnityEngine;

public class UIUserInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel scoreLabel;

    public void SetScore(ulong score)
    {
        scoreLabel.text = score.ToString();
    }
}
