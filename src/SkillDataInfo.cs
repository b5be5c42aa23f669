using UnityEngine;

/// <summary>
/// A skill as the hero select screen shows it: the Skill table id, its text and its icon.
/// </summary>
public class SkillDataInfo
{
    public int SkillIDXML;
    public string SkillDes;
    public Texture SkillPic;

    public SkillDataInfo(SkillData data)
    {
        SkillIDXML = data.SkillID;
        SkillDes = data.SkillName + "\n" + data.GetDescribe(1);
        SkillPic = Resources.Load("Texture/Skill/bg_" + data.SkillID, typeof(Texture)) as Texture;
    }
}
