/*
 * Wraps Unity PlayerPrefs with typed getters and setters. Every setter calls PlayerPrefs.Save
 * right away, so each value is flushed as soon as it is written. Bools are stored as an int 1 or
 * 0, and DateTime values as an underscore-separated string that GetDateTime parses back.
 */
using System;
using System.Linq;
using UnityEngine;

namespace HyperCasual
{
    public class HCPlayerPrefs
    {
        public static void SetInt(string name, int value)
        {
            PlayerPrefs.SetInt(name, value);
            PlayerPrefs.Save();
        }

        public static void SetFloat(string name, float value)
        {
            PlayerPrefs.SetFloat(name, value);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// GetBool reads this back, and any nonzero value counts as true.
        /// </summary>
        public static void SetBool(string name, bool value)
        {
            PlayerPrefs.SetInt(name, value ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static void SetString(string name, string value)
        {
            PlayerPrefs.SetString(name, value);
            PlayerPrefs.Save();
        }

        public static void SetDateTime(string name, DateTime value)
        {
            // Stores year, month, day, hour, minute and second as six unpadded numbers joined by
            // underscores; milliseconds and DateTimeKind are not kept.
            var strValue = string.Empty;
            strValue += value.Year + "_";
            strValue += value.Month + "_";
            strValue += value.Day + "_";
            strValue += value.Hour + "_";
            strValue += value.Minute + "_";
            strValue += value.Second;

            PlayerPrefs.SetString(name, strValue);
            PlayerPrefs.Save();
        }

        public static int GetInt(string name, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(name, defaultValue);
        }

        public static float GetFloat(string name, float defaultValue = 0.0f)
        {
            return PlayerPrefs.GetFloat(name, defaultValue);
        }

        public static bool GetBool(string name, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) != 0;
        }

        public static string GetString(string name, string defaultValue = "")
        {
            return PlayerPrefs.GetString(name, defaultValue);
        }

        /// <summary>
        /// Returns the fallback value when the key is missing, since an empty string splits into
        /// one part. It also falls back when the part count is not six, or when parsing or DateTime
        /// construction throws. A rebuilt value has unspecified kind.
        /// </summary>
        public static DateTime GetDateTime(string name, DateTime value)
        {
            string s = PlayerPrefs.GetString(name, string.Empty);

            string[] split = s.Split('_');
            if (split.Length != 6)
            {
                return value;
            }

            try
            {
                int[] intList = split.Select(int.Parse).ToArray();
                return new DateTime(intList[0], intList[1], intList[2], intList[3], intList[4], intList[5], 0);
            }
            catch (Exception ex)
            {
                Debug.Log("IxneRix GetDateTime Found illegalString: [" + s + "] ex=" + ex.Message);
            }

            return value;
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
