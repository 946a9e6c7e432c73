/*
 * Orders PacketData by the second strAddress entry using string.Compare's culture-sensitive
 * ordering.
 */
namespace Mivavan
{
   using System.Collections;
   using System.Collections.Generic;


   public class MacComparer : IComparer<PacketData>
   {

      public int Compare(PacketData x, PacketData y )
      {
         return (string.Compare(x.strAddress[1],y.strAddress[1]));
      }
   }// end class
}//end namespace
