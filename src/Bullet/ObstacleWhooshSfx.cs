using UnityEngine;

namespace Bullet
{
    /// <summary>
    /// Holds an obstacle's looping whoosh; the bullet mutes it when it crashes into the obstacle.
    /// </summary>
    public class ObstacleWhooshSfx : MonoBehaviour
    {
        [SerializeField] private AudioSource _audioSource;

        public void Mute()
        {
            _audioSource.mute = true;
        }
    }
}
