/*
 * Raises onBoardCompleted with its scene index on Awake, so the scene holding it counts as
 * completed as soon as it loads.
 */
using UnityEngine;

namespace Ralletro
{
    public class BoardProgressionAutoController : MonoBehaviour
    {
        [SerializeField] private int _sceneIndex;

        private void Awake()
        {
            GameObject.Find("ApplicationContext").GetComponent<MainContext>().ApplicationController.onBoardCompleted?.Invoke(_sceneIndex);
            print("call");
        }
    }
}
