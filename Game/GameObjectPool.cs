/*
 * Recycles card objects through a static dictionary of inactive instances keyed by name. Get and
 * Get2 take the first pooled object under prefabName plus (Clone), or instantiate the Resources
 * prefab under the given parent when none is pooled. Return and Return1 deactivate an object and
 * file it under Card/ plus its name. For a prefab at Card/X, Unity names the instance X(Clone), so
 * Return stores it under Card/X(Clone), the same key Get looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameObjectPool 
{    
    private static GameObjectPool instance;

    public static GameObjectPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObjectPool();
                
                // The pool is static, so creating the first instance also drops anything stored
                // before.
                pool.Clear();
            }
            return instance;
        }
    }

    public void Reset()
    {
        // Only drops the references, so the pooled objects stay in the scene, inactive.
        pool.Clear();
    }

    private static Dictionary<string, ArrayList> pool = new Dictionary<string, ArrayList>();

    public static GameObject Get(string prefabName, GameObject obj)
    {
        string key = prefabName + "(Clone)";
        GameObject o;
        if (pool.ContainsKey(key) && pool[key].Count > 0)
        {
            ArrayList objs = pool[key];
            o = objs[0] as GameObject;
            objs.Remove(o);
            // Reused objects are moved back to the parent's origin, while fresh ones take the
            // prefab's position relative to the parent.
            o.transform.localPosition=new Vector3(0,0,0);
            o.SetActive(true);
            
        }
        else
        {
            o = GameObject.Instantiate(Resources.Load(prefabName),obj.transform) as GameObject;
            
         
        }
        return o;
    }
    
    public static GameObject Get2(string prefabName, GameObject obj,Vector3 position, Quaternion rotation)
    {
        string key = prefabName + "(Clone)";
        GameObject o;
        if (pool.ContainsKey(key) && pool[key].Count > 0)
        {
            ArrayList objs = pool[key];
            o = objs[0] as GameObject;
            objs.Remove(o);           
            o.SetActive(true);
            o.transform.position = position;
            o.transform.rotation=rotation;

        }
        else
        {
            o = GameObject.Instantiate(Resources.Load(prefabName),position,rotation,obj.transform) as GameObject;         
           
        }
        
        return o;
    }

    public static GameObject Return(GameObject o)
    {
        
        string key = "Card/" + o.name;
        if (pool.ContainsKey(key))
        {
            ArrayList objs = pool[key];
            objs.Add(o);
        }
        else
        {
            pool[key] = new ArrayList() {o};
        }
        o.SetActive(false);
        // Alpha 0 leaves the child Image transparent when the object is next taken out.
        o.transform.Find("Image").GetComponent<Image>().color = new Color(255,255,255,0);
        // Reparented under the card parent so pooled objects gather in one place.
        o.transform.SetParent(CardManager.CardParent.transform);
        return o;
    }
    
    public static GameObject Return1(GameObject o)
    {
        string key = "Card/" + o.name;
        if (pool.ContainsKey(key))
        {
            ArrayList objs = pool[key];
            objs.Add(o);
        }
        else
        {
            pool[key] = new ArrayList() {o};
        }
        o.SetActive(false);
        o.GetComponent<Text>().color = new Color(1,1,1,1);
        o.transform.SetParent(GameParentManager.CardParent.transform);

        return o;
    }
    
    
    
}
