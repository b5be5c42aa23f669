/*
 * Converts numbers and strings to and from big-endian byte arrays, and packs int, double and
 * string arrays into one byte stream. Each packed element is a length header built by
 * encodeLength, followed by its body. intToBytes and doubleToBytes strip leading zero bytes from
 * numeric bodies. The readers walk the stream with decodeLength, restore the stripped zeros
 * through decompressNumberBytes and take the sign from the header. setBit counts bit positions 1
 * to 8, while GetBit, SetBit and ReverseBit count 0 to 7.
 */
using System;

namespace VelteLix
{
	public class BytesUtil
	{
		public BytesUtil ()
		{

		}

		/// <summary>
		/// 数组最大支持长度
		/// </summary>
		public static int MaxIntValue = 15000;

		/// <summary>
		/// 编码长度(byte数组编码)，数组长度不能为负数，int最大长度为15000，最大支持32768
		/// </summary>
		/// <returns>The length.</returns>
		/// <param name="len">Length.</param>
		/// <param name="plusFlg">If set to <c>true</c> plus flg.\n</param>
		public static byte[] encodeLength (int len, bool plusFlg)
		{
			// A two-byte header keeps 14 length bits beside its two flags, so lengths up to 16383
			// survive decodeLength; the MaxIntValue limit stays inside that range.
			if (len > MaxIntValue || len < 0) {
				throw new Exception ("长度超出范围:" + len + ", 最大长度：" + MaxIntValue);
			}

			byte[] bl = intToBytes (len, false);
			byte[] result = null;
			bool compressFlg = false;

			// Below 64 the length fits in the six bits under the flags, so one byte is enough.
			// Example: len 5 with plusFlg true gives 0x05 | 0x40 = 0x45.
			if (len < 64) {
				result = new byte[1];
				result [0] = bl [bl.Length - 1];
				compressFlg = false;
			} else {
				// From 64 on, the two low big-endian bytes are kept. Example: len 200 = 0x00C8
				// gives [0x00, 0xC8]; setting bit 8 and a true plusFlg turns the first byte into
				// 0xC0.
				result = new byte[2];
				result [0] = bl [bl.Length - 2];
				result [1] = bl [bl.Length - 1];
				compressFlg = true;
			}

			result [0] = setBit (result [0], 8, compressFlg);
			result [0] = setBit (result [0], 7, plusFlg);

			return result;
		}

		/// <summary>
		/// 解码长度(byte数组解码)
		/// </summary>
		/// <returns>数组：[字符长度, 编码是否为正, 编码体的偏移]</returns>
		/// <param name="data">Data.</param>
		public static int[] decodeLength (byte[] data)
		{
			if (data == null || data.Length == 0) {
				return null;
			}
			int[] result = new int[3];

			// The flags are read before the lines below clear them. bitArray[7] is the two-byte
			// flag and bitArray[6] is the sign, since getBitArray counts from the lowest bit.
			int[] bitArray = getBitArray (data [0]);
			if (bitArray [7] != 0 && data.Length < 2) {
				return null;
			}
			byte[] bl = new byte[2];
			int len = 0;

			// This clears the flags in the caller's own array, which is why the array readers
			// below pass a copy.
			data [0] = BytesUtil.setBit (data [0], 8, false);
			data [0] = BytesUtil.setBit (data [0], 7, false);

			// The length bytes go right-aligned into a two-byte buffer, which bytesToInt pads to
			// four. Example: [0xC0, 0xC8] decodes to [200, 1, 2].
			if (bitArray [7] == 0) {
				bl [0] = 0;
				bl [1] = data [0];
				len = 1;
			} else {
				bl [0] = data [0];
				bl [1] = data [1];
				len = 2;
			}

			result [0] = bytesToInt (bl, true);
			result [1] = bitArray [6];
			result [2] = len;

			return result;
		}


		/// <summary>
		/// 设置指定的bit
		/// </summary>
		/// <param name="data">byte数据.</param>
		/// <param name="index">1-8 1为最低位 8为最高位.</param>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public static byte setBit (byte data, int index, bool flag)
		{
			if (index > 8 || index < 1) {
				throw new ArgumentOutOfRangeException ();
			}
			// The mask equals 1 << (index - 1): index 1 gives 1, index 2 gives 2 << 0 = 2, and
			// index 8 gives 2 << 6 = 128.
			int t = (index < 2) ? index : (2 << (index - 2));
			return (flag ? (byte)(data | t) : (byte)(data & (~t)));
		}

