/*
 * Resizes this UI rectangle every frame, in edit mode too, to wrap its direct children. On each
 * axis it takes either the largest child size or the sum over active children. It blends that from
 * the first child's size by Amount and adds Offset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class GuiChildSizeFitter : MonoBehaviour
{
    [Range(0, 1)]
    public float Amount = 1;

    public Vector2 Offset = new Vector2(10, 10);
    public bool SumX;
    public bool SumY;
    protected RectTransform thisRect;

    private List<RectTransform> childs;

    private void Start()
    {
        thisRect = transform as RectTransform;
        // The child list is captured once here, so children added or removed later are never
        // measured, and nothing happens in Update until Start has run.
        childs = GetChilds();
    }

    protected virtual void Update()
    {
        if ((childs == null)
            || (childs.Count == 0))
        {
            return;
        }

        var originalSize = childs[0].sizeDelta;

        var maxX = SumX ? childs.Where(z => z.gameObject.activeSelf).Sum(x => x.sizeDelta.x) : childs.Max(x => x.sizeDelta.x);
        var maxY = SumY ? childs.Where(z => z.gameObject.activeSelf).Sum(x => x.sizeDelta.y) : childs.Max(x => x.sizeDelta.y);

        // Example: first child 100 wide, widest child 300 and Amount 0.5 give 100 + 200 × 0.5 =
        // 200, and an Offset of 10 makes 210.
        var result = new Vector2(originalSize.x + (maxX - originalSize.x) * Amount, originalSize.y + (maxY - originalSize.y) * Amount);

        thisRect.sizeDelta = result + Offset;
    }

    private List<RectTransform> GetChilds()
    {
        var result = new List<RectTransform>();
        for (var i = 0; i < thisRect.childCount; i++)
        {
            result.Add(thisRect.GetChild(i) as RectTransform);
        }
        return result;
    }
}
