/*
 * Converts loosely typed values among DateTime, int, double, string, byte arrays and streams by
 * switching on the runtime type name, and turns strings into float or bool. Most converters send
 * unusual types through getString to get text first and then parse that text, so getString's
 * formatting decides what they accept. Each get method except getString catches exceptions and
 * returns a default value (MinValue, 0, 0.0, a stream holding the text "null", or null) instead of
 * throwing. The two string helpers also log the error to the Unity console. Text-to-byte steps use
 * Encoding.Default, while getString decodes byte arrays as UTF-8.
 */
using System;
using System.IO;

namespace VelteLix
{
    /// <summary>
    /// Holds only static helpers; an instance carries no state.
    /// </summary>
    class ConvertType
    {
        public ConvertType() { }

        #region 类型转换
        /// <summary>
        /// 将object转为DateTime类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime getDateTime(object value)
        {
            try
            {
                if (value == null)
                {
                    return DateTime.MinValue;
                }
                // Matches on the full type name text, so only these exact types are recognised;
                // float, decimal or subclasses fall to default and give MinValue.
                switch (value.GetType().ToString())
                {
                    case "System.String":
                        // DateTime.Parse follows the current culture, so the same text can parse
                        // differently per machine; unparsable text throws into the catch and gives
                        // MinValue.
                        return DateTime.Parse((String)value);
                    case "System.Int64":
                        // Numbers, booleans, streams and byte arrays are first rendered as text by
                        // getString and then parsed; a bool becomes "true" or "false", which
                        // DateTime.Parse rejects, so that case ends as MinValue.
                        return ConvertType.getDateTime(ConvertType.getString(value));
                    case "System.Int32":
                        return ConvertType.getDateTime(ConvertType.getString(value));
                    case "System.Boolean":
                        return ConvertType.getDateTime(ConvertType.getString(value));
                    case "System.Double":
                        return ConvertType.getDateTime(ConvertType.getString(value));
                    // Reading a stream through getString consumes it from its current position.
                    case "System.IO.MemoryStream":
                        return ConvertType.getDateTime(ConvertType.getString(value)); ;
                    case "System.Byte[]":
                        return ConvertType.getDateTime(ConvertType.getString(value));
                    case "System.DateTime":
                        return (DateTime)value;
                    default:
                        return DateTime.MinValue;
                }
            }
            catch(Exception e)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// 将object转为int类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Int32 getInt(object value)
        {
            try
            {
                if (value == null)
                {
                    return 0;
                }
                switch (value.GetType().ToString())
                {
                    case "System.Int32":
                        return (Int32)value;
                    case "System.Int64":
                        // The Int64 is turned into text and parsed as Int32, so a value outside
                        // Int32 range throws OverflowException and the method returns 0; e.g.
                        // 5000000000 gives 0.
                        return Int32.Parse(((Int64)value).ToString());
                    case "System.Double":
                        // Math.Round with zero digits rounds halves to the even neighbour: 2.5
                        // gives 2, 3.5 gives 4, -1.5 gives -2.
                        return (Int32)Math.Round((Double)value, 0);
                    case "System.String":
                        // Only integer text parses; "12.5" or "abc" throws and the method returns
                        // 0.
                        return (Int32.Parse((String)value));
                    case "System.Boolean":
                        // Booleans and dates are not converted; both map to 0.
                        return 0;
                    case "System.DateTime":
                        return 0;
                    case "System.IO.MemoryStream":
                        // Stream and byte array contents are decoded to text by getString and then
                        // parsed as an integer.
                        return ConvertType.getInt(ConvertType.getString(value));
                    case "System.Byte[]":
                        return ConvertType.getInt(ConvertType.getString(value));
                    default:
                        return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 将object转换为double类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Double getDouble(object value)
        {
            try
            {
                if (value == null)
                {
                    return 0.0;
                }
                switch (value.GetType().ToString())
                {
                    case "System.Double":
                        return (Double)value;
                    case "System.Int32":
                        return Double.Parse(((Int32)value).ToString());
                    case "System.Int64":
                        return Double.Parse(((Int64)value).ToString());
                    case "System.String":
                        // Parsing follows the current culture's decimal separator, so "1.5" can
                        // fail where the separator is a comma, and the method then returns 0.0.
                        return (Double.Parse((String)value));
                    case "System.Boolean":
                        return 0.0;
                    case "System.DateTime":
                        return 0.0;
                    case "System.IO.MemoryStream":
                        // Stream and byte array contents go through getInt rather than
                        // Double.Parse, so text "3" gives 3.0 and text "2.7" gives 0.0, because
                        // getInt's parse fails.
                        return ConvertType.getInt(ConvertType.getString(value));
                    case "System.Byte[]":
                        return ConvertType.getInt(ConvertType.getString(value));
                    default:
                        return 0.0;
                }
            }
            catch
            {
                return 0.0;
            }
        }


        /// <summary>
        /// 将object转为内存流
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Stream getStream(object value)
        {
            try {
                if (value == null)
                {
                    // Null, any unlisted type such as Double, and any exception all produce a
                    // stream over the bytes of the text "null", so callers never receive a null
                    // stream.
                    return new MemoryStream(System.Text.Encoding.Default.GetBytes("null"));
                }
                switch (value.GetType().ToString())
                {
                    case "System.String":
                        // Encoding.Default depends on the runtime and platform, so the bytes for
                        // non-ASCII text can differ between environments.
                        return new MemoryStream(System.Text.Encoding.Default.GetBytes((String)value));
                    case "System.Int64":
                        return new MemoryStream(System.Text.Encoding.Default.GetBytes(ConvertType.getString(value)));
                    case "System.Int32":
                        return new MemoryStream(System.Text.Encoding.Default.GetBytes(ConvertType.getString(value)));
                    case "System.Boolean":
                        return new MemoryStream(System.Text.Encoding.Default.GetBytes(ConvertType.getString(value)));
                    case "System.DateTime":
                        return new MemoryStream(System.Text.Encoding.Default.GetBytes(ConvertType.getString(value)));
                    case "System.Byte[]":
                        // A byte array is decoded as UTF-8 by getString and re-encoded with
                        // Encoding.Default, so its bytes come back unchanged only where both
                        // encodings agree on that content.
                        return new MemoryStream(System.Text.Encoding.Default.GetBytes(ConvertType.getString(value)));
                    case "System.IO.MemoryStream":
                        // ToArray copies the whole buffer whatever the source's position, so the
                        // returned stream is independent of the input and starts at position 0.
                        return new MemoryStream(((MemoryStream)value).ToArray());
                    default:
                        return new MemoryStream(System.Text.Encoding.Default.GetBytes("null"));
                }
            }
            catch {
                return new MemoryStream(System.Text.Encoding.Default.GetBytes("null"));
            } 
        }

        /// <summary>
        /// 将object转为字节数组
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] getByte(object value)
        {
            try {
                if (value == null)
                {
                    // Null input, unlisted types such as Double, and exceptions return null rather
                    // than an empty array.
                    return null;
                }
                switch (value.GetType().ToString())
                {
                    case "System.String":
                        return System.Text.Encoding.Default.GetBytes((String)value);
                    case "System.Int64":
                        return System.Text.Encoding.Default.GetBytes(ConvertType.getString(value));
                    case "System.Int32":
                        return System.Text.Encoding.Default.GetBytes(ConvertType.getString(value));
                    case "System.Boolean":
                        return System.Text.Encoding.Default.GetBytes(ConvertType.getString(value));
                    case "System.DateTime":
                        return System.Text.Encoding.Default.GetBytes(ConvertType.getString(value));
                    case "System.IO.MemoryStream":
                        // The stream is read to text by getString, which consumes it, and that
                        // text is re-encoded.
                        return System.Text.Encoding.Default.GetBytes(ConvertType.getString(value));
                    case "System.Byte[]":
                        // The same array instance is returned, so changes to the result affect the
                        // caller's array.
                        return (byte[])value;
                    default:
                        return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 将object转为String
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static String getString(object obj)
        {
            // There is no null check and no catch here: a null obj throws NullReferenceException
            // to the caller. The other converters test for null before calling this method.
            switch (obj.GetType().ToString())
            {
                case "System.DateTime":
                    // The numeric and date cases also write the result and its type to the console
                    // before returning it.
                    Console.WriteLine(((DateTime)obj).ToLongDateString());
                    Console.WriteLine(((DateTime)obj).ToLongDateString().GetType());
                    // ToLongDateString keeps only the date, in the current culture's long format,
                    // so getStream and getByte store dates without their time of day.
                    return ((DateTime)obj).ToLongDateString();
                case "System.Int32":
                    Console.WriteLine(((int)obj).ToString());
                    Console.WriteLine(((int)obj).ToString().GetType());
                    return ((int)obj).ToString();
                case "System.Int64":
                    Console.WriteLine(((Int64)obj).ToString());
                    Console.WriteLine(((Int64)obj).ToString().GetType());
                    return ((Int64)obj).ToString();
                case "System.Double":
                    Console.WriteLine(((Double)obj).ToString());
                    Console.WriteLine(((Double)obj).ToString().GetType());
                    return ((Double)obj).ToString();
                case "System.IO.MemoryStream":
                    Stream stream = (Stream)obj;
                    StreamReader r = new StreamReader(stream);
                    String sr = String.Empty;
                    // Lines are read until Peek reports no more data and are joined without
                    // separators, so "a\nb" yields "ab"; reading starts at the stream's current
                    // position.
                    while (r.Peek() > -1)
                    {
                        String _s = r.ReadLine();
                        sr += _s;
                    }
                    Console.WriteLine(sr);
                    Console.WriteLine(sr.GetType());
                    return sr;
                case "System.Byte[]":
                    // Byte arrays are decoded as UTF-8 here, while the byte-producing methods
                    // encode with Encoding.Default.
                    return System.Text.Encoding.UTF8.GetString((Byte[])obj);
                case "System.Boolean":
                    // Booleans become lowercase "true" or "false", unlike Boolean.ToString, which
                    // gives "True" or "False".
                    if (!(Boolean)obj)
                        return "false";
                    return "true";
                default:
                    // Unlisted types, such as float, yield null.
                    return null;
            }
        }
        #endregion
        public static float stringToFloat(string data)
        {
            try
            {
                // Empty or null text yields 0 without any parsing.
                if (data == string.Empty || data == null) { return 0; }
                // float.Parse follows the current culture; a parse failure is logged to the Unity
                // console and 0 is returned.
                return float.Parse(StringUtil.chgSpace(data));
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e.Message + "\n" + e.StackTrace);
            }
            return 0;
        }

        public static bool stringToBool(string data)
        {
            try
            {
                if (data == string.Empty || data == null) { return false; }
                // Lowering makes the test case-insensitive, so "TRUE" gives true; "1", "yes" or
                // any other text gives false.
                data = StringUtil.chgSpace(data).ToLower();
                if (data == "true") { return true; }
                return false;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e.Message + "\n" + e.StackTrace);
            }
            return false;
        }
    }
}
