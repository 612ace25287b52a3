/*
 * Pulses an object's scale between MinScale and MaxScale while OpenState is on; setting OpenState
 * either way restarts the time and returns the scale to 1.
 */
using UnityEngine;

// 缩放动画(开启时循环缩放提示)
public class ScaleAnimate : MonoBehaviour
{
    public float MinScale = 0.9f;   //最小缩放
    public float MaxScale = 1.1f;   //最大缩放
    public float Speed = 0.4f;      //每秒缩放量

    private bool _open_state;       //开启状态
    private float _time;            //动画时间

    // 开启状态(关闭时恢复原大小)
    public bool OpenState
    {
        get { return _open_state; }
        set
        {
            _open_state = value;
            _time = 0;
            transform.localScale = new Vector3(1, 1, 1);
        }
    }

    private void Update()
    {
        if (!_open_state)
        {
            return;
        }

        _time += Time.deltaTime;
        // With the defaults the range is 0.2 and the speed 0.4, so the scale goes from 0.9 to 1.1
        // in 0.5 s and back in another 0.5 s.
        float scale = MinScale + Mathf.PingPong(_time * Speed, MaxScale - MinScale);
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
