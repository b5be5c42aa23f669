using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 奖品库: the prize table (Resources/LuckyWheel) and the prizes now on the wheel, one per slot.
/// Slot n (1..16) shows child n, Boutique n and LabNum n; a prize is drawn by the odds of the slots.
/// </summary>
public class BoutiqueStoreHouseManager : MonoBehaviour
{
    // Prizes of this level or lower are shielded by the luck option.
    public int lowLevel = 1;
    // The first prize a new player draws (LuckyWheelController.CreateTempItemFor).
    public int firstPrizeId = 14;
    // The task prize comes from prizes of this level and higher.
    public int taskPrizeLevel = 4;

    private List<TempItem> boutiqueTable;
    private Dictionary<int, PrizeData> returnTable;
    // Index = slot position - 1.
    private List<BoutiqueItem> luckyBoutiques = new List<BoutiqueItem>();
    private List<TempItem> wheelItems = new List<TempItem>();

    public List<BoutiqueItem> LuckyBoutiques
    {
        get { return luckyBoutiques; }
    }

    /// <summary>
    /// The slot of the new player's first prize; it is put on a slot of its level if the wheel lacks it.
    /// </summary>
    public int FirstPrizePosition
    {
        get
        {
            CheckWheel();
            foreach (TempItem item in wheelItems)
            {
                if (item.Id == firstPrizeId)
                {
                    return item.PositionNumber;
                }
            }
            TempItem first = FindBoutique(firstPrizeId);
            int index = 0;
            for (int i = 0; i < wheelItems.Count; i++)
            {
                if (first != null && wheelItems[i].Level == first.Level)
                {
                    index = i;
                    break;
                }
            }
            if (first != null)
            {
                PutInSlot(index, first, false);
            }
            return index + 1;
        }
    }

    void Start()
    {
        CheckWheel();
    }

    #region Table

    private List<TempItem> BoutiqueTable
    {
        get
        {
            if (boutiqueTable == null)
            {
                LoadTable();
            }
            return boutiqueTable;
        }
    }

    private void LoadTable()
    {
        boutiqueTable = new List<TempItem>();
        returnTable = new Dictionary<int, PrizeData>();
        TextAsset txt = Resources.Load("LuckyWheel", typeof(TextAsset)) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(txt.text);
        foreach (XmlNode node in doc.SelectNodes("BoutiqueRoot/Boutique"))
        {
            TempItem item = new TempItem();
            item.Id = int.Parse(node.Attributes["Id"].Value);
            item.Level = int.Parse(node.Attributes["Level"].Value);
            item.MainType = int.Parse(node.Attributes["MainType"].Value);
            item.Type = int.Parse(node.Attributes["Type"].Value);
            item.ValueNumber = int.Parse(node.Attributes["Num"].Value);
            item.Odds = float.Parse(node.Attributes["Odds"].Value, System.Globalization.CultureInfo.InvariantCulture);
            item.Image = node.Attributes["Image"].Value;
            boutiqueTable.Add(item);
            if (node.Attributes["ReturnType"] != null)
            {
                Prizetype type = (Prizetype)System.Enum.Parse(typeof(Prizetype), node.Attributes["ReturnType"].Value);
                returnTable[item.Id] = new PrizeData(type, int.Parse(node.Attributes["ReturnNum"].Value));
            }
        }
    }

    /// <summary>
    /// A copy of the table's row, or null.
    /// </summary>
    public TempItem FindBoutique(int id)
    {
        foreach (TempItem item in BoutiqueTable)
        {
            if (item.Id == id)
            {
                return Copy(item);
            }
        }
        return null;
    }

    /// <summary>
    /// What a prize pays instead when the player already has it (a gun, a hero): from the table,
    /// else 500 gold a level.
    /// </summary>
    public PrizeData ReturnPrizeOf(TempItem item)
    {
        PrizeData prize;
        if (BoutiqueTable != null && returnTable.TryGetValue(item.Id, out prize))
        {
            return new PrizeData(prize.Type, prize.Num);
        }
        return new PrizeData(Prizetype.Gold, 500 * Mathf.Max(1, item.Level));
    }

