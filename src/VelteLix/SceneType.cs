/*
 * Names the three load modes that UnitySceneManager.enter accepts as its loadType argument.
 */
using UnityEngine;

namespace VelteLix
{
	public class SceneType
	{
		public SceneType ()
		{
		}

		public static string AdditiveAsync = "AdditiveAsynchronize";
		public static string Async = "Asynchronize";
		public static string Sync = "Synchronize";
	}
}
