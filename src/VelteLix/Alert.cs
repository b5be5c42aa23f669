/*
 * Writes the given value to the Unity console in the form Alert(value).
 */
using UnityEngine;

namespace VelteLix
{
	public class Alert
	{
		public Alert()
		{

		}

		public void showAlert(string value)
		{
			Debug.Log("Alert("+value+")");
		}

	}
}
