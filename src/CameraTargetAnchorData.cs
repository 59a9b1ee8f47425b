/*
 * Asset with the title, description and image for a camera anchor. It also holds an extra-data
 * kind and optional carousel or video data references.
 */
using Ralletro;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "CameraTargetAnchorData", menuName = "Ralletro/CameraTargetAnchorDetails", order = 1)]
public class CameraTargetAnchorData : ScriptableObject
{
    public enum CameraTargetExtraDataType
    {
        None,
        Video,
        Images
    }
    
    public string title;
    [TextArea]
    public string description;
    public Sprite image;
    public CameraTargetExtraDataType extraDataType;
    public ImageCarousselData carousselExtraData;
    public VideoPlayerData videoExtraData;
}
