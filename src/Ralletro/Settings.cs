/*
 * Settings read from JSON, plus shared UI colours: a default colour, pure green for completion and
 * mid grey for disabled. Only the instance field is filled from JSON, because JsonUtility does not
 * serialize static fields.
 */
using UnityEngine;

namespace Ralletro
{
    [System.Serializable]
    public class Settings
    {
        public int applicationTargetFrameRate;

        public static readonly Color DEFAULT_COLOR = new Color(0.988235294f, 0.76470588235f, 0.007843138f);
        public static readonly Color COMPLETION_COLOR = new Color(0, 1, 0);
        public static readonly Color DISABLED_COLOR = new Color(0.5f, 0.5f, 0.5f);
    }
}
