/*
 * Plain data holder: a combine string array, duration, source and an action string that defaults
 * to empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShortutKeyGame 
{
    public string[] combine { get; set; }
    public int duration { get; set; }
    public int source { get; set; }
    public string action { get; set; } = "";
}
