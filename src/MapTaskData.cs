using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The tasks of one map: its title and story, the mission ids it draws from (MissionList, comma
/// separated) and how many of them a day's roll picks (RollNum).
/// </summary>
public class MapTaskData
{
    [XmlAttributeAttribute]
    public int MapID;
    [XmlAttributeAttribute]
    public string MissionTitle;
    [XmlAttributeAttribute]
    public string MissionDescribe;
    [XmlAttributeAttribute]
    public string MissionList;
    [XmlAttributeAttribute]
    public int RollNum;

    // MissionList parsed to numbers; StaticGameData fills it on load.
    [XmlIgnore]
    public List<int> m_MissionList;
}
