using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VelteLix
{
	public static class StringUtil
	{
		/// <summary>
		/// getCountDownTime formats: hours, minutes and seconds ("hh:mm:ss"), or minutes,
		/// seconds and hundredths ("mm:ss:cc").
		/// </summary>
		public static int Time_S = 0;
		public static int Time_MS = 1;

		/// <summary>
		/// Separator of the fields of one row in a list sent as strings, e.g. "S1001#3#12.5".
		/// </summary>
		public static char RowSeparator = '#';

		private static Random _random = new Random();

		/// <summary>
		/// The value as text without leading and trailing blanks; null gives string.Empty.
		/// </summary>
		public static string chgSpace(this object obj)
		{
			if(obj == null)
			{
				return string.Empty;
			}
			return obj.ToString().Trim();
		}

		/// <summary>
		/// The value as text, null gives string.Empty; blanks are kept.
		/// </summary>
		public static string chgString(object obj)
		{
			if(obj == null)
			{
				return string.Empty;
			}
			return obj.ToString();
		}

		/// <summary>
		/// Whole number; a fraction is cut ("12.7" gives 12); empty or not a number gives 0.
		/// </summary>
		public static int chgInt(object obj)
		{
			string s = chgSpace(obj);
			int i;
			if(int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			{
				return i;
			}
			return (int)chgFloat(s);
		}

		public static long chgLong(object obj)
		{
			string s = chgSpace(obj);
			long l;
			if(long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
			{
				return l;
			}
			return (long)chgFloat(s);
		}

		public static float chgFloat(object obj)
		{
			float f;
			if(float.TryParse(chgSpace(obj), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			{
				return f;
			}
			return 0f;
		}

		/// <summary>
		/// "true", "y", "yes" and "1" (any case) give true; anything else false.
		/// </summary>
		public static bool chgBool(object obj)
		{
			string s = chgSpace(obj).ToLower();
			return s == "true" || s == "y" || s == "yes" || s == "1";
		}

		/// <summary>
		/// The first len characters; a shorter text is returned whole.
		/// </summary>
		public static string subString(string str, int len)
		{
			str = chgString(str);
			if(len < 0 || str.Length <= len)
			{
				return str;
			}
			return str.Substring(0, len);
		}

		/// <summary>
		/// Zeros in front up to len characters: ("7", 2) gives "07"; a longer text stays as is.
		/// </summary>
		public static string zeroPadding(string str, int len)
		{
			return chgSpace(str).PadLeft(len, '0');
		}

		/// <summary>
		/// Time left of totalMillis after elapsedMillis, in the format Time_S or Time_MS; it
		/// stops at zero ("00:00:00"). Example: 3 min after 61.5 s is "01:58:50" in Time_MS.
		/// </summary>
		public static string getCountDownTime(long totalMillis, long elapsedMillis, int format)
		{
			long left = totalMillis - elapsedMillis;
			if(left < 0)
			{
				left = 0;
			}
			long seconds = left / 1000;
			if(format == Time_MS)
			{
				return zeroPadding(string.Empty + seconds / 60, 2) + ":" + zeroPadding(string.Empty + seconds % 60, 2) + ":" + zeroPadding(string.Empty + left % 1000 / 10, 2);
			}
			return zeroPadding(string.Empty + seconds / 3600, 2) + ":" + zeroPadding(string.Empty + seconds / 60 % 60, 2) + ":" + zeroPadding(string.Empty + seconds % 60, 2);
		}

		/// <summary>
		/// Value of a parameter in a url's query or fragment, or in a "a=1&amp;b=2" reply, unescaped;
		/// string.Empty when it is not there.
		/// </summary>
		public static string getHttpParams(string url, string key)
		{
			url = chgString(url);
			string[] parts = url.Split('?', '#', '&');
			foreach(string part in parts)
			{
				int index = part.IndexOf('=');
				if(index > 0 && part.Substring(0, index).Trim() == key)
				{
					return Uri.UnescapeDataString(part.Substring(index + 1).Replace('+', ' '));
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// A random text of len letters and digits.
		/// </summary>
		public static string passwordBuilder(int len)
		{
			const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < len; i++)
			{
				sb.Append(chars[_random.Next(chars.Length)]);
			}
			return sb.ToString();
		}

		public static List<string> stringArrayToList(string[] array)
		{
			if(array == null)
			{
				return null;
			}
			return new List<string>(array);
		}

		public static string[] stringListToArray(List<string> list)
		{
			if(list == null)
			{
				return null;
			}
			return list.ToArray();
		}

		/// <summary>
		/// Each row joined with RowSeparator, for sending a table as a string list.
		/// </summary>
		public static List<string> listArrayTolistString(List<string[]> list)
		{
			if(list == null)
			{
				return null;
			}
			List<string> result = new List<string>();
			foreach(string[] row in list)
			{
				result.Add(row == null ? string.Empty : string.Join(RowSeparator.ToString(), row));
			}
			return result;
		}

		/// <summary>
		/// Each string split at RowSeparator back into its row; a null string gives a null row.
		/// </summary>
		public static List<string[]> listStringTolistArray(List<string> list)
		{
			if(list == null)
			{
				return null;
			}
			List<string[]> result = new List<string[]>();
			foreach(string row in list)
			{
				result.Add(row == null ? null : row.Split(RowSeparator));
			}
			return result;
		}
	}
}
