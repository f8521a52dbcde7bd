/*
 * Each frame, in edit mode too, sets this object's LayoutElement preferred height to the Panel's
 * height plus Offset; the LayoutElement must already be present at Start.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GuiLayoutFitter : MonoBehaviour
{
    public RectTransform Panel;
    public float Offset;

    private LayoutElement element;

    private void Start()
    {
        element = GetComponent<LayoutElement>();
    }

    public void Update()
    {
        element.preferredHeight = Offset + Panel.sizeDelta.y;
    }
}