		/// <summary>
		/// 获取一个byte数据的bit数组
		/// </summary>
		/// <returns>The bit array.</returns>
		/// <param name="data">Data.</param>
		public static int[] getBitArray (byte data)
		{
			int[] result = new int[8];
			for (int i = 0; i < 8; i++) {
				result [i] = GetBit (data, i);
			}

			return result;
		}

		/// <summary>
		/// Ints to bytes. 每个int占用 1~4字节 大端法(高字节在前)
		/// </summary>
		/// <returns>The to bytes.</returns>
		/// <param name="value">Value.</param>
		public static byte[] intToBytes (int value, bool compress)
		{
			byte[] bytesInt = BitConverter.GetBytes (value);

			// Reversing on little-endian machines makes the output big-endian on every platform.
			// Example: 300 gives [0, 0, 1, 0x2C], or [1, 0x2C] with compress. Negative values have
			// a nonzero top byte and keep all four bytes.
			if (BitConverter.IsLittleEndian) {
				Array.Reverse (bytesInt);
			}

			if (compress) {
				bytesInt = compressNumberBytes (bytesInt);
			}

			return bytesInt;
		}

		/// <summary>
		/// byteArray to int. 解压缩一个int (每个数占用1~4个字节)
		/// </summary>
		/// <returns>The to int.</returns>
		/// <param name="value">Value.</param>
		public static int bytesToInt (byte[] value, bool compress)
		{
			if (value == null || value.Length == 0) {
				return 0;
			}

			// Compressed input is left-padded with zeros to four bytes. Uncompressed input must
			// already hold at least four bytes for ToInt32, and only the first four are used.
			if (compress) {
				value = decompressNumberBytes (value, 4);
			}

			byte[] barr;
			if (value.Length > 4) {
				barr = new byte[4];
				barr [0] = value [0];
				barr [1] = value [1];
				barr [2] = value [2];
				barr [3] = value [3];
			} else {
				barr = value;
			}

			// When barr is the caller's own four-byte array, this reverse rewrites that array.
			if (BitConverter.IsLittleEndian) {
				Array.Reverse (barr);
			}
			return BitConverter.ToInt32 (barr, 0);
		}

		public static byte[] doubleToBytes (double value, bool compress)
		{
			byte[] bytesDouble = BitConverter.GetBytes (value);
			if (BitConverter.IsLittleEndian) {
				Array.Reverse (bytesDouble);
			}
			if (compress) {
				bytesDouble = compressNumberBytes (bytesDouble);
			}
			return bytesDouble;
		}

		public static double bytesToDouble (byte[] value, bool compress)
		{
			if (value == null || value.Length == 0) {
				return 0;
			}
			// Compressed input is padded back to eight bytes. Uncompressed input must already hold
			// eight, and the reverse below then rewrites the caller's array.
			if (compress) {
				value = decompressNumberBytes (value, 8);
			}
			if (BitConverter.IsLittleEndian) {
				Array.Reverse (value);
			}
			return BitConverter.ToDouble (value, 0);
		}

		public static byte[] charToBytes (string value)
		{
			if (value == null) {
				value = string.Empty;
			}
			byte[] by = System.Text.Encoding.UTF8.GetBytes (value.ToCharArray ());
			return by;
		}

		public static string bytesToChar (byte[] value)
		{
			if (value == null || value.Length == 0) {
				return string.Empty;
			}

			string result = System.Text.Encoding.UTF8.GetString (value);
			return result;
		}

		/// <summary>
		/// Compress the number bytes,压缩byte数组，把byte数组，前面为0的项删除
		/// </summary>
		/// <returns>The number bytes.</returns>
		/// <param name="value">Value.</param>
		public static byte[] compressNumberBytes (byte[] value)
		{
			if (value == null || value.Length == 0) {
				return null;
			}

			bool flg = false;
			int i = 0;
			int len = 0;
			byte[] result = null;

			// Everything from the first nonzero byte to the end is kept. Example: [0, 0, 1, 0x2C]
			// gives [1, 0x2C].
			for (i = 0; i < value.Length; i++) {
				if (value [i] != 0 && !flg) {
					flg = true;
				}

				if (flg) {
					len = value.Length - i;
					result = new byte[len];
					for (int j = 0; j < len; j++) {
						result [j] = value [i + j];
					}
					break;
				}
			}

			// An all-zero input keeps one zero byte, so 0 still has a one-byte body.
			if (!flg) {
				result = new byte[1];
				result [0] = 0;
			}

			return result;
		}

