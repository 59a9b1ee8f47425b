/*
 * A tooltip that loads its image set into the shared carousel when clicked and then marks itself
 * completed. Unlike ClickableObject, it does not check whether the pointer is over UI.
 */
using UnityEngine;

namespace Ralletro
{
    public class ClickableTooltip : Tooltip
    {
        [SerializeField] ImageCarousselData _data;

        private ImageCarousselController _carousselController;

        private void Awake()
        {
            MainContext mainContext = GameObject.Find("ApplicationContext").GetComponent<MainContext>();
            _carousselController = mainContext.ImageCarousselController;
        }

        private void OnMouseDown()
        {
            _carousselController.LoadData(_data);
            
            Complete();
        }
    }
}
