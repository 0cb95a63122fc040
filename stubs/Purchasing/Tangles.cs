// Stand-in for the obfuscated store keys Unity IAP generates into a game
// (UnityEngine.Purchasing.Security.GooglePlayTangle and AppleTangle): this build has no keys.
using System;

namespace UnityEngine.Purchasing.Security
{
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return Array.Empty<byte>();
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return Array.Empty<byte>();
        }
    }
}
