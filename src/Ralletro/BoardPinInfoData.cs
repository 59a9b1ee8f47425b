/*
 * An editor-created asset holding the title, multiline description and illustration shown by a
 * board info pin.
 */
using UnityEngine;

namespace Ralletro
{
    [CreateAssetMenu(fileName = "Pin", menuName = "Ralletro/PinInfoData", order = 1)]
    public class BoardPinInfoData : ScriptableObject
    {
        public string pinTitle;
        [TextArea]
        public string pinDescription;
        public Sprite pinIllust;
    }
}
