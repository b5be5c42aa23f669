/*
 * Plain holder for one fight button's settings and its UI objects, with public fields and no
 * behaviour.
 */
using UnityEngine;

namespace VelteLix
{
  public class CityFightButtonBean
  {
    public int id = 0;
    public int level = 0;
    public string gunGoodsID = string.Empty;
    public int count = 0;
    public string standMapID = string.Empty;
    public UIImageButton button = null;
    public UILabel label = null;
    public GameObject go = null;
    public string groupName = string.Empty;

    public CityFightButtonBean()
    {
    }
  }
}
