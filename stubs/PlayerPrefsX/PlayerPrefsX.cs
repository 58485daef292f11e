// Stand-in for the PlayerPrefsX helper script: only SetIntArray, which keeps the array in
// PlayerPrefs under its key as comma-separated numbers.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }
}
