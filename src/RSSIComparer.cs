/*
 * Orders PacketData by descending rssi, returning 1 when x is weaker, so stronger signals sort
 * first and equal values compare as 0.
 */
namespace Mivavan
{
    using System.Collections;
    using System.Collections.Generic;

    public class RSSIComparer : IComparer<PacketData>
    {
        #region IComparer<PacketData> Members

        public int Compare(PacketData x, PacketData y)
        {
            if (x.rssi < y.rssi)
            {
                return 1;
            }

            if (y.rssi < x.rssi)
            {
                return -1;
            }

            return 0;
        }

        #endregion
    }
}
