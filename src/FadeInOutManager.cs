/*
 * Fades a full-screen Image between the colours of a list: FadeFromTo waits its delay, blends
 * from one listed colour to another over fadeTime and then calls back. It runs on real time, so a
 * paused game still fades.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOutManager : MonoBehaviour
{
    private static FadeInOutManager instance;
    public static FadeInOutManager Instance => instance;

    public Image fadeImage;
    public Color[] fadeColors;
    [SerializeField] float fadeTime = 0.5f;

    private Coroutine fadeCor;

    private void Awake()
    {
        instance = this;
    }

    public void FadeFromTo(int fromIndex, int toIndex, Action callback, float delay)
    {
        if (fadeCor != null)
            StopCoroutine(fadeCor);
        fadeCor = StartCoroutine(IeFade(fadeColors[fromIndex], fadeColors[toIndex], callback, delay));
    }

    IEnumerator IeFade(Color from, Color to, Action callback, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        for (float nowTime = 0; nowTime < fadeTime; nowTime += Time.unscaledDeltaTime)
        {
            fadeImage.color = Color.Lerp(from, to, nowTime / fadeTime);
            yield return null;
        }
        fadeImage.color = to;
        fadeCor = null;
        callback?.Invoke();
    }
}
