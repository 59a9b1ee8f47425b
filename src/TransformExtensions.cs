/*
 * Destroys every child of a transform, deferred by Unity until frame end, and returns the
 * transform for chaining.
 */
using System;
using UnityEngine;

public static class TransformExtensions
{   
    public static Transform Clear(this Transform transform)
    {
        foreach(Transform t in transform)
        {   
            UnityEngine.Object.Destroy(t.gameObject);
        }
        return transform;
    }
}
