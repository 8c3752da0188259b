/*
 * Static helpers for seeded random numbers, timestamps, zero-padded time strings, PlayerPrefs
 * strings and a three-level child lookup.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Global : MonoBehaviour
{
    private static System.Random random;
    public static void InitRandom(int n)
    {
        // A negative seed means the generator is seeded from the current seconds timestamp.
        if (n < 0)
        {
            n = (int)GetLongTime();
        }
        random = new System.Random(n);
    }

    public static int Random(int min, int max)
    {
        if (min >= max)
        {
            return min;
        }

        // Seeds from the clock on first use if InitRandom was never called.
        if (null == random)
        {
            InitRandom(-1);
        }
        // Both ends are inclusive: Random(3, 5) takes Next() modulo 3, which gives 0 to 2, and
        // then adds 3 to get 3 to 5.
        int range = max - min + 1;
        range = (random.Next() % range) + min;
        return range;
    }

    public static long GetLongTime()
    {
        return GetTimeStamp(DateTime.Now);
    }

    public static long GetLongTime2()
    {
        return GetTimeStamp2(DateTime.Now);
    }

    public static int GetTimeStamp(DateTime dt)
    {
        // Elapsed whole seconds from dateStart to dt, returned as an int; the millisecond version
        // below returns a long.
        DateTime dateStart = new DateTime(1970, 1, 1, 8, 0, 0);
        return Convert.ToInt32((dt - dateStart).TotalSeconds);
    }

    public static long GetTimeStamp2(DateTime dt)
    {
        DateTime dateStart = new DateTime(1970, 1, 1, 8, 0, 0);
        return Convert.ToInt64((dt - dateStart).TotalMilliseconds);
    }

    public static string GetTime()
    {
        DateTime dt = System.DateTime.Now;
        // Builds MMdd-HHmmss, so month 3, day 7 at 9:15:02 gives 0307-091502.
        return GetNumString(dt.Month.ToString()) + GetNumString(dt.Day.ToString()) + "-" + GetNumString(dt.Hour.ToString()) + GetNumString(dt.Minute.ToString()) + GetNumString(dt.Second.ToString());
    }

    public static string GetNumString(string s)
    {
        if (s.Length < 2)
        {
            s = "0" + s;
        }
        return s;
    }

    public static void SaveData(string key, string s)
    {
        PlayerPrefs.SetString(key, s);
    }

    public static string LoadData(string key)
    {
        string s = PlayerPrefs.GetString(key);
        // A missing key comes back as an empty string.
        if (null == s || s.Length < 1)
        {
            return "";
        }
        return s;
    }

    public static GameObject Find3(GameObject r, string s, string s2, string s3)
    {
        // Transform.Find returns null for a missing name, so a missing step anywhere in the chain
        // makes this throw.
        GameObject result = r.transform.Find(s).Find(s2).Find(s3).gameObject;
        return result;
    }
}
