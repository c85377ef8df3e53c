/*
 * Registry of live TimeReckon timers, keyed by a name prefixed with "Timer For ". Each create call
 * builds a new GameObject carrying a TimeReckon and records it. Timers remove their own entries
 * through RemoveTimeReckon when StopTimer runs.
 */
using UnityEngine;
using System.Collections.Generic;

//计时器管理器
public class TimeReckonManager :Singleton<TimeReckonManager>
{

    //计时器池
    private Dictionary<string, TimeReckon> reckonDic = new Dictionary<string, TimeReckon>();


    /// <summary>
    /// An existing timer under the same name is stopped first, which removes its entry, so the Add
    /// below does not hit a duplicate key.
    /// </summary>
    public TimeReckon CreateTimeReckon(string _reckonName,GameObject _target)
    {
        string finalReckonName = "Timer For " + _reckonName;
        GameObject obj = new GameObject(finalReckonName);
        TimeReckon NewReckon = obj.AddComponent<TimeReckon>();
        NewReckon.target = _target;
        NewReckon.ReckonName = finalReckonName;
        if(reckonDic.ContainsKey(finalReckonName))
        {
            reckonDic[finalReckonName].StopTimer();
        }
        reckonDic.Add(finalReckonName, NewReckon);
        return NewReckon;
    }

    /// <summary>
    /// Keeps existing timers and finds a free name by appending a counter. For example, with "Timer
    /// For Page" taken, it tries "Timer For Page0", then "Timer For Page1" and so on.
    /// </summary>
    public TimeReckon CreateTimeReckon(GameObject _target)
    {
        string finalReckonName = "Timer For " + _target.name;
        int suffix = 0;
        while(reckonDic.ContainsKey(finalReckonName))
        {
            finalReckonName = string.Format("Timer For {0}{1}", _target.name, suffix);
            suffix++;
        }

        GameObject obj = new GameObject(finalReckonName);
        TimeReckon NewReckon = obj.AddComponent<TimeReckon>();
        NewReckon.target = _target;
        NewReckon.ReckonName = finalReckonName;
        reckonDic.Add(finalReckonName, NewReckon);
        return NewReckon;
    }

    #region 根据info查找Timereckon
    /// <summary>
    /// Adds the same prefix used at creation; returns null when no timer is registered under it.
    /// </summary>
    public TimeReckon GetTimeReckonBaseName(string _reckonName)
    {
        string _finalReckonName = "Timer For " + _reckonName;
        if(!reckonDic.ContainsKey(_finalReckonName))
        {
            return null;
        }
        return reckonDic[_finalReckonName];
    }
    #endregion

    #region 清理TimeReckon
    public void ClearTimeReckon()
    {
        // Iterates over a copy because each StopTimer removes its own entry, which would break
        // enumeration of the live dictionary.
        foreach(TimeReckon reckon in new List<TimeReckon>(reckonDic.Values))
        {
            reckon.StopTimer();
        }
    }
    #endregion
    #region 移除TimeReckon
    /// <summary>
    /// 在TimeReckon内部进行移除
    /// </summary>

    public void RemoveTimeReckon(string _name)
    {
        // Called from TimeReckon.StopTimer; removing an absent name does nothing.
        reckonDic.Remove(_name);
    }
    #endregion
}
