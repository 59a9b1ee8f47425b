/*
 * Asset naming an immersive sequence, with date and hours kept as free-text strings that default
 * to empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ImmersiveEvent", menuName = "Ralletro/ImmersiveEvent", order = 1)]
public class ImmersiveSequenceData : ScriptableObject
{
    public string sequenceName = "new sequence";
    public string date = "";
    public string hours = "";
}
