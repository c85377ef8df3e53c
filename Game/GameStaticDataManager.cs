/*
 * Static cache of audio records filled by LoadData. Both lookups return null until LoadData has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameStaticDataManager : MonoBehaviour{

    public static Dictionary<int, AudioData> audioDataDic;
    
    public static void LoadData()
    {
        audioDataDic = AudioDataLoad.LoadAll();
    }

    /// <summary>
    /// Direct lookup by key. A missing id gives null instead of throwing.
    /// </summary>
    public static AudioData GetAudioDataBaseID(int _id)
    {
        if(audioDataDic==null || !audioDataDic.ContainsKey(_id))
        {
            return null;
        }
        return audioDataDic[_id];
    }

    /// <summary>
    /// Linear scan comparing Index on each entry. It returns the first match in dictionary
    /// enumeration order, or null.
    /// </summary>
    public static AudioData GetAudioDataBaseIndex(int _index)
    {
        if(audioDataDic==null)
        {
            return null;
        }
        AudioData audioData = null;
        foreach(int id in audioDataDic.Keys)
        {
            audioData = audioDataDic[id];
            if(audioData.Index==_index)
            {
                return audioData;
            }
        }
        return null;
    }
}
