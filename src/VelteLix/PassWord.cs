using System;
using UnityEngine;

namespace VelteLix {
	public class PassWord{
		public PassWord ()
		{
		}
		
		/// <summary>
		/// 异或算法
		/// 加解密
		/// 混淆方法，钥匙索引为(数据长度+位置) mod 钥匙长度，该字符乘以(位置+1)再 mod 255
		/// </summary>
		/// <param name="instream">
		/// A <see cref="System.Byte"/> array
		/// 需加解密的数据
		/// </param>
		/// <param name="key">
		/// A <see cref="System.String"/>
		/// 钥匙
		/// </param>
		/// <returns>
		/// A <see cref="System.Byte"/> array
		/// </returns>
		public static byte[] xor (byte[] instream, string key){
			int length = 0;
			try{
				// The array is transformed in place and the same reference is returned. Applying
				// the method twice with the same key restores the data.
				if (instream == null) return null;
				string keyInfo = key;
				length = keyInfo.Length;
				char[] skeyArray = keyInfo.ToCharArray();
				int binLenth = instream.Length;
				int i;
				int newIndex;//新索引
				int newChar;//混淆的字符
				  
				for(i=0;i<binLenth;i++){
					// Example: with data length 4 and key length 3, i = 2 uses key index 0. A key
					// char of 100 there gives 100 * 3 % 255 = 45. An empty key throws on % 0
					// before any byte changes.
					newIndex = (binLenth+i) % length;
					newChar = skeyArray[newIndex] * (i+1) % 255;
					instream[i] = (byte)(instream[i] ^ newChar);
				}
			}catch(Exception ex){
				Debug.Log(ex.Message + "\n" + ex.StackTrace);
			}
			return instream;
		}
	}

}
