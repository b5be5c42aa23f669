/*
 * Thin wrappers over JsonFx's JsonReader and JsonWriter for Hashtables, typed objects and JSON
 * text.
 */
namespace VelteLix{
	using System;
	using System.Text.RegularExpressions; 
	using System.Collections;
	using UnityEngine;
	using JsonFx.Json;
	public class JsonUtil
	{
		public JsonUtil (){}
		public static Hashtable toHashtable (string json) {
	        return JsonReader.Deserialize(json,typeof(Hashtable)) as Hashtable;
		}
		public static string toJson(object obj){
			if(obj == null) return string.Empty;
			string result = JsonWriter.Serialize(obj);
			result = Regex.Replace(result, @"(?<!\\)((?:\\\\)*)\\u([0-9a-fA-F]{4})", m => {
				int code = Convert.ToInt32(m.Groups[2].Value, 16);
				return code < 0x80 ? m.Value : m.Groups[1].Value + (char)code;
			});
			return result;
		}
		public static object toObject (string json,Type type) {
	        return JsonReader.Deserialize(json,type);
	    }
	}
}
