/*
 * Shortens large numbers for display: it divides by 1000 for English or 10000 otherwise, counts
 * the divisions and appends the matching unit suffix. The language is read from User.language once
 * and cached in index, so every method here uses the same base. The count from ToFloat is what
 * StringNumberFormat turns into a suffix.
 */
using UnityEngine;
using AlsaVo;

public class StringNumber
{
    private static readonly string[] numTailsEng = { "", "k", "m", "b", "t", "p", "e", "z", "a", "c", "d", "f", "g", "h", "i" };
    private static readonly string[] numTailsKor = { "", "만", "억", "조", "경", "해", "자", "양", "구", "간", "정" };
    private const string numberForm = "{0}{1}";
    private const string numberStringFormat = "0.#";
    private static readonly int[] dividedByK = { 1000, 10000 };
    private static readonly double[] multiByKRevers = { 0.001, 0.0001 };
    private static int index = -1;

    private static int Index
    {
        get
        {
            if (index == -1)
            {
                // English gives 0 (base 1000); any other language gives 1 (base 10000).
                index = User.language.Equals(SystemLanguage.English.ToString()) ? 0 : 1;
            }
            return index;
        }
    }

    public static float ToFloat(double value, out int dividedCnt)
    {
        int dividedCount = 0;
        double floatValue = value;

        // For example, English 1,234,567 becomes 1234.567, then 1.234567, with a count of 2.
        while (floatValue >= dividedByK[Index])
        {
            floatValue *= multiByKRevers[Index];
            dividedCount++;
        }

        dividedCnt = dividedCount;
        return (float)floatValue;
    }

    public static float ToFloat(double value)
    {
        double floatValue = value;

        // The +1 also divides values just below the base: 999.5 becomes 0.9995.
        while (floatValue + 1 >= dividedByK[Index])
        {
            floatValue *= multiByKRevers[Index];
        }

        return (float)floatValue;
    }

    public static int ToInt(double value)
    {
        double floatValue = value;

        while (floatValue >= dividedByK[Index])
        {
            floatValue *= multiByKRevers[Index];
        }

        return (int)floatValue;
    }

    public static string ToStringInt(double value, out float resultNum)
    {
        int index = 0;
        resultNum = ToFloat(value, out index);

        return StringNumberFormat(resultNum, index);
    }

    public static string ToStringInt(double value)
    {
        int index = 0;
        return StringNumberFormat(ToFloat(value, out index), index);
    }

    public static string StringNumberFormat(float number, int dividedCount)
    {
        string[] tails = (Index == 0) ? numTailsEng : numTailsKor;

        // Counts beyond the last suffix reuse the last one.
        dividedCount = Mathf.Min(dividedCount, tails.Length - 1);
        // "0.#" keeps at most one decimal, so 1.234567 with a count of 2 prints "1.2m".
        return string.Format(numberForm,
            number.ToString(numberStringFormat),
            tails[dividedCount]);
    }
}
