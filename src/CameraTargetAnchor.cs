/*
 * Clickable camera anchor derived from Tooltip. The orbital camera orbits the world position of
 * its offset transform and reads its optional focus and data.
 */
using Ralletro;
using UnityEngine;

public class CameraTargetAnchor : Tooltip
{
    // FOCUS
    public Transform objectFocus;

    public CameraTargetAnchorData data;
    
    [SerializeField]
    private Transform _targetAnchorOffset;
    
    public Vector3 GetTargetAnchorOffsetPosition()
    {
        return _targetAnchorOffset.position;
    }
}
