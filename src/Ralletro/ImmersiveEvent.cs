using UnityEngine;

namespace Ralletro
{
	/// <summary>
	/// - each event must have a sphere collider to validate immersive event
	/// - each event has a date and a hour
	/// - each event may have a tooltip
	/// </summary>

	[RequireComponent(typeof(SphereCollider))]
	public class ImmersiveEvent : MonoBehaviour
	{
		[SerializeField] private ImmersiveSequenceController _immsersiveController;
		
		[SerializeField] private string _date = "";
		[SerializeField] private string _hours = "";

		[SerializeField] private Tooltip _tooltip;

		bool _unlocked = false;
		bool _started = false;
		bool _ended = false;

		public string Date => _date;
		public string Hours => _hours;
		public bool EventEnded => _ended;

		public Tooltip Tooltip => _tooltip;
		
		/// <summary>
		/// Starts at most once, only after UnlockEvent, and only for a collider tagged "Player".
		/// </summary>
		protected virtual void OnTriggerEnter(Collider other)
		{
			if (_unlocked && !_started && other.CompareTag("Player"))
				StartEvent();
		}

		protected virtual void StartEvent()
		{
			_started = true;
		}

		/// <summary>
		/// The tooltip is completed, then the controller advances, then the event is marked ended.
		/// Nothing here prevents a second call, so callers that may repeat check EventEnded first.
		/// </summary>
		protected virtual void EndEvent()
		{
			if(_tooltip != null)
				_tooltip.Complete();
			_immsersiveController.NextEvent();
			_ended = true;
		}

		/// <summary>
		/// The highlight goes through the tooltip only, so this does nothing when there is no
		/// tooltip.
		/// </summary>
		public void SetCurrentEvent(bool isCurrentEvent)
		{
			if(_tooltip != null)
				_tooltip.SetTarget(isCurrentEvent);
		}

		public void UnlockEvent()
		{
			_unlocked = true;
		}
	}
}
