/*
 * Each time the help panel is enabled, it moves Content back to world y zero, keeping x and z.
 */
using UnityEngine;

public class HelpContentController : MonoBehaviour
{
    public GameObject Content;

    private void OnEnable()
    {
        var position = Content.transform.position;
        position.y = 0f;
        Content.transform.position = position;
    }
}
