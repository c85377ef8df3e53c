/*
 * Captures part of the rendered screen into a Texture2D and hands it to a callback. Both Shoot
 * overloads start a coroutine that waits for WaitForEndOfFrame, so ReadPixels reads the finished
 * frame. Rectangles are in screen pixels from the bottom-left corner. Each capture replaces the
 * texture held in t.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


public class TakePhoto : Singleton<TakePhoto>
{
    private Texture2D t;

    public void Shoot(float _capx, float _capy, int _capWidth, int _capHeight, Action<Texture2D> _callback)
    {
        StartCoroutine(GetScreenTexture(_capx, _capy, _capWidth, _capHeight, _callback));
    }

    public void Shoot(RectTransform _target, Camera _targetCamera, Action<Texture2D> _callback)
    {
        StartCoroutine(GetScreenTexture(_target, _targetCamera, _callback));
    }

    IEnumerator GetScreenTexture(RectTransform _target, Camera _targetCamera, Action<Texture2D> _callback)
    {
        //截图区域  
        int capwidth = Screen.width;
        int capheight = Screen.width;
        // The capture is centred on the target's screen position. For example, with a screen width
        // of 1080 and the target at (540, 960), the origin becomes (0, 420).
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, _target.position);
        //截图中心点：目标的屏幕位置  
        float capx = screenPos.x;
        float capy = screenPos.y;

        capx -= capwidth / 2;
        capy -= capheight / 2;
        //截图保存的坐标起始点  
        yield return new WaitForEndOfFrame();
        t = new Texture2D(capwidth, capwidth, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(capx, capy, capwidth, capheight), 0, 0, false);
        // Compress(false) converts the texture to a compressed format, and Apply then uploads it
        // before the callback receives it.
        t.Compress(false);
        t.Apply();

        if (_callback != null) { _callback(t); }
    }

    IEnumerator GetScreenTexture(float _capx, float _capy, int _capWidth, int _capHeight,Action<Texture2D> _callback)
    {
        yield return new WaitForEndOfFrame();
        t = new Texture2D(_capWidth, _capHeight, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(_capx, _capy, _capWidth, _capHeight), 0, 0, false);
        t.Compress(false);
        t.Apply();

        if (_callback != null) { _callback(t); }
    }
}
