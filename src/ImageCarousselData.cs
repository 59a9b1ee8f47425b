/*
 * Asset holding the array of ImageData entries for an image carousel.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "ImageCarousselData", menuName = "Ralletro/ImageCarousselData", order = 1)]
public class ImageCarousselData : ScriptableObject
{
    public ImageData[] images;
}