		/**
		 * length有效长度至少为2 大端法(高字节在前)
		 * */
		public static byte[] compressLen (int len)
		{
			byte[] barr = null;
			int length = 0;
			byte[] result = null;
			barr = intToBytes (len, false);
			// Only the last two big-endian bytes are kept, so values above 65535 lose their upper
			// bits. Example: 70000 = 0x00011170 gives [0x11, 0x70], which decompressLen reads as
			// 4464.
			length = barr.Length - 2;
			result = new byte[length];
			for (int i = 0; i < length; i++) {
				result [i] = barr [2 + i];
			}
			return result;
		}

		/**
		 * length有效长度至少为2 大端法(高字节在前)
		 * */
		public static int decompressLen (byte[] value)
		{
			int length = 4;
			byte[] result = new byte[length];

			int idx = value.Length - 1;
			// The last two input bytes fill positions 2 and 3, and any missing byte stays zero.
			// The result therefore lies in 0..65535, and extra leading bytes are ignored.
			for (int i = length - 1; i >= 2; i--) {
				if (idx >= 0) {
					result [i] = value [idx];
					idx--;
				} else {
					result [i] = 0;
				}
			}

			return bytesToInt (result, false);
		}

		/// <summary>
		/// Decompress the number bytes., 解压缩byte,补全在前面被压缩掉的byte
		/// </summary>
		/// <returns>The number bytes.</returns>
		/// <param name="value">Value.</param>
		/// <param name="numberLength">Number length.</param>
		public static byte[] decompressNumberBytes (byte[] value, int numberLength)
		{
			if (value == null || value.Length == 0) {
				return null;
			}
			byte[] result = new byte[numberLength];

			// Copying from the right end right-aligns the input: missing leading bytes become
			// zero, and input longer than numberLength loses its leading bytes. Example: [1, 0x2C]
			// with 4 gives [0, 0, 1, 0x2C].
			int i = value.Length - 1;
			for (int j = numberLength - 1; j >= 0; j--) {
				if (i >= 0) {
					result [j] = value [i];
					i--;
				} else {
					result [j] = 0;
				}
			}

			return result;
		}

		/// <summary>
		/// Ints to bytes, 对int数组进行编码，编码方式为[编码字符的长度(最长为2 byte)及编码符号 + 编码字符(每个数字为1到4 byte)]重复
		/// </summary>
		/// <returns>The to bytes.</returns>
		/// <param name="array">Array.</param>
		public static byte[] intArrayToBytes (int[] array)
		{
			byte[] result = null;
			byte[] itemBytes, elementBytes;
			byte[] temp = null;
			int len, j, i, value, n;
			bool signFlag = true;

			if (array == null || array.Length == 0) {
				return null;
			}

			// Six bytes per element is the most one element can need: a header of up to two bytes
			// plus a body of up to four. Only the n bytes actually written are copied out at the
			// end.
			temp = new byte[array.Length * 6];
			len = array.Length;
			n = 0;

			for (i = 0; i < len; i++) {
				value = array [i];
				// The sign goes into the header and the body holds the absolute value. Zero counts
				// as positive, and int.MinValue makes Math.Abs throw OverflowException.
				signFlag = (value >= 0) ? true : false;
				value = Math.Abs (value);
				itemBytes = intToBytes (value, true);
				// The header stores the body's byte count, 1 to 4, which is below 64, so every int
				// header is one byte. Example: [300, -5] becomes [0x42, 0x01, 0x2C, 0x01, 0x05].
				elementBytes = encodeLength (itemBytes.Length, signFlag);

				for (j = 0; j < elementBytes.Length; j++) {
					temp [n++] = elementBytes [j];
				}
				for (j = 0; j < itemBytes.Length; j++) {
					temp [n++] = itemBytes [j];
				}
			}

			len = n;
			result = new byte[len];
			for (i = 0; i < len; i++) {
				result [i] = temp [i];
			}

			temp = null;
			return result;
		}

