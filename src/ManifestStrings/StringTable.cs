/*
 * Supplies the manifest's key and value strings from one byte table, which the static constructor
 * unmasks in place by XORing each byte with its index and with 170. Each getter returns its cached
 * entry in DecodedStrings. On first use it instead decodes its fixed slice as UTF-8 and caches it.
 * The five slices lie back to back and cover bytes 0 to 51 in order.
 */
using System.Text;

namespace ManifestStrings
{
    static class StringTable
    {
        internal static byte[] EncodedBytes;
        internal static string[] DecodedStrings;
        
        static string DecodeString(int key, int offset, int length)
        {
            var s = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            
            // The cache is not locked, so concurrent first calls may each decode the slice, but
            // every call stores an equal string.
            DecodedStrings[key] = s;
            
            return s;
        }
        
        public static string GetTypeKey() => DecodedStrings[0] ?? DecodeString(0, 0, 15);
        
        public static string GetTypeValue() => DecodedStrings[1] ?? DecodeString(1, 15, 6);
        
        /// <summary>
        /// Reads bytes 21 to 37, which come directly after the six-byte type value at bytes 15 to
        /// 20.
        /// </summary>
        public static string GetPropertiesKey() => DecodedStrings[2] ?? DecodeString(2, 21, 17);
        
        public static string GetExportsKey() => DecodedStrings[3] ?? DecodeString(3, 38, 3);
        
        public static string GetInitialiserKey() => DecodedStrings[4] ?? DecodeString(4, 41, 11);
        

        static StringTable()
        {
            string[] strings = new string[5];
            byte[] bytes = {
                231, 202, 198, 192, 200, 202, 223, 217, 244, 198, 210, 210, 207, 200,
                202, 225, 233, 211, 217, 203, 206, 243, 213, 223, 192, 210, 194, 200, 230,
                197, 219, 197, 239, 249, 252, 224, 235, 252, 205, 253, 235, 202, 238, 232,
                242, 238, 229, 233, 243, 232, 253, 235
            };
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte) (bytes[i] ^ i ^ 170);
            }
            DecodedStrings = strings;
            EncodedBytes = bytes;
        }
    }
}
