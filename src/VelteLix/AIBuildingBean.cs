using UnityEngine;

namespace VelteLix
{
    // The working state of a producing building (a tree, the wheat farm, the smelter). It goes
    // to the server as the data column of up_scene_status ("status:time") and comes back in
    // building_list.
    public class AIBuildingBean
    {
        public GameObject go;
        public SaveData saveData;
        public string status = string.Empty;
        // Server time (ms) at which the building entered status.
        public long statusTime;

        public virtual void parserStatusData(string data)
        {
            status = string.Empty;
            statusTime = 0;
            data = StringUtil.chgSpace(data);
            if (data == string.Empty)
            {
                return;
            }
            string[] items = data.Split(':');
            status = StringUtil.chgSpace(items[0]);
            if (items.Length > 1)
            {
                statusTime = StringUtil.chgLong(items[1]);
            }
        }

        public virtual string toString()
        {
            if (status == string.Empty)
            {
                return string.Empty;
            }
            return status + ":" + statusTime;
        }
    }
}
