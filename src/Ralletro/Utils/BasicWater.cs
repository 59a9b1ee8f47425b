using UnityEngine;

namespace Ralletro.Utils
{
    /// <summary>
    /// Scrolls a renderer's texture to animate water. Start takes the renderer's material, which in
    /// Unity is a per-renderer instance. Update then moves its main texture offset by _scrollDir
    /// per second. With a direction of (0.1, 0), the offset x grows by 1 every 10 seconds.
    /// </summary>
    public class BasicWater : MonoBehaviour
    {
        [SerializeField] private Vector2 _scrollDir;
        [SerializeField] private Renderer _renderer;

        private Material _material;

        private void Start()
        {
            _material = _renderer.material;
        }

        private void Update()
        {
            _material.mainTextureOffset += Time.deltaTime * _scrollDir;
        }
    }
}
