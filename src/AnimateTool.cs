/*
 * Static DOTween helpers that pop a transform in or out by tweening its scale linearly. ScaleShow
 * activates the object before growing it to 1. ScaleHide shrinks it and deactivates it only when
 * the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

// 动画工具
public class AnimateTool
{
	// 缩放显示
	public static void ScaleShow(Transform form, float time, float scale)
	{
		form.localScale = new Vector3(scale, scale, 1);
		form.gameObject.SetActive(true);
		Tweener t = form.DOScale(1f, time);
		t.SetEase(Ease.Linear);
		t.onComplete = delegate ()
		{
		};
	}

	// 缩放隐藏
	public static void ScaleHide(Transform form, float time, float scale)
	{
		form.localScale = new Vector3(1, 1, 1);
		Tweener t = form.DOScale(scale, time);
		t.SetEase(Ease.Linear);
		t.onComplete = delegate ()
		{
			form.gameObject.SetActive(false);
		};
	}
}
