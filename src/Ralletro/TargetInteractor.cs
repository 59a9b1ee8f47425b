/*
 * On each left mouse release that is not over UI, casts a ray from the main camera through the
 * cursor. The nearest hit tagged "CameraTarget" hides the board info, shows the target's data if
 * it has any, and marks the target completed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ralletro
{
    public class TargetInteractor : MonoBehaviour
    {
        [SerializeField] private BoardSceneController _boardSceneController;

        private void Update()
        {
            // Checked before the button so that UI clicks never reach scene targets.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
                
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit[] hits;
                // RaycastAll does not sort hits by distance, so they are sorted nearest first.
                hits = Physics.RaycastAll(ray);
                System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));

                // Untagged colliders in front are skipped, so a target behind other geometry can
                // still be picked; only the first tagged hit is used.
                for (int i = 0; i < hits.Length; i++)
                {
                    RaycastHit hit = hits[i];

                    if (hit.collider.CompareTag("CameraTarget"))
                    {
                        // Any collider tagged CameraTarget must carry a CameraTargetAnchor
                        // component.
                        CameraTargetAnchor target = hit.collider.GetComponent<CameraTargetAnchor>();
                        // Hidden before showing, so even a target without data closes the previous
                        // panel.
                        _boardSceneController.HideInfo();
                        if (target.data != null)
                            _boardSceneController.DisplayInfo(target.data, true);
                        target.Complete();
                        break;
                    }
                }
            }
        }
    }
}
