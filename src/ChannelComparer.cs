/*
 * Orders PacketData by ascending channel, returning 1, -1 or 0, so lower channels sort first.
 */
namespace Mivavan
{
    using System.Collections;
    using System.Collections.Generic;


    public class ChannelComparer : IComparer<PacketData>
    {
        #region IComparer<PacketData> Members

        public int Compare(PacketData x, PacketData y)
        {

            if (x.channel > y.channel)
            {
                return 1;
            }

            if (y.channel > x.channel )
            {
                return -1;
            }

            return 0;
        }

        #endregion
    }
}
