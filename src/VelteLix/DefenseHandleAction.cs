using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    // The defenseHandle reply: the elements of the type that the defence absorbs (the query's
    // queryEleListType) open the defence strengthening view.
    public class DefenseHandleAction : ServerOrderProcess
    {
        public DefenseHandleAction()
        {
        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            // A bean of another type or a missing field throws into the catch, which logs it and
            // returns false.
            try
            {
                DefenseRecvBean bean = orderBean as DefenseRecvBean;
                if (bean.success != "Y")
                {
                    PushMessageModule.instance.alert(bean.msg);
                    return false;
                }
                List<GunEleListBean> elementsList = new List<GunEleListBean>();
                // Lists are searched in the order defence, life, move, dodge, and null lists are
                // skipped.
                foreach (List<GunEleListBean> list in new List<GunEleListBean>[] { bean.defenseEleList, bean.lifeEleList, bean.moveEleList, bean.dodgeEleList })
                {
                    if (list != null)
                    {
                        // Only elements whose gunEleType equals queryEleListType are kept. When
                        // none match, the view gets an empty list.
                        elementsList.AddRange(list.FindAll(ele => ele.gunEleType == bean.queryEleListType));
                    }
                }
                WonderLabModule.instance.defStreViewShow(elementsList);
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
