/*
 * Cycles a single Image through a list of sprites, raising and then lowering each sprite's alpha,
 * while the component is enabled. OnEnable starts the coroutine and OnDisable stops it, so
 * enabling the component again restarts from the first sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 单张图片控制
public class ImageControl : MonoBehaviour
{
    public Image ShowImage;
    public Sprite[] ShowSprites;

    /// <summary>
    /// Kept so that OnDisable can stop exactly the coroutine that OnEnable started.
    /// </summary>
    private Coroutine _show_coroutine;  // 展示协程

    private void Awake()
    {
        _show_coroutine = null;
    }

    // 入口函数
    private void Update()
    {
    }

    // 开启图片滚动
    private void OnEnable()
    {
        _show_coroutine = StartCoroutine(LoopShow());
    }

    // 关闭图片滚动
    private void OnDisable()
    {
        if(_show_coroutine != null)
        {
            StopCoroutine(_show_coroutine);
            _show_coroutine = null;
        }
    }

    // 图片滚动
    private IEnumerator LoopShow()
    {
        // Alpha starts at 0.4, rises by 0.01 thirty times to 0.7, then falls back to 0.4; at 0.1 s
        // per step, each sprite shows for about 6 s.
        float start_a = 0.4f;
        Color color = new Color(1.0f, 1.0f, 1.0f, start_a);

        while (true)
        {
            for (int index = 0; index < ShowSprites.Length; ++index)
            {
                ShowImage.sprite = ShowSprites[index];

                for (int times = 0; times < 30; ++times)
                {
                    // The same color value carries over between sprites, so each sprite starts at
                    // the alpha where the previous one ended.
                    color.a += 0.01f;

                    ShowImage.color = color;

                    yield return new WaitForSeconds(0.1f);
                }

                for (int times = 0; times < 30; ++times)
                {
                    color.a -= 0.01f;

                    ShowImage.color = color;

                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }
}
