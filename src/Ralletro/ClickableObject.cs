/*
 * Opens this object's image set in the shared ImageCarousselController on a click that is not over
 * UI. Awake takes the controller from the MainContext on the object named "ApplicationContext",
 * which must exist by then.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ralletro
{
	public class ClickableObject : MonoBehaviour
	{
		[SerializeField] private ImageCarousselData _data;

		private ImageCarousselController _carousselController;

		private void Awake()
		{
			MainContext mainContext = GameObject.Find("ApplicationContext").GetComponent<MainContext>();
			_carousselController = mainContext.ImageCarousselController;
		}

		private void OnMouseDown()
		{
			if (!EventSystem.current.IsPointerOverGameObject())
			{
				_carousselController.LoadData(_data);
			}
		}
	}
}
