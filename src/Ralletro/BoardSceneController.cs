/*
 * Gives board scene scripts access to the shared label popup controller and to the technical board
 * view's camera target description. Both references are resolved from the "ApplicationContext"
 * object.
 */
using UnityEngine;

namespace Ralletro
{
    public class BoardSceneController : MonoBehaviour
    {
        private TechnicalBoardView _technicalBoardView;

        private LabelPopupController _labelPopupController;
        public LabelPopupController LabelPopupController => _labelPopupController;

        /// <summary>
        /// Because this runs in Start rather than Awake, LabelPopupController is still null during
        /// other scripts' Awake. NarrativeTrackController checks for that null.
        /// </summary>
        private void Start()
        {
            MainContext context = GameObject.Find("ApplicationContext").GetComponent<MainContext>();
            Initialize(context);
        }

        public void Initialize(MainContext context)
        {
            _labelPopupController = context.LabelPopupController;
            _technicalBoardView = context.TechnicalBoardView;
            
            Debug.Log("BoardScene initialized!");
        }

        public void DisplayInfo(CameraTargetAnchorData data, bool withCloseButton = false)
        {
            _technicalBoardView.ShowCameraTargetDescription(data, withCloseButton);
        }
        public void HideInfo()
        {
            _technicalBoardView.HideCameraTargetDescription();
        }
    }
}
