/*
 * Orders PacketData alphabetically by strSSID through string.Compare, which is culture-sensitive
 * and places null before any string.
 */
namespace Mivavan
{
    using System.Collections;
    using System.Collections.Generic;


    public class SsidComparer : IComparer<PacketData>
    {
        #region IComparer<PacketData> Members

        public int Compare(PacketData x, PacketData y)
        {
            return (string.Compare(x.strSSID, y.strSSID));
        }

        #endregion
    }
}
