/*
 * Plays fixed interface clips through one AudioSource. Each method uses PlayOneShot, so calls
 * overlap instead of cutting each other off.
 */
using UnityEngine;

namespace Ralletro
{
	public class SoundService : MonoBehaviour
	{
		[SerializeField] private AudioSource _source;
		[SerializeField] private AudioClip _paperSound;
		[SerializeField] private AudioClip _paperSound2;
		[SerializeField] private AudioClip _footstepSequence;
		[SerializeField] private AudioClip _backButtonSound;
		[SerializeField] private AudioClip _settingButtonSound;
		[SerializeField] private AudioClip _fullscreenButtonSound;
		
		public void Initialize()
		{	
		}

		public void PlayPaperSound()
		{
			_source.PlayOneShot(_paperSound);
		}
		
		public void PlayOtherPaperSound()
		{
			_source.PlayOneShot(_paperSound2);
		}

		public void PlayFootstepSequence()
		{
			_source.PlayOneShot(_footstepSequence);
		}
		
		public void PlayBackButtonSound()
		{
			_source.PlayOneShot(_backButtonSound);
		}
		
		public void PlaySettingButtonSound()
		{
			_source.PlayOneShot(_settingButtonSound);
		}

		public void PlayFullscreenButtonSound()
		{
			_source.PlayOneShot(_fullscreenButtonSound);
		}
	}
}
