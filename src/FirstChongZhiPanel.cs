/*
 * Runs the first-recharge reward panel. Start fills every label with a localized string from the
 * "SignPanel" script table, formatting 588 into the diamond text. GetAllChongZhiItem walks the
 * reward entries and grants each one by type: weapon, item, gold or diamond. It then updates the
 * token display, hides both buttons and sets PrizeLingQuState. ShouChongItem holds one reward
 * entry, and its amount is text that is parsed at grant time.
 */
using UnityEngine;
using System.Collections.Generic;

using  VelteLix;
public class FirstChongZhiPanel : MonoBehaviour
{


    public List<GameObject> PrizeLists;
    public GameObject GetBtn;
    public GameObject chongZhiBtn;
    public GameObject LoginButton;
    public GameObject FirstButton;
    public UILabel IderStr;
    public UILabel chongzhi;
    public UILabel Renyi;
    public UILabel Song;
    public UILabel Context01;
    public UILabel BigBag;
    public UILabel Context02;
    public UILabel btnGetStr;
    public UILabel btnChongZhi;
    public Texture goldPic;
    public Texture DfiPic;
    List<ShouChongItem> shouChong;
    int commodityIndex;

    public UILabel PanelTitle;

    #region UI_Show

    void Start()
    {
        IderStr.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("MyIder");
        chongzhi.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("YouChongZhi");
        Renyi.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("RandromMoney");
        Song.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("SongStr");
        Context01.text = string.Format(StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds"), "588");
        BigBag.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("BigGiftBag");
        Context02.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("FirstChongZhi");
        btnGetStr.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("LingQu");
        btnChongZhi.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("FirstChongBtn");
        PanelTitle.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("TitleStr");
        FirstButton.GetComponentInChildren<UILabel>().text= StaticGameScripts.GetSceneScript("SignPanel").GetScript("TitleStr");

    }

    /// <summary>
    /// Slot i gets its texture on the object named "Tu_gift" plus (i+1), e.g. slot 0 uses
    /// "Tu_gift1", and its amount on the label under its first child. jiangpin needs at least as
    /// many entries as PrizeLists.
    /// </summary>
    void InitPanelItem(List<ShouChongItem> jiangpin)
    {
        int num = 0;
        for (int i = 0; i < PrizeLists.Count; i++)
        {
            num = i + 1;
            GameObject.Find("Tu_gift" + (num)).GetComponent<UITexture>().mainTexture = jiangpin[i].ShouChongTexture;
            PrizeLists[i].transform.GetChild(0).GetComponentInChildren<UILabel>().text = jiangpin[i].ShouChongItemNum;
        }
    }

    #endregion

    #region 领取物品

    /// <summary>
    /// 领取全部首冲物品
    /// </summary>
    public void GetAllChongZhiItem()
    {
        // Proceeds only when exactly one touch is active, so zero touches or a multi-touch does
        // nothing.
        if (Input.touchCount != 1)
        {
            return;
        }
        for (int i = 0; i < shouChong.Count; i++)
        {
            Debug.Log("shouChongId" + shouChong[i].ItemId);
            if (shouChong[i].ItemType == ShouChongItemType.Weapon)
            {
                SyncWeaponData(shouChong[i].ItemId);
            }
            else if (shouChong[i].ItemType == ShouChongItemType.Item)
            {
                SyncItemData(shouChong[i]);
            }
            else if (shouChong[i].ItemType == ShouChongItemType.gold)
            {
                // int.Parse throws on non-numeric text; the loop then stops with earlier grants
                // already applied, while the buttons and claimed state stay unchanged.
                SyncTokenData(int.Parse(shouChong[i].ShouChongItemNum), true);
            }
            else if (shouChong[i].ItemType == ShouChongItemType.diamond)
            {
                SyncTokenData(int.Parse(shouChong[i].ShouChongItemNum), false);
            }
        }
        CommonTools.UpdateToken();
        // Hiding both buttons and setting the state flag come after all grants, so they happen
        // only if every entry was granted.
        GetBtn.SetActive(false);
        chongZhiBtn.SetActive(false);
        PlayerStoreData.Instance.PrizeLingQuState = true;
    }

    /// <summary>
    /// 添加同步道具数据
    /// </summary>
    /// <param name="GetItem"></param>
    void SyncItemData(ShouChongItem GetItem)
    {


        Debug.Log("领取道具");


        if (PlayerStoreData.Instance.HasItem(GetItem.ItemId))
        {
            // An owned item gains the amount on its existing stack; an unowned one is added
            // through BuyItem with that count.
            PlayerStoreData.Instance.GetItem(GetItem.ItemId).number += int.Parse(GetItem.ShouChongItemNum);
        }
        else
        {
            PlayerStoreData.Instance.BuyItem(GetItem.ItemId, int.Parse(GetItem.ShouChongItemNum));
        }
    }
    /// <summary>
    /// 添加武器数据
    /// </summary>
    /// <param name="WeaponID"></param>
    void SyncWeaponData(int WeaponID)
    {
        // A weapon that is already owned is skipped, so it is never granted twice.
        if (!PlayerStoreData.Instance.HasGun(WeaponID))
        {
            Debug.Log("领取武器");
            PlayerStoreData.Instance.BuyGun(WeaponID);
        }
    }

    void SyncTokenData(int Token, bool isGold)
    {
        if (isGold)
        {
            PlayerStoreData.Instance.Gold += Token;
        }
        else
        {
            PlayerStoreData.Instance.Diamond += Token;
        }
        // Saves after each currency grant; the item and weapon paths do not call SaveData here.
        PlayerStoreData.Instance.SaveData();
    #endregion
    }

}

public class ShouChongItem
{
    int id;
    int itemId;
    ShouChongItemType itemType;

    Texture _shouChongTexture;
    /// <summary>
    /// Kept as text because it is both shown on a label and parsed as an int when granted.
    /// </summary>
    string _shouChongItemNum;

    public Texture ShouChongTexture
    {
        get { return _shouChongTexture; }
        set { _shouChongTexture = value; }
    }
    public string ShouChongItemNum
    {
        get { return _shouChongItemNum; }
        set { _shouChongItemNum = value; }
    }
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    public int ItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }
    public ShouChongItemType ItemType
    {
        get { return itemType; }
        set { itemType = value; }
    }
}
