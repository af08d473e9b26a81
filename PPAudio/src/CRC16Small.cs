/*
 * Computes a CRC-16 over a string one bit at a time: the value shifts right, and it is XORed with
 * 40961 (0xA001) whenever the low bits of the running value and the input byte differ.
 */
namespace PPAudio
{
	internal class CRC16Small
	{
		public static ushort GetCRC16Small(ushort crc, string strValue)
		{
			checked
			{
				char[] array = strValue.ToCharArray();
				int num = array.Length - 1;
				for (int i = 0; i <= num; i++)
				{
					// Each char feeds two bytes, low byte first and then high byte, so "A" adds
					// 0x41 and then 0x00.
					byte bt = (byte)((int)array[i] & 255);
					crc = CRC16Small.GetCRC16ForByte(crc, bt);
					bt = (byte)((int)(array[i] >> 8) & 255);
					crc = CRC16Small.GetCRC16ForByte(crc, bt);
				}
				return crc;
			}
		}

		public static ushort GetCRC16ForByte(ushort crc, byte bt)
		{
			checked
			{
				for (int i = 0; i <= 7; i++)
				{
					if (((crc ^ bt) & 1) != 0)
					{
						crc = (ushort)((int)(crc >> 1) ^ 40961);
					}
					else
					{
						crc = (ushort)((int)crc >> 1);
					}
					bt = (byte)((int)bt >> 1);
				}
				return crc;
			}
		}
	}
}
