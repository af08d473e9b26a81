/*
 * Computes a 16-bit checksum over strings that callers chain by passing each result as the next
 * starting value, so the result depends on both the values and their order.
 */
using System;

namespace PPPlayback
{
    /// <summary>
    /// Class to calculate CRC16 of string values
    /// </summary>
    class CRC16Small
    {
        /// <summary>
        /// Add string characters (low byte, then high byte) to CRC16
        /// </summary>
        /// <param name="crc">Initial CRC16</param>
        /// <param name="strValue">String value</param>
        /// <returns>CRC16</returns>
        public static ushort GetCRC16Small(ushort crc, string strValue)
        {
            char[] chars = strValue.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // Each UTF-16 char is fed as its low byte then its high byte; for plain ASCII the
                // high byte is 0 but is still processed and still changes the sum.
                byte bt = (byte)(chars[i] & 0xFF);
                crc = GetCRC16ForByte(crc, bt);
                bt = (byte)((chars[i] >> 8) & 0xFF);
                crc = GetCRC16ForByte(crc, bt);
            }
            return crc;
        }

        /// <summary>
        /// Add one byte to CRC16
        /// </summary>
        /// <param name="crc">Initial CRC16</param>
        /// <param name="bt">Byte value</param>
        /// <returns>CRC16</returns>
        public static ushort GetCRC16ForByte(ushort crc, byte bt)
        {
            // Processes the byte lowest bit first: when the low bits of crc and byte differ it
            // shifts right and XORs 0xA001, otherwise it only shifts; a crc of 0 fed a 0 byte
            // stays 0.
            for (int i = 0; i < 8; i++)
            {
                if (((crc ^ bt) & 1) != 0)
                {
                    crc = (ushort)((crc >> 1) ^ 0xA001);
                }
                else
                {
                    crc >>= 1;
                }
                bt >>= 1;
            }
            return crc;
        }
    }
}
