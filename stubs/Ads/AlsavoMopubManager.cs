// Stand-in for the maker's rewarded-ad SDK (AlsavoMopubManager): RvShow(onRewarded) shows no ad,
// prints one line to standard output and calls back at once as a finished rewarded ad.
using System;

public class AlsavoMopubManager
{
    private static AlsavoMopubManager instance;
    public static AlsavoMopubManager Instance => instance ?? (instance = new AlsavoMopubManager());

    public void RvShow(Action onRewarded)
    {
        Console.WriteLine("AlsavoMopubManager: rewarded ad (stand-in) finished, reward granted");
        onRewarded?.Invoke();
    }
}
