/*
 * Asset pairing a video's description with a video URL string.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VideoPlayerData", menuName = "Ralletro/VideoPlayerData", order = 1)]
public class VideoPlayerData : ScriptableObject
{
    public string description;
    public string videoURL;
}
