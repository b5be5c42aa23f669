using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Text lookup. The game's strings are written in Chinese (cn), so cn gives each text as is;
	/// another language reads config/language/&lt;language&gt; ("原文=译文" lines) once, and a text
	/// missing there stays as written.
	/// </summary>
	public class Language
	{
		public static string cn = "cn";

		private static string _loaded = string.Empty;
		private static HashMap _words = new HashMap();

		public static string get(string text)
		{
			if(text == null)
			{
				return string.Empty;
			}
			string language = GameConstants.language;
			if(language == cn)
			{
				return text;
			}
			if(_loaded != language)
			{
				load(language);
			}
			string word = _words.get(text) as string;
			return word == null ? text : word;
		}

		private static void load(string language)
		{
			_loaded = language;
			_words.clear();
			string contents = string.Empty + Resources.Load("config/language/" + language);
			foreach(string line in contents.Split('\n'))
			{
				int index = line.IndexOf('=');
				if(index <= 0)
				{
					continue;
				}
				_words.put(line.Substring(0, index).Trim(), line.Substring(index + 1).Trim());
			}
		}
	}
}
