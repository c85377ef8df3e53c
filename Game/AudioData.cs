/*
 * Plain record that AudioDataLoad fills from each audio JSON entry.
 */
using System.IO;
using UnityEngine;

using LitJson;

public class AudioData
{
    public int ID;
    public int Index;
    public string Name;
    public string Path;
    public string Resource;
}
