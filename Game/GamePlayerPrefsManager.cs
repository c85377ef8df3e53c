/*
 * Keeps all save data as one JSON object held in a static field and mirrored to PlayerPrefs under
 * the SaveData key. Init fills defaults and then overlays whatever was saved, so it must run
 * before any getter. Every setter and delete rewrites the whole object to PlayerPrefs at once.
 * Getters return 0, an empty string or null for keys that were never stored. The constants below
 * are the key names used in that object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;


public class GamePlayerPrefsManager : Singleton<GamePlayerPrefsManager>
{
    public const string SaveDataKey = "SaveData";

    public const string FirstLogin = "FirstLogin";

    public const string FirstDelete = "FirstDelete";

    public const string FirstRepeal = "FirstRepeal";

    public const string FirstDrawCard = "FirstDrawCard";

    public const string FirstMerge1024 = "FirstMerge1024";

    public const string FirstStarEffect = "FirstStarEffect";

    public const string FirstReplace = "FirstReplace";


    public const string FirstPlay = "FirstPlay";

    public const string FirstLevel = "FirstLevel";
    
    public const string PlayerScore = "PlayerScore";

    public const string PlayerMaxScore = "PlayerMaxScore";

    public const string PlayerStarNum = "PlayerStarNum";

    public const string PlayerReplaceNum = "PlayerReplaceNum";

    public const string PlayerDeleteNum = "PlayerDeleteNum";

    public const string PlayerRepealNum = "PlayerRepealNum";

    public const string LevelNum = "LevelNum";

    public const string TotalPoints = "TotalPoints";
    
    public const string PlayerInfoValue1 = "PlayerInfoValue1";
    public const string PlayerInfoValue2 = "PlayerInfoValue2";
    public const string PlayerInfoValue3 = "PlayerInfoValue3";
    public const string PlayerInfoValue4 = "PlayerInfoValue4";
    
    public const string playerInfoTheFirst = "playerInfoTheFirst";
    /// <summary>
    /// The stored key is PlayerInfoBottom, which differs from the field's name.
    /// </summary>
    public const string playerInfoTheSecond = "PlayerInfoBottom";

    public const string PlayerInfoType1 = "PlayerInfoType1";
    public const string PlayerInfoType2 = "PlayerInfoType2";
    public const string PlayerInfoType3 = "PlayerInfoType3";
    public const string PlayerInfoType4 = "PlayerInfoType4";
    
    public const string PlayerInfoIndex1 = "PlayerInfoIndex1";
    public const string PlayerInfoIndex2 = "PlayerInfoIndex2";
    public const string PlayerInfoIndex3 = "PlayerInfoIndex3";
    public const string PlayerInfoIndex4 = "PlayerInfoIndex4";
    
    public const string NullInfo = "NullInfo";

    public const string isTeaching = "isTeaching";

    public const string SoundOpen = "SoundOpen";

    public const string MusicOpen = "MusicOpen";

    public const string ShockOpen = "ShockOpen";

    public const string NotAds = "NotAds";

    /// <summary>
    /// This is null until Init runs, and every other method assumes it exists.
    /// </summary>
    private static JsonData jsonData;
   
    public void Init()
    {
        // First-use flags, LevelNum and the four item counts start at 1, while the scores and
        // TotalPoints start at 0. Keys such as NotAds or the PlayerInfo arrays get no default, so
        // they read as 0 or null until saved.
        jsonData = new JsonData();
        jsonData[FirstLogin] = 1;
        
        jsonData[FirstLevel] = 1;

        jsonData[FirstDelete] = 1;
        
        jsonData[FirstRepeal] = 1;
        
        jsonData[FirstDrawCard] = 1;
        
        jsonData[FirstMerge1024] = 1;
        
        jsonData[FirstStarEffect] = 1;
        
        jsonData[FirstReplace] = 1;
        
        jsonData[FirstPlay] = 1;
        
        jsonData[LevelNum] = 1;
        
        jsonData[TotalPoints]=0;
        
         jsonData[NullInfo] = 1;
         
         jsonData[isTeaching] = 1;

         jsonData[PlayerScore] = 0;
         jsonData[PlayerMaxScore] = 0;
         jsonData[PlayerStarNum] = 1;
         jsonData[PlayerReplaceNum] = 1;
         jsonData[PlayerDeleteNum] = 1;
         jsonData[PlayerRepealNum] = 1;
         jsonData[SoundOpen] = 1;
         jsonData[MusicOpen] = 1;
         jsonData[ShockOpen] = 1;
         
        
        // Runs after the defaults so saved values override them, while keys missing from the save
        // keep their default.
        this.GetJsonData();
    }

    private void GetJsonData()
    {
        if (!PlayerPrefs.HasKey(SaveDataKey))
        {
           
            
            // A fresh install writes the defaults out at once, so the key exists on the next
            // launch.
            this.SaveData();

            return;
        }
        
        string jsonStr = PlayerPrefs.GetString(SaveDataKey);
        JsonData savedData = JsonMapper.ToObject(jsonStr);
        Debug.Log(jsonStr);
        // Copies key by key, so a saved {"LevelNum":3} changes only LevelNum to 3 and leaves every
        // other default in place.
        foreach (string key in savedData.Keys)
        {
            jsonData[key] = savedData[key];
        }

        // Written back so the stored object also holds any default keys the save lacked.
        this.SaveData();
    }

    private void SaveData()
    {
        // Serializes the whole object each time, so the cost grows with the number of keys.
        PlayerPrefs.SetString(SaveDataKey, jsonData.ToJson());
    }

    private bool Detection(string _key)
    {
        if (jsonData.Keys.Contains(_key))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces the key with a new JSON array of the list's values, and SetJsonType makes an empty
    /// list still store an empty array.
    /// </summary>
    public void PlayerInfoValueData(List<int> list, string PlayerInfoValue)
    {


        jsonData[PlayerInfoValue] = new JsonData();
        jsonData[PlayerInfoValue].SetJsonType(JsonType.Array);
        for (var i = 0; i < list.Count; i++)
        {
            jsonData[PlayerInfoValue].Add(list[i]);
        }

        this.SaveData();


    }
      public void PlayerInfoValueData1(List<int> list, string PlayerInfoValue)
    {

        jsonData[PlayerInfoValue] = new JsonData();
        jsonData[PlayerInfoValue].SetJsonType(JsonType.Array);
        for (var i = 0; i < list.Count; i++)
        {
            jsonData[PlayerInfoValue].Add(list[i]);
        }

        this.SaveData();


    }
    
    /// <summary>
    /// Stores each CardType as its underlying int, so an enum member with value 2 is saved as 2.
    /// </summary>
    public void PlayerInfoValueData1(List<CardType> list, string PlayerInfoValue)
    {

        jsonData[PlayerInfoValue] = new JsonData();
        jsonData[PlayerInfoValue].SetJsonType(JsonType.Array);
        for (var i = 0; i < list.Count; i++)
        {
            jsonData[PlayerInfoValue].Add((int)list[i]);
        }

        this.SaveData();


    }

    public void SaveData(string _key, int _value)
    {
        jsonData[_key] = _value;
        this.SaveData();
    }

    public void SaveData(string _key, float _value)
    {
        jsonData[_key] = _value;
        this.SaveData();
    }

    public void SaveData(string _key, string _value)
    {
        jsonData[_key] = _value;
        this.SaveData();
    }

    /// <summary>
    /// Parses the stored value's text form, so the key must hold a number, and a missing key gives
    /// 0.
    /// </summary>
    public int GetIntData(string _key)
    {
        if (!this.Detection(_key))
        {
            return 0;
        }

        return int.Parse(jsonData[_key].ToString());
    }
     public int GetlongData(string _key)
    {
        if (!this.Detection(_key))
        {
            return 0;
        }

        return int.Parse(jsonData[_key].ToString());
    }

    public float GetFloatData(string _key)
    {
        if (!this.Detection(_key))
        {
            return 0;
        }

        return float.Parse(jsonData[_key].ToString());
    }

    public string GetStringData(string _key)
    {
        if (!this.Detection(_key))
        {
            return string.Empty;
        }

        return jsonData[_key].ToString();
    }

    /// <summary>
    /// A missing key gives null, which is what GameDataManager's jd fields hold before any array is
    /// saved.
    /// </summary>
    public JsonData GetData(string _key)
    {
        if (!this.Detection(_key))
        {
            return null;
        }

        return jsonData[_key];
    }

    /// <summary>
    /// Removes one key by building a new object from all the others and then saving it. A missing
    /// key is left alone and nothing is written.
    /// </summary>
    public void DelectData(string _key)
    {
        if (!this.Detection(_key))
        {
            return;
        }

        JsonData jd = new JsonData();
        foreach (var key in jsonData.Keys)
        {
            if (key == _key)
            {
                continue;
            }

            jd[key] = jsonData[key];
        }

        jsonData = jd;
        this.SaveData();
    }

    /// <summary>
    /// Clears all four PlayerInfoValue arrays, and DelectData saves after each one.
    /// </summary>
    public void Delete()
    {
        DelectData(PlayerInfoValue1);
        DelectData(PlayerInfoValue2);
        DelectData(PlayerInfoValue3);
        DelectData(PlayerInfoValue4);

    }

    /// <summary>
    /// Maps 1 to 4 onto PlayerInfoValue1 to PlayerInfoValue4, and any other value is only logged.
    /// </summary>
    public void BoomDelete(int i)
    {
        UnityEngine.Debug.Log(i);
        if (i == 1)
            DelectData(PlayerInfoValue1);
        if (i == 2)
            DelectData(PlayerInfoValue2);
        if (i == 3)
            DelectData(PlayerInfoValue3);
        if (i == 4)
            DelectData(PlayerInfoValue4);
    }
}
