/*
 * An immersive event that, once started, triggers the ceremony animation and plays its audio
 * source. It calls EndEvent after 30 seconds, which advances the sequence. CharacterAnimStart and
 * CharacterAnimStop turn the flag holder's HoldFlag state and the rope animation on or off
 * together.
 */
using Ralletro.Utils;
using UnityEngine;

namespace Ralletro
{
    public class ColorCeremony : ImmersiveEvent
    {
        [SerializeField] private AudioSource _marseillaiseSource;
        [SerializeField] private Animator _animator;
        [SerializeField] private Animator _flagHolder;
        [SerializeField] private BasicWater _ropeAnimator;

        protected override void StartEvent()
        {
            base.StartEvent();

            // Invoke finds the method by name on this component, so the EndEvent name must stay
            // unchanged. The delay is fixed and does not depend on the audio length.
            Invoke("EndEvent", 30);
            
            _animator.SetTrigger("StartEvent");
            _marseillaiseSource.Play();
        }

        private void CharacterAnimStart()
        {
            _flagHolder.SetBool("HoldFlag", true);
            _ropeAnimator.enabled = true;
        }
        private void CharacterAnimStop()
        {
            _flagHolder.SetBool("HoldFlag", false);
            _ropeAnimator.enabled = false;
        }
    }
}
