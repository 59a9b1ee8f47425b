using UnityEngine;

/// <summary>
/// One carousel image with its caption and the description and link of its source.
/// </summary>
[System.Serializable]
public class ImageData
{
    public Sprite image;
    public string description;
    public string sourceDesc;
    public string sourceLink;
}
