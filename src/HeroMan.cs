using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hero on the hero select stand: its name and story from the SelectCharacter texts, whether
/// it is still locked, its model holding its current gun, and its skills.
/// </summary>
public class HeroMan
{
    public int HeroId;
    public string Name;
    public string Des;
    public bool IsLock;
    public GameObject HeroModel;
    public List<SkillDataInfo> SkillItems = new List<SkillDataInfo>();

    public HeroMan(int heroId)
    {
        HeroId = heroId;
        CharacterStoreData charData = PlayerStoreData.Instance.charData[heroId - 1];
        TextScript scripts = StaticGameScripts.GetSceneScript("SelectCharacter");
        Name = scripts.GetScript("CharName" + heroId);
        Des = scripts.GetScript("CharDes" + heroId);
        IsLock = charData.isLocked;

        WeaponData weapon = StaticGameData.GetWeaponData(charData.outfit.currentGunID);
        if (weapon != null)
        {
            HeroModel = CharacterModelManager.CreateNewCharacter(charData.charName + "-" + weapon.weaponType, weapon);
        }

        List<SkillData> skills;
        if (StaticGameData.CharSkillData.TryGetValue(heroId, out skills))
        {
            foreach (SkillData skill in skills)
            {
                SkillItems.Add(new SkillDataInfo(skill));
            }
        }
    }
}
