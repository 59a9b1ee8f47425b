/*
 * An immersive event that starts the ship's launching animation and hides the sea door and guide
 * arrow. It calls EndEvent by name 65 seconds later so the sequence moves on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ralletro
{
    public class LaunchingEvent : ImmersiveEvent
    {
        [SerializeField] private Animator _ralletroAnimator;
        [SerializeField] private GameObject _portSeaDoor;
        [SerializeField] private GameObject _arrowTooltip;
        
        protected override void StartEvent()
        {
            base.StartEvent();
            _ralletroAnimator.SetTrigger("Launching");
            _portSeaDoor.SetActive(false);
            _arrowTooltip.SetActive(false);
            
            Invoke("EndEvent", 65);
        }
    }
}
