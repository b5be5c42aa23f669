using UnityEngine;

/// <summary>
/// The mission counter on the battle screen: the mission's icon and a text such as "3 / 10".
/// </summary>
public class IconSceneInfo : MonoBehaviour
{
	public UISprite icon;
	public UILabel info;

	public string Sprite
	{
		get { return icon ? icon.spriteName : string.Empty; }
		set
		{
			if (icon)
			{
				icon.spriteName = value;
			}
		}
	}

	public string TextInfo
	{
		get { return info ? info.text : string.Empty; }
		set
		{
			if (info)
			{
				info.text = value;
			}
		}
	}
}
