using System;

namespace PPPlayback
{
    class CRC16Small
    {
       static public ushort GetCRC16Small(ushort crc, string strValue)
        {
            // Convert string to chars
            //
            char[] chars = strValue.ToCharArray();
            
            // Translate all Chars to bytes
            // and feed them to the CRC
            //
            for (int i = 0; i < chars.Length; i++)
            {
                byte bt = (byte)(chars[i] & 0xFF);

                crc = GetCRC16ForByte(crc, bt);

                bt = (byte)(chars[i] >> 0x8 & 0xFF);

                crc = GetCRC16ForByte(crc, bt);

            }

            return crc;
        }

        static public ushort GetCRC16ForByte(ushort crc, byte bt)
        {
            for (int jj = 0; jj < 8; jj++)
            {
                if (((crc ^ bt) & 0x1) != 0)
                {
                  crc = (ushort)((crc >> 1) ^ ((0xA001)));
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
