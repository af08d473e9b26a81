using System;

namespace PPPlayback
{
	class CRC16Small
	{
		/// <summary>
		/// Feeds each UTF-16 char low byte first. crc is the running value, so an empty string
		/// returns it unchanged.
		/// </summary>
		public static UInt16 GetCRC16Small(UInt16 crc, string strValue)
		{
			char[] chIn = strValue.ToCharArray();

			for (int nInd = 0; nInd < chIn.Length; nInd++)
			{
				Byte btIn = (Byte)(chIn[nInd] & 0x00ff);

				crc = GetCRC16ForByte(crc, btIn);

				btIn = (Byte)(chIn[nInd] >> 8 & 0x00ff);

				crc = GetCRC16ForByte(crc, btIn);
			}

			return crc;
		}

		/// <summary>
		/// Bitwise, least significant bit first, with reflected polynomial 0xA001.
		/// </summary>
		public static UInt16 GetCRC16ForByte(UInt16 crc, byte bt)
		{
			for (int i = 0; i < 8; ++i)
			{
				if (((crc ^ bt) & 1) != 0)
				{
					crc = (UInt16)((crc >> 1) ^ 0xA001);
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
