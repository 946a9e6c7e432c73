/*
 * Reads battery charge levels on a Windows CE device through GetSystemPowerStatusEx and
 * GetSystemPowerStatusEx2 in coredll. Each call fills a status object that Environment keeps and
 * reuses, and returns its percentage field, or -1 when the call reports failure.
 */
using System;
using System.Runtime.InteropServices;

//CORE DLL Import Environment
namespace Mivavan
{
    /// <summary>
    /// The native call fills this object, so its field order and widths must match the native
    /// structure.
    /// </summary>
    public class SYSTEM_POWER_STATUS_EX
    {
        public byte ACLineStatus;
        public byte BatteryFlag;
        public byte BatteryLifePercent;
        public byte Reserved1;
        public uint BatteryLifeTime;
        public uint BatteryFullLifeTime;
        public byte Reserved2;
        public byte BackupBatteryFlag;
        public byte BackupBatteryLifePercent;
        public byte Reserved3;
        public uint BackupBatteryLifeTime;
        public uint BackupBatteryFullLifeTime; 
    }

    public class Environment
    {
        [DllImport("coredll", EntryPoint = "GetSystemPowerStatusEx")]
        private static extern uint GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX lpSystemPowerStatus, bool fUpdate);

        [DllImport("coredll", EntryPoint = "GetSystemPowerStatusEx2")]
        private static extern uint GetSystemPowerStatusEx2(SYSTEM_POWER_STATUS_EX2 lpSystemPowerStatus, uint dwLen, bool fUpdate);

        private SYSTEM_POWER_STATUS_EX status = new SYSTEM_POWER_STATUS_EX();
        private SYSTEM_POWER_STATUS_EX2 status2 = new SYSTEM_POWER_STATUS_EX2();

        public Environment()
        {
            
        }

        public int BatteryLifePercent()
        {
            // The call counts as successful only when it returns 1; any other result yields -1.
            if (GetSystemPowerStatusEx(status, false) == 1) return status.BatteryLifePercent;
            return -1;
        }

        public int BackupBatteryLifePercent()
        {
            // Success is taken as the call returning the same byte count that was passed to it as
            // the buffer length.
            if (GetSystemPowerStatusEx2(status2, (uint)Marshal.SizeOf(status2), false) == Marshal.SizeOf(status2)) return status2.BackupBatteryLifePercent;
            return -1;
        }

    }
}
