/*
 * Base for player input sources: caches the owning PlayerComponent, and while IsEnabled is false
 * AimingCell reads as null, clearing it, and ignores writes.
 */
using Altevel;
using UnityEngine;

public abstract class InputModule : MonoBehaviour {
    private PlayerComponent player;
    private Cell2D aimingCell;

    public abstract bool IsAiming { get; }

    public bool IsEnabled = true;

    public PlayerComponent Player {
        get {
            return TALVANIX.Extensions.GetComponent<PlayerComponent>(this, ref player);
        }
    }

    public Cell2D AimingCell {
        get {
            if (!IsEnabled) {
                aimingCell = null;
            }
            return aimingCell;
        }
        set {
            if (!IsEnabled) {
                return;
            }
            aimingCell = value;
        }
    }
}
