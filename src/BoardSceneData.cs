/*
 * Asset holding a board's name, date, scene string and scene index.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BoardScene", menuName = "BoardScene", order = 1)]
public class BoardSceneData : ScriptableObject
{
    public string name;
    public string date;
    public string scene;
    public int sceneIndex;
}
