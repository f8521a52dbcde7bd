/*
 * Shows the application version in the Text component as "v " plus Application.version, refreshed
 * on each enable; the Text is cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALVANIX
{
    [RequireComponent(typeof(Text))]
    public class GuiVersion : MonoBehaviour
    {
        Text label;

        void Awake()
        {
            label = GetComponent<Text>();
        }

        void OnEnable()
        {
            var text = "v " + Application.version;
            label.text = text;
        }
    }
}
