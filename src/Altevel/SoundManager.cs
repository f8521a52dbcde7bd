/*
 * Singleton holding the hit, miss and destroy audio sources that PlayerComponent.Shoot plays.
 */
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    public class SoundManager : Singleton<SoundManager>
    {
        public AudioSource HitSound;

        public AudioSource MissSound;

        public AudioSource DestroySound;
    }
}
