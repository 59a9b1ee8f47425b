/*
 * Asset grouping a campaign's name, description, board list and a Vector3 pin position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Campaign", menuName = "Ralletro/Campaign", order = 1)]
public class CampaignData : ScriptableObject
{
    public string name;
    public string description;
    public BoardSceneData[] boards;
    public Vector3 pinPosition;
}
