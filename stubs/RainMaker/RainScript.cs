// Stand-in for the RainMaker asset's RainScript (DigitalRuby.RainMaker): holds the intensity the scripts set; no rain is drawn.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript : MonoBehaviour
    {
        public float RainIntensity;
    }
}