    private static TempItem Copy(TempItem item)
    {
        TempItem copy = new TempItem();
        copy.Id = item.Id;
        copy.Level = item.Level;
        copy.MainType = item.MainType;
        copy.Type = item.Type;
        copy.Odds = item.Odds;
        copy.ValueNumber = item.ValueNumber;
        copy.Image = item.Image;
        copy.ItemBack = item.ItemBack;
        copy.IsShield = item.IsShield;
        copy.PositionNumber = item.PositionNumber;
        return copy;
    }

    #endregion

    #region Draw

    /// <summary>
    /// Draws one slot of the wheel by the odds of its prize; shielded prizes cannot come.
    /// </summary>
    public TempItem ComputeBoutiqueByOdds()
    {
        CheckWheel();
        return Copy(ByOdds(wheelItems));
    }

    /// <summary>
    /// Draws the task prize by odds from the highest levels of the table.
    /// </summary>
    public TempItem TaskBoutiqueByOdds()
    {
        List<TempItem> high = new List<TempItem>();
        foreach (TempItem item in BoutiqueTable)
        {
            if (item.Level >= taskPrizeLevel)
            {
                high.Add(item);
            }
        }
        TempItem prize = Copy(ByOdds(high.Count > 0 ? high : BoutiqueTable));
        prize.IsShield = false;
        prize.PositionNumber = 0;
        return prize;
    }

    private static TempItem ByOdds(List<TempItem> items)
    {
        float total = 0f;
        TempItem last = null;
        foreach (TempItem item in items)
        {
            if (!item.IsShield)
            {
                total += item.Odds;
                last = item;
            }
        }
        float pick = Random.Range(0f, total);
        foreach (TempItem item in items)
        {
            if (item.IsShield)
            {
                continue;
            }
            pick -= item.Odds;
            if (pick <= 0f)
            {
                return item;
            }
        }
        return last != null ? last : items[0];
    }

    #endregion

    #region Wheel

    private void CheckWheel()
    {
        if (wheelItems.Count == 0)
        {
            UpdateBoutiqueinLuckWheel(false);
        }
    }

    /// <summary>
    /// Fills every slot again: so many prizes of each level (the controller's levelXxxBoutuqueNum),
    /// in a random order around the wheel.
    /// </summary>
    public void UpdateBoutiqueinLuckWheel(bool isImproveLuck)
    {
        int[] counts = LevelCounts();
        List<TempItem> picks = new List<TempItem>();
        for (int level = 1; level <= counts.Length; level++)
        {
            for (int i = 0; i < counts[level - 1]; i++)
            {
                picks.Add(PickOfLevel(level, picks));
            }
        }
        // Shuffle.
        for (int i = picks.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            TempItem temp = picks[i];
            picks[i] = picks[j];
            picks[j] = temp;
        }
        wheelItems.Clear();
        luckyBoutiques.Clear();
        for (int i = 0; i < picks.Count; i++)
        {
            wheelItems.Add(null);
            BoutiqueItem slot = new BoutiqueItem();
            slot.TextrueNum = i + 1;
            luckyBoutiques.Add(slot);
            PutInSlot(i, picks[i], isImproveLuck);
        }
    }

    /// <summary>
    /// After a draw the won slot gets another prize of the same level.
    /// </summary>
    public void GetInfomUpdateWheelData(int positionNumber, bool isImproveLuck)
    {
        int index = positionNumber - 1;
        if (index < 0 || index >= wheelItems.Count)
        {
            return;
        }
        List<TempItem> others = new List<TempItem>(wheelItems);
        others.RemoveAt(index);
        PutInSlot(index, PickOfLevel(wheelItems[index].Level, others), isImproveLuck);
    }

