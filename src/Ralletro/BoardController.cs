/*
 * Sits between ApplicationController and the board views. It forwards load, unload and return
 * requests to BoardsView. On each mode change it shows the technical board view only in InBoard
 * and the board list only in BoardSelection. Initialize must run first, because every method uses
 * the views it takes from the context.
 */
using UnityEngine;

namespace Ralletro
{
    public class BoardController : MonoBehaviour
    {
        private BoardsView _boardsView;
        private TechnicalBoardView _technicalBoardView;
        private InfoPinDescriptionView _infoPinDescriptionView;

        public void Initialize(MainContext context)
        {
            _technicalBoardView = context.TechnicalBoardView;
            _boardsView = context.BoardsView;
            _infoPinDescriptionView = context.InfoPinDescriptionView;
        }
        public void Shutdown()
        {
            
        }

        public void LoadBoardView(CampaignData campaign)
        {
            _boardsView.LoadCampaignBoards(campaign);
        }
        public void UnloadBoardView()
        {
            _boardsView.UnloadCampaignBoards();
        }

        public void ReturnToBoard()
        {
            _boardsView.ReturnToBoard();
        }
        
        public void OnChangeMode(ApplicationController.ApplicationMode currentMode)
        {
            // Each view is explicitly shown or hidden on every change, so no view is left visible
            // from the previous mode.
            if(currentMode == ApplicationController.ApplicationMode.InBoard)
            {
                _technicalBoardView.ShowView();
            }
            else
            {
                _technicalBoardView.HideView();
            }
            
            if(currentMode == ApplicationController.ApplicationMode.BoardSelection)
            {
                _boardsView.ShowView();
            }
            else
            {
                _boardsView.HideView();
            }

            // Entering Init also resets the board list and the info pin description, clearing
            // state left from earlier navigation.
            if (currentMode == ApplicationController.ApplicationMode.Init)
            {
                _boardsView.ResetView();
                _infoPinDescriptionView.ResetView();
            }
        }
    }
}
