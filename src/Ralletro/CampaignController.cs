/*
 * Connects CampaignsView to mode changes. The view is visible only in CampaignSelection and hidden
 * from the start. Load and unload switch the view between its board and start states.
 */
using UnityEngine;

namespace Ralletro
{
    public class CampaignController : MonoBehaviour
    {
        private CampaignsView _campaignsView;

        public void Initialize(MainContext context)
        {
            _campaignsView = context.CampaignsView;
            _campaignsView.HideView(); //hide by default
        }
        public void Shutdown()
        {
        }

        public void LoadCampaigns()
        {
            _campaignsView.SwitchToBoard();
        }

        public void UnloadCampaigns()
        {
            _campaignsView.SwitchToStart();
        }
        
        public void OnChangeMode(ApplicationController.ApplicationMode currentMode)
        {
            if(currentMode == ApplicationController.ApplicationMode.CampaignSelection)
            {
                _campaignsView.ShowView();
            }
            else
            {
                _campaignsView.HideView();
            }

            // The campaign table outline is on only in Init and off in every other mode.
            _campaignsView.SetCampaignTableOutline(currentMode == ApplicationController.ApplicationMode.Init);
        }
    }
}
