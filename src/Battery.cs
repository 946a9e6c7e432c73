/*
 * Holds one shared battery state and works out the Low flag from whichever reading arrives last.
 * Setting Flags unpacks four bits into Coulomb, Accurate, ExtPower and UseCapacity, which the
 * setters below consult, so Flags should be set before readings. When UseCapacity is false, both
 * voltage setters drive Low through a counter that debounces low readings. When Coulomb is false,
 * or Coulomb and UseCapacity are both true, Percent sets Low instead. LoadSupplyVoltage scales a
 * raw count into SupplyVoltage.
 */
namespace Mivavan
{
	using System;

    // Used as a singleton struct
    public static class Battery
    {
        public static bool Accurate;
        public static bool ExtPower;
        public static bool Coulomb;
        public static bool UseCapacity;
        /// <summary>
        /// Raw flag byte as last written; the bools above are decoded from it on each set.
        /// </summary>
        private static byte flags;

        public static bool Low;
        /// <summary>
        /// Consecutive low voltage readings seen so far; both voltage setters share it.
        /// </summary>
        private static ushort LowCount;

        private static ushort percent;
        private static ushort battery_voltage;
        private static ushort supply_voltage;

        public static byte Flags
        {
            get { return flags; }
            set 
            { 
                flags = value;
                // Bit 0 gives Coulomb, bit 1 is inverted into Accurate, bit 2 gives ExtPower and
                // bit 3 gives UseCapacity; higher bits are kept but not decoded. Example: 0x0A
                // gives Accurate false, UseCapacity true, and Coulomb and ExtPower false.
                if((flags & 0x01) != 0)      Coulomb = true;
                else                         Coulomb = false;

                if((flags & 0x02) != 0)      Accurate = false;
                else                         Accurate = true;

                if((flags & 0x04) != 0)      ExtPower = true;
                else                         ExtPower = false;

                if((flags & 0x08) != 0)      UseCapacity = true;
                else                         UseCapacity = false;
            }
        }
        public static ushort Percent
        {
            get { return percent; }
            set 
            {
                // Values above 100 are stored as 100, so 150 reads back as 100.
                percent = Math.Min(value,(ushort)100);

                // Without coulomb counting the threshold is 16: a value of 15 sets Low and 16
                // clears it.
                if (Coulomb == false)
                {
                    /// Low = less than 16%
                    if (percent < 16)  Low = true;
                    else               Low = false;
                }
                else
                {
                    // With coulomb counting, Percent only touches Low when UseCapacity is set, and
                    // then only 0% counts as low; otherwise Low keeps whatever the voltage path
                    // set.
                    if(UseCapacity == true)
                    {
                        if(percent == 0)  Low = true;
                        else              Low = false;
                    }
                }
            }
        }
        public static ushort BatteryVoltage
        {
            get { return battery_voltage; }
            set 
            {
                battery_voltage = value;    

                if(UseCapacity == false)
                {
                    // A reading under 3250 counts as a low hit only on battery power; any other
                    // reading clears Low and the counter.
                    if ((battery_voltage < 3250) && (ExtPower == false))
                    {
                        LowHit(true);
                    }
                    else
                    {
                        LowHit(false);
                    }
                }
            }
        }
        public static ushort SupplyVoltage
        {
            get { return supply_voltage; }
            set 
            {
                supply_voltage = value;

                if(UseCapacity == false)
                {
                    // Same rule as BatteryVoltage with a 6500 threshold; because LowCount is
                    // shared, a good supply reading also restarts a run of low battery readings.
                    if ((supply_voltage < 6500) && (ExtPower == false))
                    {
                        LowHit(true);
                    }
                    else
                    {
                        LowHit(false);
                    }
                }
            }
        }
        public static void LoadSupplyVoltage(ushort raw)
        {
            // The multiplication happens in int before the division, so it cannot wrap a ushort
            // midway. Example: raw 512 gives 512*15500/1024 = 7750, and raw 1024 gives 15500.
            SupplyVoltage = (ushort)((raw * 15500) / 1024);
        }

        // Extra logic for detecting on-time lowpower events.
        private static void LowHit(bool hit)
        {
            // Debounce: the first five low hits only count up with Low false (LowCount goes 0 to
            // 5), and the sixth hit in a row finds LowCount at 5 and sets Low.
            if (hit == true)
            {
                if (LowCount < 5)
                {
                    LowCount++;
                    Low = false;
                }
                else               Low = true;
            }
            else
            {
                // Any reading that is not low clears Low and restarts the count.
                Low = false;
                LowCount = 0;
            }
        }
    }
}