		/// <summary>
		/// Bytes the type of to array., 解码Int数组
		/// </summary>
		/// <returns>The to array.</returns>
		/// <param name="array">Array.</param>
		public static int[] byteToIntArray (byte[] array)
		{

			if (array == null || array.Length == 0) {
				return null;
			}
			int[] temp = new int[array.Length];
			int[] lenInfo;
			int[] result;
			int byteLength, j, n;
			int len = array.Length;
			int i = 0;

			n = 0;
			while (i < len) {
				int value;
				byte[] tempBytes;
				int[] bitArray;
				bool bit7 = false;
				bool signFlag = false;
				j = 0;

				bitArray = getBitArray (array [i]);
				bit7 = (bitArray [7] == 0) ? false : true;
				signFlag = (bitArray [6] == 0) ? false : true;
				// Header bit 8 marks a two-byte header; a stream that ends inside such a header
				// returns null.
				if (bit7) {
					if (i + 1 >= len) {
						return null;
					}
					tempBytes = new byte[2];
					tempBytes [0] = array [i];
					tempBytes [1] = array [i + 1];
					i = i + 2;
				} else {
					tempBytes = new byte[1];
					tempBytes [0] = array [i];
					i++;
				}
				lenInfo = decodeLength (tempBytes);
				byteLength = lenInfo [0];
				// A body running past the end of the input makes the whole result null, not a
				// partial array.
				if (byteLength > len - i) {
					return null;
				}
				tempBytes = new byte[byteLength];
				for (j = 0; j < byteLength; j++) {
					tempBytes [j] = array [i];
					i++;
				}

				value = bytesToInt (tempBytes, true);
				// A clear sign bit restores a negative value. Example: 0x01 followed by 0x05
				// decodes to -5.
				value = (!signFlag) ? value * -1 : value;
				temp [n] = value;
				n++;
			}

			len = n;
			result = new int[len];
			i = 0;
			for (; i < len; i++) {
				result [i] = temp [i];
			}

			return result;
		}

		/// <summary>
		/// Doubles the type of to bytes.
		/// </summary>
		/// <returns>The to bytes.</returns>
		/// <param name="array">Array.</param>
		public static byte[] doubleArrayToBytes (double[] array)
		{
			byte[] result = null;
			byte[] itemBytes, elementBytes;
			byte[] temp = null;
			int len, j, i, n;
			double value;
			bool signFlag = true;

			if (array == null || array.Length == 0) {
				return null;
			}

			temp = new byte[array.Length * 10];
			len = array.Length;
			n = 0;

			for (i = 0; i < len; i++) {
				value = array [i];
				signFlag = (value >= 0) ? true : false;
				value = Math.Abs (value);
				itemBytes = doubleToBytes (value, true);
				elementBytes = encodeLength (itemBytes.Length, signFlag);

				for (j = 0; j < elementBytes.Length; j++) {
					temp [n++] = elementBytes [j];
				}
				for (j = 0; j < itemBytes.Length; j++) {
					temp [n++] = itemBytes [j];
				}
			}

			len = n;
			result = new byte[len];
			for (i = 0; i < len; i++) {
				result [i] = temp [i];
			}

			temp = null;
			return result;
		}

		public static double[] byteToDoubleArray (byte[] array)
		{

			if (array == null || array.Length == 0) {
				return null;
			}
			double[] temp = new double[array.Length];
			int[] lenInfo;
			double[] result;
			int byteLength, j, n;
			int len = array.Length;
			int i = 0;

			n = 0;
			while (i < len) {
				double value;
				byte[] tempBytes;
				int[] bitArray;
				bool bit7 = false;
				bool signFlag = false;
				j = 0;

				bitArray = getBitArray (array [i]);
				bit7 = (bitArray [7] == 0) ? false : true;
				signFlag = (bitArray [6] == 0) ? false : true;
				if (bit7) {
					if (i + 1 >= len) {
						return null;
					}
					tempBytes = new byte[2];
					tempBytes [0] = array [i];
					tempBytes [1] = array [i + 1];
					i = i + 2;
				} else {
					tempBytes = new byte[1];
					tempBytes [0] = array [i];
					i++;
				}

				lenInfo = decodeLength (tempBytes);
				byteLength = lenInfo [0];
				if (byteLength > len - i) {
					return null;
				}
				tempBytes = new byte[byteLength];
				for (j = 0; j < byteLength; j++) {
					tempBytes [j] = array [i];
					i++;
				}
				// The body is padded back to eight bytes before conversion, and then the header's
				// sign bit restores negatives.
				value = bytesToDouble (tempBytes, true);
				value = (!signFlag) ? value * -1 : value;
				temp [n] = value;
				n++;
			}

			len = n;
			result = new double[len];
			i = 0;
			for (; i < len; i++) {
				result [i] = temp [i];
			}

			return result;
		}

