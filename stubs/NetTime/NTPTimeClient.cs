// Stands in for NetTime.NTPTimeClient, which asked a time server for the date; this stand-in reads the
// machine's clock.
using System;

namespace NetTime
{
    public static class NTPTimeClient
    {
        public static DateTime GetInternetTime()
        {
            return DateTime.Now;
        }
    }
}
