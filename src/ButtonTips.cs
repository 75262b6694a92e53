using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hint bar: one row per hint, with a button icon, a look and a label.
/// </summary>
public class ButtonTips : MonoBehaviour
{
    /// <summary>
    /// The rows; each row's own Image takes the look.
    /// </summary>
    public GameObject[] objTips;
    public Image[] imgButton;
    public Text[] txtTips;
    public Sprite[] sprButton;
    public Sprite[] sprStyle;

    /// <summary>
    /// buttons[i] picks the icon of row i, styles[i] its look and tips[i] its label; the rows left
    /// over are hidden.
    /// </summary>
    public void showButtonTips(int[] buttons, int[] styles, string[] tips)
    {
        for (int i = 0; i < objTips.Length; i++)
        {
            if (i < tips.Length)
            {
                objTips[i].SetActive(true);
                objTips[i].GetComponent<Image>().sprite = sprStyle[styles[i]];
                imgButton[i].sprite = sprButton[buttons[i]];
                txtTips[i].text = tips[i];
            }
            else
            {
                objTips[i].SetActive(false);
            }
        }
    }
}
