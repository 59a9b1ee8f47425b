/*
 * Base component with an empty virtual Initialize for subclasses to override.
 */
using UnityEngine;

public class Service : MonoBehaviour
{
    public virtual void Initialize() { }
}
