/*
 * Gives the Animator a random "Offset" float between 0 and 1 at start.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RandomAnimOffset : MonoBehaviour
{
   void Start()
   {
       GetComponent<Animator>().SetFloat("Offset",Random.value);
       
   }
}
