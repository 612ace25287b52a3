/*
 * Lays out a vertical list whose children are reused and created on demand from a Resources
 * prefab. LoadData lets a caller-supplied handler fill items and report the item count and their
 * total height, then hides unused children. It then sizes the list to at least its parent's height
 * and shifts it by half the overflow.
 */
using TribeMaster.Base;
using UnityEngine;
using UnityEngine.UI;

public class ListControl : MonoBehaviour
{
    public float Spacing;

    // 隐藏所有子对象
    public void HideChild()
    {
        for(int i = 0; i < this.gameObject.transform.childCount; ++i)
        {
            this.gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    // 获得子对象
    public Transform GetChild(int index, string prefab)
    {
        Transform child;

        // A new instance is added as the last child, so the caller must ask for indices in order
        // for the new child to end up at the requested index.
        if (index >= this.gameObject.transform.childCount)
        {
            GameObject asset = Resources.Load(prefab) as GameObject;
            GameObject instance = GameObject.Instantiate(asset);

            child = instance.transform;

            // 设置列表是父对象
            child.SetParent(this.gameObject.transform);

            // 列表项大小不变
            child.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            child = this.gameObject.transform.GetChild(index);
        }

        return child;
    }

    // 加载数据
    public void LoadData(OnListLoad handle)
    {
        int cur_count = 0;
        float tmp_height = 0;
        Transform child = null;
        RectTransform rect_trans = this.gameObject.GetComponent<RectTransform>();
        float min_height = this.gameObject.transform.parent.GetComponent<RectTransform>().sizeDelta.y;

        // The handler reports through its ref arguments how many children it used and the sum of
        // their heights.
        handle(ref cur_count, ref tmp_height);

        // Adds one Spacing per used item; for example, 3 items of 100 with Spacing 10 give 330.
        tmp_height += cur_count * Spacing;

        // Hides leftover children from an earlier, longer load so they do not show below the new
        // items.
        for(int i = cur_count; i < this.gameObject.transform.childCount; ++i)
        {
            child = this.gameObject.transform.GetChild(i);
            child.gameObject.SetActive(false);
        }

        // The list is never shorter than its parent's height.
        if(min_height > tmp_height)
        {
            tmp_height = min_height;
        }

        rect_trans.sizeDelta = new Vector2(rect_trans.sizeDelta.x, tmp_height);

        // Moves the list by half the difference; for example, a parent of 400 and content of 600
        // give y = -100, and content that fits gives 0.
        this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, (min_height - tmp_height) / 2, this.gameObject.transform.localPosition.z);
    }
}
