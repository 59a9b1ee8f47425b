/*
 * Shows a title, text and illustration in a popup that its close button hides. It starts hidden,
 * and OpenPinDescription fills the fields and then shows it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
    public class InfoPinDescriptionView : View
    {
        [SerializeField] private Text _title;
        [SerializeField] private Text _content;
        [SerializeField] private Image _illust;
        [SerializeField] private Button _closeButton;
        
        public void Initialize(MainContext context)
        {
            _closeButton.onClick.AddListener(() =>
            {
                HideView();
            });
            
            ResetView();
        }

        public void OpenPinDescription(string title, string content, Sprite illust)
        {
            _title.text = title;
            _content.text = content;
            _illust.sprite = illust;
            ShowView();
        }

        public override void ResetView()
        {
            HideView();
        }
    }
}
