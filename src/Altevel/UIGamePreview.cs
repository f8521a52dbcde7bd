/*
 * Holds per-game data for the games popup: a preview sprite and store identifiers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class UIGamePreview : MonoBehaviour
    {
        public Sprite GameSprite;
        public string BundleId;
        public string AppleId;
    }
}
