using UnityEngine;

/// <summary>
/// Two-colour gradient of the Text on this object, top to bottom, with a selected and an
/// unselected pair.
/// </summary>
public class TextGradient : MonoBehaviour
{
    public Color topColor = Color.white;
    public Color bottomColor = Color.white;
    public Color selectTop = Color.yellow;
    public Color selectBottom = Color.red;
    public Color unselectTop = Color.white;
    public Color unselectBottom = Color.gray;

    public void SetColour_select()
    {
        topColor = selectTop;
        bottomColor = selectBottom;
    }

    public void SetColour_unselect()
    {
        topColor = unselectTop;
        bottomColor = unselectBottom;
    }
}
