/*
 * Single-use timer component. A public starter stores a delay or count, adds the callback and
 * launches the matching coroutine by its string name. When that coroutine finishes it calls
 * onComplete only if target is still set, waits one more frame, then calls StopTimer. StopTimer
 * unregisters the timer from TimeReckonManager and destroys the timer's own GameObject, so each
 * instance runs once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//计时器
public class TimeReckon : MonoBehaviour {

    //当前计时回调
    public delegate void CallBack();
    //回调触发
    public CallBack onComplete;

    /// <summary>
    /// Fired after each interval by the repeating timer.
    /// </summary>
    public CallBack onPreMoment;

    //计时器对象
    public GameObject target;
    //计时器名字
    public string ReckonName;

    //计时参数
    public object parameter;
    /// <summary>
    /// Seconds left, reduced by deltaTime every frame.
    /// </summary>
    protected float _time = 0;
    protected int _framerCount = 0;
    /// <summary>
    /// Repeats left; _countIndex counts repeats already done and is exposed through countIndex.
    /// </summary>
    protected int _countRemainder = 0;
    protected int _countIndex = 0;
    protected float _callBackInterval = 0;

    protected CallBack onStart;

    #region 协同计时开启
    /// <summary>
    /// The do-while always waits at least one frame, even when _time starts at zero. For example,
    /// 0.5 s at 60 fps ends after about 30 frames.
    /// </summary>
    protected IEnumerator StartTimerForSecond()
    {
        do
        {
            _time -= Time.deltaTime;
            yield return null;
        } while (_time > 0);

        if (target != null && onComplete != null)
        {
            onComplete();
            //触发结束事件后销毁计时器
        }
        yield return null;
        StopTimer();
    }
    protected IEnumerator StartTimerForFrame()
    {
        do
        {
            // A count of zero or one still waits exactly one frame.
            _framerCount--;
            yield return null;
        } while (_framerCount > 0);

        if (target != null && onComplete != null)
        {
            onComplete();
            //触发结束事件后销毁计时器
        }
        yield return null;
        StopTimer();
    }

    public int countIndex
    {
        get { return _countIndex; }
    }

    /// <summary>
    /// Each pass waits the interval, then updates both counters and fires onPreMoment. With count 3
    /// and interval 1, it fires at about 1, 2 and 3 s and then calls onComplete. A count of 0 still
    /// runs one pass.
    /// </summary>
    protected IEnumerator StartTimerForPreMoment()
    {
        do
        {
            yield return new WaitForSeconds(_callBackInterval);
            _countRemainder--;
            _countIndex++;
            if(target!=null&&onPreMoment!=null)
            {
                onPreMoment();
            }
        }
        while (_countRemainder > 0);

        if (target != null && onComplete != null)
        {
            onComplete();
            //触发结束事件后销毁计时器
        }
        yield return null;
        StopTimer();
    }

    /// <summary>
    /// Unity calls Start before the first frame update. A callback registered by
    /// StartTimerLaterInStart runs here and the timer is removed at once; otherwise nothing happens
    /// and any coroutine keeps going.
    /// </summary>
    protected void Start()
    {
        if (target != null && onStart != null)
        {
            onStart();
            StopTimer();
        }
    }

    protected IEnumerator StartForEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        if (target != null && onComplete != null)
        {
            onComplete();
            //触发结束事件后销毁计时器
        }
        yield return null;
        StopTimer();
    }
    #endregion

    #region 开始计时模块
    public void StartTimerForSecond(float time, CallBack onComplete)
    {
        _time = time;
        this.onComplete += onComplete;
        // The string must match the parameterless coroutine name; renaming either breaks the link
        // without a compile error.
        StartCoroutine("StartTimerForSecond");
    }
    public void StartTimerForFrame(int framerCount, CallBack onComplete)
    {
        _framerCount = framerCount;
        this.onComplete += onComplete;
        StartCoroutine("StartTimerForFrame");
    }
    public void StartTimerForPreMoment(int count,float callBackInterval,CallBack onPreMoment,CallBack onComplete)
    {
        _countRemainder = count;
        _countIndex = 0;
        _callBackInterval = callBackInterval;
        if(onPreMoment!=null)
        {
            this.onPreMoment += onPreMoment;
        }
        if(onComplete!=null)
        {
            this.onComplete += onComplete;
        }
        StartCoroutine("StartTimerForPreMoment");
    }

    public void StartTimerLaterInStart(CallBack callBack)
    {
        onStart += callBack;
    }

    public void StartForEndOfFrame(CallBack onComplete)
    {
        // Unlike the other starters, this assigns onComplete, replacing earlier callbacks instead
        // of adding to them.
        this.onComplete = onComplete;
        StartCoroutine("StartForEndOfFrame");
    }
    #endregion

    //停止计时
    public void StopTimer()
    {
        // Coroutines stop before the entry is removed and the object destroyed, so no further step
        // runs for a removed timer.
        StopAllCoroutines();
        Singleton<TimeReckonManager>.Instance.RemoveTimeReckon(ReckonName);
        Destroy(this.gameObject);
    }
}
