/*
 * Wraps PlayerPrefs so that each stored int or string gets a companion key, the key plus "check",
 * which holds an MD5 hex digest of the key, the value and a fixed suffix. The getters recompute
 * the digest and return the default when it doesn't match, so any value not written through these
 * setters reads as the default. Arrays are joined with '|' and stored through SetString, so they
 * get the same check.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

public class PlayerPrefsx : MonoBehaviour{

    public static void SetInt(string key, int val) {
        PlayerPrefs.SetInt(key, val);
        // The digest covers the key as well as the value, so copying one key's stored pair onto
        // another key fails the check. For example, SetInt("score", 7) hashes "score7".
        PlayerPrefs.SetString(key + "check", MD5(key + val));
    }

    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        int val = PlayerPrefs.GetInt(key, defaultValue);
        string hash = PlayerPrefs.GetString(key + "check", string.Empty);
        // A missing check entry reads as empty and never equals a 32-character digest, so values
        // written directly with PlayerPrefs return defaultValue.
        if (MD5(key + val) != hash)
        {
            return defaultValue;
        }
        return val;
    }

    public static void SetString(string key, string val) {
        PlayerPrefs.SetString(key, val);
        PlayerPrefs.SetString(key + "check", MD5(key + val));
    }

    public static string GetString(string key)
    {
        return GetString(key, string.Empty);
    }

    public static string GetString(string key, string defaultValue)
    {
        string val = PlayerPrefs.GetString(key, defaultValue);
        string hash = PlayerPrefs.GetString(key + "check", string.Empty);
        if (MD5(key + val) != hash)
        {
            return defaultValue;
        }
        return val;
    }

    public static void SetStringArray(string key, string[] stringArray)
    {
        StringBuilder sb = new StringBuilder();

        // Every item but the last gets a trailing '|', so {"a","b","c"} becomes "a|b|c" and an
        // empty array becomes "". An item that contains '|' reads back as several items.
        for (int counter = 0; counter < stringArray.Length - 1; counter++)
        {
            sb.Append(stringArray[counter]).Append("|");
        }

        if (stringArray.Length > 0)
        {
            sb.Append(stringArray[stringArray.Length - 1]);
        }

        PlayerPrefsx.SetString(key, sb.ToString());
    }

    public static string[] GetStringArray(string key)
    {
        // Checks the raw key, then reads through the hash check; an empty string, as saved for an
        // empty array or read back after a failed check, gives no items.
        if (PlayerPrefs.HasKey(key))
        {
            string joined = PlayerPrefsx.GetString(key);
            return joined.Length == 0 ? new string[0] : joined.Split('|');
        }

        return new string[0];
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        StringBuilder sb = new StringBuilder();

        for (int counter = 0; counter < intArray.Length - 1; counter++)
        {
            sb.Append(intArray[counter].ToString()).Append("|");
        }

        if (intArray.Length > 0)
        {
            sb.Append(intArray[intArray.Length - 1]);
        }

        PlayerPrefsx.SetString(key, sb.ToString());
    }

    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // RemoveEmptyEntries turns an empty stored string, or the empty default after a failed
            // check, into no items. int.Parse throws on any entry that isn't a number.
            string[] arrayString = PlayerPrefsx.GetString(key).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            List<string> arrayList = new List<string>(arrayString);
            List<int> outputIntArrayList = new List<int>();

            foreach (string str in arrayList)
            {
                outputIntArrayList.Add(int.Parse(str));
            }
            return outputIntArrayList.ToArray();
        }
        return new int[0];
    }

    public static string MD5(string strToEncrypt)
    {
        strToEncrypt += "<HASH_SALT>";

        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, and PadLeft keeps bytes below 16 two
            // wide (0x0a gives "0a"), so the 16-byte digest always yields 32 characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
