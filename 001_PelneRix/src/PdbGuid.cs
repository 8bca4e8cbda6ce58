using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PelneRix
{
    /// <summary>
    /// Builds 20-character identifiers from 100 random bits, 5 bits per character, using the
    /// base-32 alphabet A–Z then 2–7.
    /// </summary>
    public sealed class PdbGuid
    {
        private static char[] base32Alphabet = new char[] {
            'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H',
            'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P',
            'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X',
            'Y', 'Z', '2', '3', '4', '5', '6', '7' };

        public static string NewGuid()
        {
            // 13 bytes give 104 bits; the extra 4 are dropped by setting Length = 100.
            byte[] bytes = new byte[13];
            new RNGCryptoServiceProvider().GetBytes(bytes);

            //Keep the 100 bits that make up a 20 character GUID and set bit 1 of the first character, then convert the bits to the PDB compatible upper-case string
            return ConvertBitArrayToPdbGuid(new BitArray(bytes){ Length = 100, [1] = true });
        }
    
        /// <summary>
        /// The builder's maximum capacity is 20, so the input must hold exactly 100 bits. A 21st
        /// character would throw an ArgumentOutOfRangeException.
        /// </summary>
        private static string ConvertBitArrayToPdbGuid(BitArray bits)
        {
            //A GUID in this database is 20 characters
            var guidStringBuilder = new StringBuilder(20, 20);

            //Go through the bytes of memory and process each 5 bit stream into a PDB guid string char
            for (int bitNdx = 0; bitNdx < bits.Length; bitNdx += 5)
            {
                // Always in 0–31, so the alphabet index is in range.
                int fiveBitsValue = GetFiveBitsAsInt(bitNdx, bits);
                char pdbGuidChar = base32Alphabet[fiveBitsValue];
                guidStringBuilder.Append(pdbGuidChar);
            }

            return guidStringBuilder.ToString();
        }

        static int GetFiveBitsAsInt(int startNdx, BitArray bits)
        {
            int value = 0;
            for (int bitPositionNdx = 0; bitPositionNdx < 5; ++bitPositionNdx)
            {
                //LSB Least significant bit first (Intel/MSOffice standard) as oppposed to MSB first (PDB)
                if (bits[startNdx + bitPositionNdx])
                {
                    // Example: bits 1,0,1,0,0 in positions 0–4 give 1 + 4 = 5, which maps to 'F'.
                    value |= (1 << bitPositionNdx);
                }
            }

            return value;
        }
    }
}
