using System;
using UnityEngine;

namespace VelteLix
{
    // The taskHandler reply (queryTask, recvTask, updateTask): the task refresh state it carries
    // is the main role's, which the city's quest-giver reads.
    public class TaskHandleAction : ServerOrderProcess
    {
        public TaskHandleAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                TaskRecvBean bean = orderBean as TaskRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                if (bean.taskUpdateList != null)
                {
                    GameData.mainRole.taskUpdateList = bean.taskUpdateList;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
                return false;
            }
            return true;
        }
    }
}
