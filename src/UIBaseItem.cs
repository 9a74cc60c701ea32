/*
 * A list item whose only behaviour is setting its label's text.
 */
using UnityEngine;

public class UIBaseItem : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    public void SetLabel(string text)
    {
        label.text = text;
    }
}
