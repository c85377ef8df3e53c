// Stand-in for the game's Android activity (billing and ad SDK stand-in): the Java methods PlatformUtil calls by name.
using System.Globalization;
using UnityEngine;

namespace Android
{
    public class UnityPlayerActivity
    {
        public static UnityPlayerActivity Current { get; } = new UnityPlayerActivity();

        private static void Log(string text)
        {
            Debug.Log("[Android] " + text);
        }

        private static void Reply(string message)
        {
            EngineLoop.UnitySendMessage("GameSdkManager", "SDKCallBack", message);
        }

        public void nativeShare(string content, string filePath)
        {
            Log("nativeShare " + content + " " + filePath);
        }

        public void onRestoreIAP(string id)
        {
            Log("onRestoreIAP " + id + " unpaid");
        }

        public void onBuyGoods(string id, double price, int product)
        {
            Log("onBuyGoods " + id + " " + price.ToString(CultureInfo.InvariantCulture) + " " + product + " unpaid");
        }

        public void onPurchase(string id, double price)
        {
            Log("onPurchase " + id + " " + price.ToString(CultureInfo.InvariantCulture) + " unpaid");
        }

        public void setTdEvent(string id)
        {
            Log("setTdEvent " + id);
        }

        public void setTdLevel(int level)
        {
            Log("setTdLevel " + level);
        }

        public void closeAdBanner()
        {
            Log("closeAdBanner");
        }

        public void showRewardedVideo(string type, string adId)
        {
            Log("showRewardedVideo " + type + " " + adId);
            Reply("Rewarded 1 " + type);
        }

        public void showInterstitial(string adId)
        {
            Log("showInterstitial " + adId);
        }

        public void OpenNum()
        {
            Log("OpenNum");
        }

        public void showElect(int x, int y, int w, int h)
        {
            Log("showElect " + x + " " + y + " " + w + " " + h);
        }

        public void closeElect()
        {
            Log("closeElect");
        }

        public void showToast(string text)
        {
            Log("showToast " + text);
        }
    }
}
