// Stand-in for the QuickOutline asset's Outline component: holds the width the scripts set; nothing is drawn.
using UnityEngine;

public class Outline : MonoBehaviour
{
    [SerializeField] private float outlineWidth = 2f;

    public float OutlineWidth { get => outlineWidth; set => outlineWidth = value; }
}
