/*
 * Builds a lazily created, shared table of player level rows from the "Data/LevelDate" text
 * resource. Each line holds five comma-separated integers and is stored by its level. For example,
 * the line "3,2,7,10,1" becomes ID 3, Index 2, Level 7, LevelUpNum 10 and Ads 1, filed under key
 * 7.
 */
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class PlayerDefs
{
    private static PlayerDefs _instance;

    private Dictionary<int, PlayerDef> playerDict = new Dictionary<int, PlayerDef>();

    public static PlayerDefs Instance
    {
        get { return _instance != null ? _instance : _instance = new PlayerDefs(); }
    }

    public PlayerDefs()
    {
        TextAsset text = Resources.Load<TextAsset>("Data/LevelDate");

        string str = Encoding.Default.GetString(text.bytes);

        string[] arr = str.Split('\n');
        for (int i = 0, count = arr.Length; i < count; ++i)
        {
            string[] arr2 = arr[i].Split(',');
            int length = arr2.Length;
            int index = 0;
            // Lines with any other field count are skipped silently.
            if ( length== 5)
            {
                // An empty first field ends parsing for the whole file, so no later rows are
                // loaded.
                if (string.IsNullOrEmpty(arr2[index]))
                {

                    return;
                }
                
                // A non-numeric field throws FormatException out of the constructor.
                int id = int.Parse(arr2[index++]);
                int indexs = int.Parse(arr2[index++]);
                int level = int.Parse(arr2[index++]);
                int up = int.Parse(arr2[index++]);
                int ads = int.Parse(arr2[index++]);

                PlayerDef chrDef = new PlayerDef
                {
                    ID = id,
                    Index = indexs,
                    Level = level,
                    LevelUpNum = up,
                    Ads = ads,
                };

                // A repeated level throws ArgumentException, because Dictionary.Add rejects
                // duplicate keys.
                playerDict.Add(level, chrDef);
            }
        }
    }

    public PlayerDef GetPlayerDefByLevel(int level)
    {
            PlayerDef def;
            if (playerDict.TryGetValue(level, out def)) { return def; }
        
            return null;
    }

}
