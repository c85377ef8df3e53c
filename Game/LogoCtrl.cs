/*
 * Runs a logo splash screen, then loads scene build index 1. Awake finds the "Background" and
 * "Logo" child Images. Start tints the background and animates the template logo. It then clones
 * the template once per LogoData entry, and the clones share the same animation settings. Update
 * counts elapsed time and switches scenes once the animation time is reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LogoCtrl : MonoBehaviour {

    private Image  logoBg;
    private Image logoImge;

    public List<LogoData> logoDatas;

    public Color bgColor = Color.white;

    public LogoAnimationData logoAnimationData;

    private float curTimes;
    private float targetTimes;

    private void Awake()
    {
        // Both children must exist with Image components, or the lookups throw before Start runs.
        logoBg = transform.Find("Background").GetComponent<Image>();
        logoImge = transform.Find("Logo").GetComponent<Image>();
    }

    private void Start()
    {
        logoBg.color = bgColor;

        if(logoAnimationData.isUseColor)
        {
            logoImge.color = logoAnimationData.startColor;
            logoImge.DOColor(logoAnimationData.endColor, logoAnimationData.animationTimes);
        }
        if(logoAnimationData.isUseMove)
        {
            logoImge.transform.localPosition = logoAnimationData.startPosition;
            logoImge.transform.DOLocalMove (logoAnimationData.endPosition,logoAnimationData.animationTimes);
        }
        if(logoAnimationData.isUseScale)
        {
            logoImge.transform.localScale  = logoAnimationData.startScale;
            logoImge.transform.DOScale(logoAnimationData.endScale,logoAnimationData.animationTimes);
        }

        // Each clone copies the template's current state, then takes its own sprite, colour,
        // position and size.
        for (int i = 0; i < logoDatas.Count; i++)
        {
            GameObject obj = Instantiate(logoImge.gameObject, transform);
            Image img = obj.GetComponent<Image>();
            img.sprite = logoDatas[i].logo;
            img.color = logoDatas[i].logoColor;
            if (logoDatas[i].isUsePosition)
            {
                obj.transform.localPosition = logoDatas[i].logoPosition;
            }
            // With isNativeSize on, the sprite's own pixel size is used and logoSize is ignored.
            if(logoDatas[i].isNativeSize)
            {
                img.SetNativeSize();
            }
            else
            {
                (img.transform as RectTransform).sizeDelta =   logoDatas[i].logoSize;
            }

            // When enabled, the shared animation values override the per-logo colour and position
            // set above. For example, with isUseColor on, startColor replaces logoColor as the
            // clone's first colour.
            if (logoAnimationData.isUseColor)
            {
                img.color = logoAnimationData.startColor;
                img.DOColor(logoAnimationData.endColor, logoAnimationData.animationTimes);
            }
            if (logoAnimationData.isUseMove)
            {
                img.transform.localPosition = logoAnimationData.startPosition;
                img.transform.DOLocalMove(logoAnimationData.endPosition, logoAnimationData.animationTimes);
            }
            if (logoAnimationData.isUseScale)
            {
                img.transform.localScale = logoAnimationData.startScale;
                img.transform.DOScale(logoAnimationData.endScale, logoAnimationData.animationTimes);
            }

        }
        // A non-positive duration falls back to one second. For example, animationTimes 0 makes
        // targetTimes 1, so the scene loads after about a second.
        targetTimes = logoAnimationData.animationTimes;
        if(logoAnimationData.animationTimes<=0)
        {
            targetTimes = 1f;
        }

    }

    private void Update()
    {
        curTimes += Time.deltaTime;
        // The time uses Time.deltaTime, so it follows Time.timeScale.
        if(curTimes>=targetTimes)
        {
            SceneManager.LoadScene(1);
        }
    }

}

[System.Serializable]
public class LogoData
{

    public Sprite logo;

    public Color logoColor = Color.white;

    public bool isUsePosition;

    public Vector2 logoPosition = Vector2.zero;

    /// <summary>
    /// Defaults to native size, so logoSize only matters when this is cleared.
    /// </summary>
    public bool isNativeSize = true;

    public Vector2 logoSize = Vector2.zero;

}


[System.Serializable]
public  class LogoAnimationData
{

    /// <summary>
    /// Serves both as the duration of every logo tween and as the wait before the scene change.
    /// </summary>
    public float animationTimes;

    public bool isUseColor;
    public bool isUseMove;
    public Vector2 startPosition;
    public Vector2 endPosition;

    public bool isUseScale;

    public Color startColor = Color.white;
    public Color endColor = Color.white;

    public Vector2 startScale = Vector2.one;
    public Vector2 endScale = Vector2.one;

}
