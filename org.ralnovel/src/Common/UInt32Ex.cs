using System;

namespace org.ralnovel.Common {
    public class UInt32Ex {

        private UInt32Ex() { }

        /// <summary>
        /// Returns array of bits.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool[] ToBitArray(uint value) {
            // Index 0 holds the least significant bit. For example, 5 sets indexes 0 and 2.
            bool[] result = new bool[32];

            for (int i = 0; i < result.Length; i++) {
                uint flag = (uint)Math.Pow(2, i);
                result[i] = (value & flag) == flag ? true : false;
            }
            return result;
        }

        /// <summary>
        /// Returns the integer representation of the array of bits.
        /// </summary>
        /// <param name="bits"></param>
        /// <returns></returns>
        public static uint FromBitArray(bool[] bits) {
            uint value = 0;
            // Only the first 32 entries are read. Extra entries are ignored, and a shorter array
            // throws IndexOutOfRangeException.
            for (int i = 0; i < 32; i++) {
                if (bits[i]) { value |= (uint)Math.Pow(2, i); }
            }

            return value;
        }

    }
}
