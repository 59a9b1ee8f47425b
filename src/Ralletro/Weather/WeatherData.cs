using UnityEngine;

namespace Ralletro.Weather
{
    /// <summary>
    /// One weather: fog, optional skybox, rain and sun. A null skybox keeps the current one.
    /// </summary>
    [CreateAssetMenu(fileName = "Weather", menuName = "Ralletro/Weather", order = 1)]
    public class WeatherData : ScriptableObject
    {
        public Color fogColor;
        public float fogIntensity;
        public Material skybox;
        public float rainAmount;
        public float sunIntensity;
    }
}
