/*
 * Sets the Animator's "Jumping" bool true when a Player-tagged collider enters this trigger. Sets
 * it false when that collider leaves.
 */
using UnityEngine;

public class TriggerZone:MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _animator.SetBool("Jumping",true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _animator.SetBool("Jumping",false);
        }
    }
}
