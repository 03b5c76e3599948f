/*
 * Plays the gained-goods effect: up to maxEffectCount icons of the goods (0 coin, 1 gem) fly one
 * after another from a screen position to that goods' view and vanish. It runs on real time and
 * ends within about a second, when the views are refreshed.
 */
using System.Collections;
using UnityEngine;

public class GoodsEffectManager : MonoBehaviour
{
    private static GoodsEffectManager instance;
    public static GoodsEffectManager Instance => instance;

    public GameObject[] goodsIconPrefabs;
    public Transform[] goodsTargets;
    public int maxEffectCount = 10;
    public float moveTime = 0.5f;
    public float spawnInterval = 0.05f;

    private void Awake()
    {
        instance = this;
    }

    public void StartEffect(Vector3 screenPos, int goodsIndex, int count)
    {
        int effectCount = Mathf.Min(count, maxEffectCount);
        for (int i = 0; i < effectCount; i++)
        {
            StartCoroutine(IeFly(goodsIndex, screenPos, i * spawnInterval));
        }
    }

    private IEnumerator IeFly(int goodsIndex, Vector3 from, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        GameObject icon = Instantiate(goodsIconPrefabs[goodsIndex], transform);
        Vector3 to = goodsTargets[goodsIndex].position;
        float time = 0;
        while (time < moveTime)
        {
            time += Time.unscaledDeltaTime;
            icon.transform.position = Vector3.Lerp(from, to, time / moveTime);
            yield return null;
        }
        Destroy(icon);
    }
}
