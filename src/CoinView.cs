/*
 * Animates a coin or gem label toward a new total over half a second, shortened by StringNumber.
 * Meanwhile the parent pops to 1.05 scale and eases back toward 1. SetCoinView stops any running
 * animation first, so the newest total wins. nowValue keeps the last shown number, so the next
 * count starts from there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinView : MonoBehaviour {
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private RectTransform parentRectTrs;

    private float nowValue = 0;
    private double nowUnit = 1;

    private void OnValidate()
    {
        // In the editor, the label's parent becomes the scaled rect if none was assigned.
        if (coinText != null && parentRectTrs == null)
        {
            parentRectTrs = coinText.transform.parent.GetComponent<RectTransform>();
        }
    }

    public float ViewSize
    {
        set
        {
            parentRectTrs.localScale = Vector3.one * value;
        }
        get
        {
            return coinText.rectTransform.localScale.x;
        }
    }


    void SetGoodsText(string goodsStr)
    {
        coinText.text = goodsStr;
    }

    public void SetCoinView(double goalValue, int changeSoundIndex)
    {
        StopAllCoroutines();
        StartCoroutine(IeCoinSetter(goalValue, changeSoundIndex));
    }

    IEnumerator IeCoinSetter(double goalValue, int changeSoundIndex)
    {
        //숫자 문자열로 바꾸는 코드
        int dividedCnt;
        float intGoalValue = StringNumber.ToFloat(goalValue, out dividedCnt);
        // nowValue was counted in the last goal's units; bring it into this goal's units.
        double unit = intGoalValue > 0 ? goalValue / intGoalValue : 1;
        nowValue = (float)(nowValue * nowUnit / unit);
        nowUnit = unit;


        float nowTime = 0;
        float maxTime = 0.5F;

        float nowScale = 1;
        float smalledScale = 1.05F;
        float lastScale = 1;

        nowScale = smalledScale;
        ViewSize = nowScale;

        int changeCount = 0;

        // nowTime / maxTime reaches at least 1 on the last pass, so that Lerp lands exactly on the
        // goal.
        while (nowTime < maxTime)
        {
            nowTime += Time.deltaTime;
            nowValue = Mathf.Lerp(nowValue, intGoalValue, nowTime / maxTime);
            SetGoodsText(StringNumber.StringNumberFormat(nowValue, dividedCnt));

            ++changeCount;
            nowScale = Mathf.Lerp(nowScale, lastScale, nowTime / maxTime);

            ViewSize = nowScale;
            yield return null;
        }

        // Every frame and this final text use the goal's division count, so nowValue is counted in
        // the goal's units and gets the goal's suffix.
        SetGoodsText(StringNumber.StringNumberFormat(intGoalValue, dividedCnt));
        ViewSize = nowScale;
    }
}
