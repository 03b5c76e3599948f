/*
 * Shows damage numbers and short state words (such as "slow") at a world position, reusing a
 * fixed set of Text objects in turn; each one hides itself after showTime. The effects switch
 * tells units whether to spawn hit effects at all.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DamageUiManager : MonoBehaviour
{
    private static DamageUiManager instance;
    public static DamageUiManager Instance => instance;

    public Text[] damageTexts;
    [SerializeField] float showTime = 0.5f;
    [SerializeField] bool isNeedToShowDamageEffect = true;

    private Coroutine[] hideCors;
    private int nextIndex;

    public bool IsNeedToShowDamageEffect => isNeedToShowDamageEffect;

    private void Awake()
    {
        instance = this;
        hideCors = new Coroutine[damageTexts.Length];
    }

    public void ShowDamageUI(double damage, Vector3 pos)
    {
        ShowTextUI(StringNumber.ToStringInt(damage), pos);
    }

    /// <summary>
    /// Takes the oldest text, so with more hits than texts the earliest number is cut short.
    /// </summary>
    public void ShowTextUI(string msg, Vector3 pos)
    {
        int index = nextIndex;
        nextIndex = (nextIndex + 1) % damageTexts.Length;

        if (hideCors[index] != null)
            StopCoroutine(hideCors[index]);
        Text text = damageTexts[index];
        text.text = msg;
        text.transform.position = pos;
        text.gameObject.SetActive(true);
        hideCors[index] = StartCoroutine(IeHide(index));
    }

    IEnumerator IeHide(int index)
    {
        yield return new WaitForSeconds(showTime);
        damageTexts[index].gameObject.SetActive(false);
        hideCors[index] = null;
    }
}
