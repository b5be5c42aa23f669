using UnityEngine;

public class TokenItemAllInfo : MonoBehaviour {
    public int Id;
    public UITexture TokenBackType;
	public UITexture TokenType;
	public UILabel Preferential;
	public UILabel RMB;
    public UILabel TokenNum;
    public BuyItemType CurrType;
}
