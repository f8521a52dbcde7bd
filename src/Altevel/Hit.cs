/*
 * On creation the device vibrates unless the stored VibraOff flag is set. HitAC returns a child
 * Animator, found through a helper that takes the hitAC field by reference.
 */
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    public class Hit : MonoBehaviour
    {
        public Animator HitAC {
            get {
                return this.GetComponentInChildren (ref this.hitAC);
            }
        }

        private Animator hitAC;

        protected virtual void Awake ()
        {
            if (!EncryptedPrefs.GetBool ("VibraOff"))
            {
                Handheld.Vibrate ();
            }
        }
    }
}
