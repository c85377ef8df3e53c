/*
 * Reads the Data/AudioData text asset from Resources, parses it as a JSON array and turns each
 * element into an AudioData keyed by its ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;

public class AudioDataLoad
{
    public static Dictionary<int, AudioData> LoadAll()
    {
        Dictionary<int, AudioData> configAll = new Dictionary<int, AudioData>();
        TextAsset text = Resources.Load("Data/AudioData") as TextAsset;
        string configText = text.text;
        Debug.Log(text);
		
        JsonData jd = JsonMapper.ToObject(configText);
        // An empty array yields null rather than an empty dictionary, so callers must check for
        // null.
        if (jd.Count <= 0) return null;

        JsonData loadData = null;

        for (int i = 0; i < jd.Count; i++)
        {
            AudioData config = new AudioData();
            loadData = jd[i];
            config.ID = int.Parse(loadData["ID"].ToString());
            config.Index = int.Parse(loadData["Index"].ToString());
            config.Name = loadData["Name"].ToString();
            config.Path = loadData["Path"].ToString();
            config.Resource = loadData["Resource"].ToString();

            // Dictionary.Add throws on a repeated ID, so IDs must be unique.
            configAll.Add(config.ID, config);
        }

        return configAll;
    }
}
