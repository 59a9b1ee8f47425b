using DG.Tweening;
using DigitalRuby.RainMaker;
using UnityEngine;

namespace Ralletro.Weather
{
    /// <summary>
    /// Sets fog, skybox, rain intensity and sun intensity from weather presets. Start applies the
    /// initial preset at once. When _randomize is set, every 20 seconds it fades to a preset picked
    /// at random from the pool. The same preset may be picked again.
    /// </summary>
    public class WeatherController : MonoBehaviour
    {
        [SerializeField] private WeatherData _currentWeather;
        [SerializeField] private WeatherData[] _weatherPool;
        [SerializeField] private bool _randomize = false;
        [SerializeField] private Light _sun;

        [SerializeField] private RainScript _rainController;

        private const float _fadeDuration = 10;
        
        private void Start()
        {
            ApplyWeather(_currentWeather);

            // InvokeRepeating finds the method by its name string, so renaming SelectNextWeather
            // stops the cycle. The first change comes 20 s after Start, then one every 20 s.
            if (_randomize)
                InvokeRepeating("SelectNextWeather", 20.0f, 20.0f);
            
        }

        private void ApplyWeather(WeatherData weather)
        {
            _currentWeather = weather;
            RenderSettings.fogColor = _currentWeather.fogColor;
            RenderSettings.fogDensity = _currentWeather.fogIntensity;
            // The skybox is replaced only when the preset has one, and otherwise the current
            // skybox stays.
            if (_currentWeather.skybox)
                RenderSettings.skybox = _currentWeather.skybox;

            _rainController.RainIntensity = _currentWeather.rainAmount;
            _sun.intensity = _currentWeather.sunIntensity;
        }
        
        private void ApplyWeatherWithFade(WeatherData weather)
        {
            _currentWeather = weather;
            // Fog, rain and sun are tweened over 10 s, but the skybox below switches at once.
            DOTween.To(() => RenderSettings.fogColor, x => RenderSettings.fogColor = x, _currentWeather.fogColor, _fadeDuration);
            DOTween.To(() => RenderSettings.fogDensity, x => RenderSettings.fogDensity = x, _currentWeather.fogIntensity, _fadeDuration);
            if (_currentWeather.skybox)
                RenderSettings.skybox = _currentWeather.skybox;

            DOTween.To(() => _rainController.RainIntensity, x => _rainController.RainIntensity = x, _currentWeather.rainAmount, _fadeDuration);
            _sun.DOIntensity(_currentWeather.sunIntensity, _fadeDuration);
        }
        
        private void SelectNextWeather()
        {
            // The integer Random.Range excludes its upper bound, so every pool index, from 0 to
            // Length minus 1, can be picked.
            var randomWeatherIndex = Random.Range( 0, _weatherPool.Length);
            ApplyWeatherWithFade(_weatherPool[randomWeatherIndex]);
        }
    }
}
