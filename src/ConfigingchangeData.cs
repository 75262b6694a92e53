/*
 * Updates one button-mapping row in the UI. The three-argument ChangeData shows the tip, sprite
 * and button name and hides the warning. The four-argument overload blanks both texts, keeps the
 * sprite and shows strWaring in the warning text instead. WaringTips is optional, and both
 * overloads skip it when it is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigingchangeData : MonoBehaviour
{
    public Text SetGameButton;
    public Image ButtonImage;
    public Text buttonName;
    public Text WaringTips;
    public void ChangeData(string SetGameButtonTips, Sprite buttonImage, string newbuttonName)
    {
        // An empty tip leaves the previous tip text in place rather than clearing it.
        if (!SetGameButtonTips.Equals(""))
        {
            SetGameButton.text = SetGameButtonTips;
        }
        buttonName.text = newbuttonName;
        ButtonImage.GetComponent<Image>().sprite = buttonImage;
        
        if (WaringTips != null)
        {
            if (WaringTips.gameObject.activeSelf)
            {
                WaringTips.gameObject.SetActive(false);
            }
        }
    }
    
    public void ChangeData(string SetGameButtonTips, Sprite buttonImage, string newbuttonName,string strWaring)
    {
        // The tip and name arguments are not used here; only the sprite and the warning text are
        // shown.
        SetGameButton.text = "";
        buttonName.text = "";
        ButtonImage.GetComponent<Image>().sprite = buttonImage;
        if (WaringTips != null)
        {
            if (WaringTips.gameObject.activeSelf == false)
            {
                WaringTips.gameObject.SetActive(true);
            }
            WaringTips.text = strWaring;
        }
    }
}
