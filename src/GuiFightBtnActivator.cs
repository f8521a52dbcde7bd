/*
 * Keeps the button clickable only while the scene's ship field reports that every ship is placed,
 * re-checking each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Altevel;
using TALVANIX;

[RequireComponent(typeof(Button))]
public class GuiFightBtnActivator : MonoBehaviour {
    private Button btn;
    private SBField field;

    private void Awake() {
        btn = GetComponent<Button>();
        field = FindObjectOfType<SBField>();
    }

    private void Update() {
        btn.interactable = field.IsAllShipsPlaced;
    }
}
