/*
 * Bridges game calls to the Android activity: a lazily created singleton looks up the current
 * Unity activity once on Android, and most public methods pass their arguments to a named Java
 * method on it. Instance() fills the shared static activity reference, so it must run before any
 * forwarding method. Sharing saves the texture as a PNG file and passes that file's path along
 * with the text.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.IO;

public class PlatformUtil
{
    /// <summary>
    /// Activity taken from the Unity player class; set only inside Instance() and only on Android.
    /// </summary>
    private static AndroidJavaObject _jobj;
    private static PlatformUtil _instance;
    /// <summary>
    /// Private, so Instance() is the only way to get an object.
    /// </summary>
    private PlatformUtil()
    {
    }

    public static PlatformUtil Instance()
    {
        if (_instance == null)
        {
			_instance = new PlatformUtil();

			if (Application.platform == RuntimePlatform.Android) {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _jobj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        return _instance;
    }

    public void OnNativeShare(string _content, Texture2D _texture2D)
    {
        //分享截图
        byte[] bytes = _texture2D.EncodeToPNG();
        // The file name is fixed, so each share overwrites the previous screenshot.
        string filePath = Application.persistentDataPath + "/ZombieRush.png";

        File.WriteAllBytes(filePath, bytes);

        // The Java side gets the text and a file path, not the image bytes.
        _jobj.Call("nativeShare", _content, filePath);


    }

	public void OnStarAppraise()
	{

	}

	public void OnShowRanking()
	{

	}

    public void OnUploadScore(int _score, int level)
    {
       
    }

	public void OnRestoreIAP(string _id)
	{
		_jobj.Call("onRestoreIAP",_id);
	}

	public void OnBuyGoogs(string _id, double _price, int _product)
	{
		_jobj.Call ("onBuyGoods", _id, _price, _product);
	}

	public void OnPurchase(string _id, double _price)
	{
		_jobj.Call ("onPurchase", _id, _price);
	}

	public void OnTDEvent(string _id)
	{
		_jobj.Call ("setTdEvent", _id);
	}

	public void OnTDLevel(int _level)
	{
		_jobj.Call("setTdLevel", _level);
	}

	//show Ad
	public void OnShowAdBanner(string _adid)
	{
		
	}

	public void OnCloseAdBanner()
	{
		_jobj.Call ("closeAdBanner");
	}


	public void OnShowAdRewarded(string _type, string _adid)
	{
		_jobj.Call("showRewardedVideo", _type, _adid);
	}

	public void OnShowAdInterstitial(string _adid)
	{
		_jobj.Call("showInterstitial", _adid);
	}

	public void OpenNum()
	{
		_jobj.Call("OpenNum");
	}


	public void OnShowElect (int x, int y, int w, int h)
	{
		_jobj.Call ("showElect",x,y,w,h);
	}

	public void OnCloseElect()
	{
		_jobj.Call ("closeElect");
	}

	public void OnGoAppStore()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.torvedor.SquareBlocks");
	}
		
	public void OnShowToast()
	{
		_jobj.Call("showToast","this is unity");
	}

	public void OnShowISRewarded(string _type)
	{

	}
}
