/*
 * Groups a game object, its box collider and a completion callback of type Dispatcher.Method.
 */
using UnityEngine;

namespace VelteLix{ 
	public class AStarBean{
		public GameObject go;
		public BoxCollider box;
		public Dispatcher.Method completeMethod;
	}
}
