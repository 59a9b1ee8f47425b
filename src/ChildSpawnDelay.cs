/*
 * Hides the listed objects at Start, then a coroutine re-enables them one at a time with random
 * pauses.
 */
using System.Collections;
using UnityEngine;


    public class ChildSpawnDelay:MonoBehaviour
    {
        [SerializeField]
        private GameObject[] childsToDelay;

        private void Start()
        {
            foreach (GameObject go in childsToDelay)
            {
                go.SetActive(false);
            }
            StartCoroutine(Spawner());
        }

        private IEnumerator Spawner()
        {
            foreach (GameObject go in childsToDelay)
            {
                go.SetActive(true);
                // The first entry reappears in Start's own frame, and each later one waits 0.5 to
                // 1 second after the previous one.
                yield return new WaitForSeconds(Random.Range(0.5f, 1f));
            }
        }
    }
