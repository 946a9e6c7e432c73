/*
 * Writes settings into the BVSBAG key under HKEY_CURRENT_USER, creating the key when it is absent.
 * Call Open, then Value, then Close; every Value returns 0.
 */
using System;
using Microsoft.Win32;

namespace Mivavan
{
    #region Save
    static class Save
    {
        static RegistryKey rk;

        public static Int16 Open()
        {
            rk = Registry.CurrentUser.OpenSubKey("BVSBAG", true);
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("BVSBAG");
                if (rk == null)	//failed create registry item
                {
                    return (-1);
                }
            }

            return(0);
        }

        public static void Close()
        {
            rk.Close();
        }

        /// <summary>
        /// SetValue without a kind stores only Int32 as a DWORD, so Int16 and UInt16 values go in
        /// as strings, which Restore converts back.
        /// </summary>
        public static Int16 Value(string name, Int16 value)
        {
            rk.SetValue(name, value);

            return(0);
        }

        public static Int16 Value(string name, UInt16 value)
        {
            rk.SetValue(name, value);

            return(0);
        }

        /// <summary>
        /// Stored as a QWORD, so Restore reads back a long and narrows it with Convert.
        /// </summary>
        public static Int16 Value(string name, Int32 value)
        {
            rk.SetValue(name, value, RegistryValueKind.QWord);

            return(0);
        }

        public static Int16 Value(string name, UInt32 value)
        {
            rk.SetValue(name, value, RegistryValueKind.QWord);

            return(0);
        }

        public static Int16 Value(string name, string value)
        {
            rk.SetValue(name, value);

            return(0);
        }
    }
    #endregion
}
