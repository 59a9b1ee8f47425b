/*
 * A Completable shown as a billboard icon, with a separate arrow object that marks it as the
 * current target.
 */
using UnityEngine;

namespace Ralletro
{
    public class Tooltip : Completable
    {
        [SerializeField] private GameObject _targetArrow;

        public void DisplayIcon(bool display)
        {
            _billboardRenderer.enabled = display;
        }

        public void SetTarget(bool isTarget)
        {
            _targetArrow.SetActive(isTarget);
        }
    }
}