    // A row of that level that is not yet in the list, else any row of that level.
    private TempItem PickOfLevel(int level, List<TempItem> taken)
    {
        List<TempItem> free = new List<TempItem>();
        List<TempItem> all = new List<TempItem>();
        foreach (TempItem item in BoutiqueTable)
        {
            if (item.Level != level)
            {
                continue;
            }
            all.Add(item);
            bool used = false;
            foreach (TempItem t in taken)
            {
                if (t != null && t.Id == item.Id)
                {
                    used = true;
                }
            }
            if (!used)
            {
                free.Add(item);
            }
        }
        List<TempItem> from = free.Count > 0 ? free : (all.Count > 0 ? all : BoutiqueTable);
        return from[Random.Range(0, from.Count)];
    }

    private void PutInSlot(int index, TempItem row, bool isImproveLuck)
    {
        TempItem item = Copy(row);
        item.PositionNumber = index + 1;
        item.IsShield = isImproveLuck && item.Level <= lowLevel;
        wheelItems[index] = item;
        BoutiqueItem slot = luckyBoutiques[index];
        slot.Level = item.Level;
        // The slot objects are in the LuckyWheel scene; without them only the data changes.
        if (GameObject.Find("Boutique" + slot.TextrueNum) == null)
        {
            return;
        }
        slot.ChildBack = LevelBack(item.Level);
        slot.Bouque = LoadBoutiquePic(item);
        slot.Valuenumber = "X" + item.ValueNumber;
        ShowShield(slot, item.IsShield);
    }

    private int[] LevelCounts()
    {
        LuckyWheelController wheel = Wheel();
        if (wheel == null)
        {
            return new int[] { 4, 4, 4, 2, 2 };
        }
        return new int[] { wheel.levelOneBoutuqueNum, wheel.levelTwoBoutuqueNum, wheel.levelThreeBoutuqueNum, wheel.levelFourBoutuqueNum, wheel.levelFiveBoutuqueNum };
    }

    // The slot background of a level: the first picture of the controller's list for that level.
    private Texture LevelBack(int level)
    {
        LuckyWheelController wheel = Wheel();
        if (wheel == null)
        {
            return null;
        }
        List<Texture>[] backs = { wheel.levelone, wheel.leveltwo, wheel.levelthree, wheel.levelfour, wheel.levelfive };
        if (level < 1 || level > backs.Length || backs[level - 1] == null || backs[level - 1].Count == 0)
        {
            return null;
        }
        return backs[level - 1][0];
    }

    private LuckyWheelController Wheel()
    {
        return (LuckyWheelController)FindObjectOfType(typeof(LuckyWheelController));
    }

    public Texture LoadBoutiquePic(TempItem item)
    {
        return Resources.Load("LuckyFabs/" + item.Image, typeof(Texture)) as Texture;
    }

    #endregion

    #region Improve Luck

    /// <summary>
    /// The luck option: low-level prizes lose their chance.
    /// </summary>
    public void ShieldProbabilityClear()
    {
        CheckWheel();
        foreach (TempItem item in wheelItems)
        {
            if (item.Level <= lowLevel)
            {
                item.IsShield = true;
            }
        }
    }

    public void UnShieldProbabilityClear()
    {
        foreach (TempItem item in wheelItems)
        {
            item.IsShield = false;
        }
    }

    /// <summary>
    /// Greys the low-level slots while the luck option is chosen.
    /// </summary>
    public void ShieldLowLevelBoutique()
    {
        foreach (BoutiqueItem slot in luckyBoutiques)
        {
            ShowShield(slot, slot.Level <= lowLevel);
        }
    }

    public void CloseShieldLowLevelBoutique()
    {
        foreach (BoutiqueItem slot in luckyBoutiques)
        {
            ShowShield(slot, false);
        }
    }

    private void ShowShield(BoutiqueItem slot, bool shield)
    {
        GameObject bouque = GameObject.Find("Boutique" + slot.TextrueNum);
        if (bouque == null || bouque.GetComponent<UITexture>() == null)
        {
            return;
        }
        bouque.GetComponent<UITexture>().color = shield ? Color.grey : Color.white;
    }

    #endregion
}
