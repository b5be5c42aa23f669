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
			// A null object gives an empty string rather than "null".
			if(obj == null) return string.Empty;
			string result = JsonWriter.Serialize(obj);
			result = Regex.Unescape(result);
			return result;
		}
		public static object toObject (string json,Type type) {
	        return JsonReader.Deserialize(json,type);
	    }
	}
}
