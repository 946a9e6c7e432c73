/*
 * Reads saved settings from the BVSBAG key under HKEY_CURRENT_USER, opened read-only. Call Open
 * first and go on only if it returns 0, since -1 means the key is absent. Then read with Value and
 * finish with Close.
 */
using System;
using Microsoft.Win32;

namespace Mivavan
{
    #region Restore
    static class Restore
    {
        static RegistryKey rk;

        static object s;

        public static Int16 Open()
        {
            rk = Registry.CurrentUser.OpenSubKey("BVSBAG", false);
            if (rk == null)
            {
                return (-1);
            }

            return (0);
        }

        public static void Close()
        {
            rk.Close();
        }

        /// <summary>
        /// GetValue returns def when the name is missing; Convert then turns the stored string or
        /// number into the requested type.
        /// </summary>
        public static Int16 Value(string name, Int16 def)
        {
            s = rk.GetValue(name, def);

            return (Convert.ToInt16(s));
        }

        public static UInt16 Value(string name, UInt16 def)
        {
            s = rk.GetValue(name, def);

            return (Convert.ToUInt16(s));
        }

        public static Int32 Value(string name, Int32 def)
        {
            s = rk.GetValue(name, def);

            return (Convert.ToInt32(s));
        }

        public static UInt32 Value(string name, UInt32 def)
        {
            s = rk.GetValue(name, def);

            return (Convert.ToUInt32(s));
        }

        public static string Value(string name, string value)
        {
            return ((string)rk.GetValue(name, value));
        }
    }
    #endregion
}
