/*
 * Counts whole seconds down on a coroutine. StartTimer stops any earlier run, sets the remaining
 * time, and calls update once per second before each tick, then finish when the count reaches
 * zero. RestTime reads the seconds left.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

// 倒计时器
public class DownTimer : MonoBehaviour
{
    // 成员变量
    private int _rest_time;
    private Coroutine _coroutine;

    // 剩余时间(秒)
    public int RestTime
    {
        get { return _rest_time; }
    }

    // 开始计时(每秒回调update，结束回调finish)
    public void StartTimer(int time, UnityAction update, UnityAction finish)
    {
        StopTimer();
        _rest_time = time;
        _coroutine = StartCoroutine(TimerThread(update, finish));
    }

    // 停止计时
    public void StopTimer()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }

    // 计时循环
    private IEnumerator TimerThread(UnityAction update, UnityAction finish)
    {
        // With time 3, update sees 3, 2 and 1 remaining, then finish follows after about three
        // seconds; with 0 or less, update never runs.
        while (_rest_time > 0)
        {
            if (update != null)
            {
                update();
            }
            yield return new WaitForSeconds(1);
            _rest_time--;
        }
        // Cleared before finish, so a finish callback that calls StartTimer or StopTimer does not
        // stop this ending coroutine.
        _coroutine = null;
        if (finish != null)
        {
            finish();
        }
    }
}
