using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    // A 2D scene or building layout: its sprites and, for scenes, the walkable grid cells.
    public class Scene2DBuildingBean
    {
        public string name;
        public List<Scene2DLibBean> list = new List<Scene2DLibBean>();
        public List<Vector2> walkableGrid;
    }
}
