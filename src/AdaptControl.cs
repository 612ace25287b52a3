/*
 * Resizes a UI panel once at start so that it keeps the canvas reference aspect ratio along the
 * longer axis. When the screen is more stretched than the reference, the panel grows only a
 * quarter of the way toward the real canvas size, and otherwise it fills the canvas. The canvas is
 * found by name, so a missing object called Canvas makes this throw.
 */
using UnityEngine;
using UnityEngine.UI;

// 适配控制器
public class AdaptControl : MonoBehaviour
{
    // 成员变量
    public GameObject Panel;

    // 初始化
    private void Start()
    {
        // info
        GameObject canvas = GameObject.Find("Canvas");
        Vector2 reference = canvas.GetComponent<CanvasScaler>().referenceResolution;
        Vector2 size_delta = canvas.GetComponent<RectTransform>().sizeDelta;

        // adapt
        if (reference.x < reference.y)
        {
            // Portrait reference on a taller screen takes this branch. For example, a 1080x1920
            // reference (ratio 1.78) on a 1080x2400 canvas (ratio 2.22) lands here.
            if (reference.y / reference.x < size_delta.y / size_delta.x)
            {
                float width = reference.y / reference.x * size_delta.x;
                // Continuing the example: 1920/1080*1080 gives 1920, and 1920+(2400-1920)/4 gives
                // 2040. The value held in width is used as the panel height.
                width = width + (size_delta.y - width) / 4;
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(size_delta.x, width);
                Panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
            else
            {
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(size_delta.x, size_delta.y);
                Panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
        else
        {
            // Landscape mirror of the branch above: x is the stretched axis, and the same quarter
            // step is applied to the panel width.
            if (reference.x / reference.y < size_delta.x / size_delta.y)
            {
                float width = reference.x / reference.y * size_delta.y;
                width = width + (size_delta.x - width) / 4;
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(width, size_delta.y);
                Panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
            else
            {
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(size_delta.x, size_delta.y);
                Panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
    }
}
