/*
 * Forwards header updates to HeaderView: the application label, the campaign and board names, and
 * the board text color. On each mode change it picks the label for that mode. Initialize must run
 * before any other call.
 */
using UnityEngine;

namespace Ralletro
{
    public class HeaderController : MonoBehaviour
    {
        private HeaderView _headerView;

        public void Initialize(MainContext context)
        {
            _headerView = context.HeaderView;
        }

        public void SetHeaderLabel(HeaderView.HeaderInfoLabel infoLabel)
        {
            _headerView.DisplayApplicationName(infoLabel);
        }

        public void SetHeaderBoardTextColor(Color color)
        {
            _headerView.SetBoardTextColor(color);
        }

        public void SetHeaderCampaignText(string campaignName)
        {
            _headerView.SetCampaignName(campaignName);
        }

        public void SetHeaderBoardText(string text)
        {
            _headerView.SetBoardName(text);
        }

        public void Clear()
        {
            _headerView.ResetView();
        }

        public void OnChangeMode(ApplicationController.ApplicationMode currentMode)
        {
            // Init, CampaignSelection and BoardSelection each have their own label. Every other
            // mode, which means InBoard, shows no label.
            if (currentMode == ApplicationController.ApplicationMode.Init)
            {
                SetHeaderLabel(HeaderView.HeaderInfoLabel.Default);
            }
            else if (currentMode == ApplicationController.ApplicationMode.CampaignSelection)
            {
                SetHeaderLabel(HeaderView.HeaderInfoLabel.CampaignSelection);
            }
            else if (currentMode == ApplicationController.ApplicationMode.BoardSelection)
            {
                SetHeaderLabel(HeaderView.HeaderInfoLabel.BoardSelection);
            }
            else
            {
                SetHeaderLabel(HeaderView.HeaderInfoLabel.None);
            }
            
            // The back button is hidden only in Init, where GoBack would have no earlier mode to
            // return to.
            _headerView.EnableBackButton(currentMode != ApplicationController.ApplicationMode.Init);
        }
    }
}
