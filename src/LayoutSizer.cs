/*
 * Each frame, in edit mode too, sizes this layout rect along its layout axis to the sum of the
 * preferred sizes of LayoutElements on it and its active descendants, keeping the other axis
 * unchanged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutGroup))]
public class LayoutSizer : MonoBehaviour
{
    private bool isVertical;

    public void Start()
    {
        var vg = GetComponent<VerticalLayoutGroup>();
        // Only a VerticalLayoutGroup counts as vertical, so any other layout group is summed by
        // width; this is decided once at Start.
        isVertical = vg != null;
    }

    private void Update()
    {
        var elements = GetComponentsInChildren<LayoutElement>();
        var size = isVertical ? elements.Sum(x => x.preferredHeight) : elements.Sum(x => x.preferredWidth);

        var rt = (RectTransform)transform;
        rt.sizeDelta = isVertical ? new Vector2(rt.sizeDelta.x, size) : new Vector2(size, rt.sizeDelta.y);
    }
}