		public static byte[] charArrayToBytes (string[] array)
		{
			byte[] result = null;
			byte[] itemBytes, elementBytes;
			byte[] temp = null;
			int len, j, i, n, slen;
			string value;
			bool signFlag = true;

			if (array == null || array.Length == 0) {
				return null;
			}

			len = array.Length;
			slen = 0;
			for (i = 0; i < len; i++) {
				// Each element of the caller's array is replaced by its StringUtil.chgSpace
				// result. The capacity allows three UTF-8 bytes per char plus a two-byte header.
				array [i] = StringUtil.chgSpace (array [i]);
				slen = slen + array [i].Length * 3 + 2;
			}
			temp = new byte[slen];
			len = array.Length;
			n = 0;

			for (i = 0; i < len; i++) {
				value = array [i];
				// Strings carry no sign, so bit 7 of every string header is clear. A body longer
				// than MaxIntValue bytes makes encodeLength throw.
				signFlag = false;
				itemBytes = charToBytes (value);
				elementBytes = encodeLength (itemBytes.Length, signFlag);

				for (j = 0; j < elementBytes.Length; j++) {
					temp [n++] = elementBytes [j];
				}
				for (j = 0; j < itemBytes.Length; j++) {
					temp [n++] = itemBytes [j];
				}
			}

			len = n;
			result = new byte[len];
			for (i = 0; i < len; i++) {
				result [i] = temp [i];
			}

			temp = null;
			return result;
		}

		public static string[] byteToCharArray (byte[] array)
		{

			if (array == null || array.Length == 0) {
				return null;
			}
			string[] temp = new string[array.Length];
			int[] lenInfo;
			string[] result;
			int byteLength, j, n;
			int len = array.Length;
			int i = 0;

			n = 0;
			while (i < len) {
				string value;
				byte[] tempBytes;
				int[] bitArray;
				bool bit7 = false;

				j = 0;
				bitArray = getBitArray (array [i]);
				// This is the same walk as byteToIntArray, except that the sign bit is ignored and
				// a zero-length body becomes an empty string.
				bit7 = (bitArray [7] == 0) ? false : true;
				if (bit7) {
					if (i + 1 >= len) {
						return null;
					}
					tempBytes = new byte[2];
					tempBytes [0] = array [i];
					tempBytes [1] = array [i + 1];
					i = i + 2;
				} else {
					tempBytes = new byte[1];
					tempBytes [0] = array [i];
					i++;
				}

				lenInfo = decodeLength (tempBytes);
				byteLength = lenInfo [0];
				if (byteLength > len - i) {
					return null;
				}
				tempBytes = new byte[byteLength];
				for (j = 0; j < byteLength; j++) {
					tempBytes [j] = array [i];
					i++;
				}
				value = bytesToChar (tempBytes);
				temp [n] = value;
				n++;
			}

			len = n;
			result = new string[len];
			i = 0;
			for (; i < len; i++) {
				result [i] = temp [i];
			}
			return result;
		}

		public static string printBit (byte data)
		{
			int[] bitArray = BytesUtil.getBitArray (data);
			int len = bitArray.Length;
			string str = string.Empty;
			for (int i = (len - 1); i >= 0; i--) {
				str += bitArray [i];
			}
			return str;
		}

		/**二进制工具 */
		public static int GetBit (byte b, int index)
		{
			// index counts from 0 at the lowest bit, so GetBit(b, 6) reads the bit that setBit(b,
			// 7, ...) writes.
			return ((b & (1 << index)) > 0) ? 1 : 0;
		}


		/// <summary>
		/// 设置为1。
		/// </summary>
		public static byte SetBit (byte b, int index)
		{
			return (byte)(b | (1 << index));
		}

		/// <summary>
		/// 取反。
		/// </summary>
		public static byte ReverseBit (byte b, int index)
		{
			return (byte)(b ^ (byte)(1 << index));
		}
	}
}
