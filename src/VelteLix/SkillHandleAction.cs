/*
 * Applies a server reply for skill actions to the main role and then calls back into
 * HeroSkillModule. A successful reply replaces the fight-skill and hero lists, updates the
 * currency that the handler type affects, and notifies the module. A failed reply shows the server
 * message instead.
 */
using System;
using System.Linq;
using UnityEngine;

namespace VelteLix
{
    public class SkillHandleAction : ServerOrderProcess
    {
        public SkillHandleAction()
        {
        }

        /// <summary>
        /// Returns false only when an exception is caught, including when orderBean is not a
        /// SkillRecvBean. In that case bean is null and the first member access throws.
        /// </summary>
        public override bool execute(OrderBeanInterface orderBean)
        {
            try
            {
                SkillRecvBean bean = orderBean as SkillRecvBean;
                // Uses ToUpper, so "y" and "Y" both count as success.
                if (bean.success.ToUpper() == "Y")
                {
                    GameData.mainRole.fightSkillList = bean.fightSkillList;
                    GameData.mainRole.heroList = bean.heroList;
                    Debug.Log("fightSkillList:"+bean.fightSkillList.Count + "   heroList:" + bean.heroList.Count);
                    // An unknown handler still replaces the lists but triggers no callback.
                    if (bean.handler == "query")
                    {
                        HeroSkillModule.instance.skillQueryBackMethod();
                    }
                    else if (bean.handler == "openSkill")
                    {
                        GameData.mainRole.diamondMoney = bean.diamondMoney;
                        HeroSkillModule.instance.commonBackMethod(bean.skillName);
                    }
                    else if (bean.handler == "levelUp")
                    {
                        GameData.mainRole.goldMoney = bean.goldMoney;
                        HeroSkillModule.instance.commonBackMethod(bean.skillName);
                    }
                    else if (bean.handler == "nextStage")
                    {
                        GameData.mainRole.diamondMoney = bean.diamondMoney;
                        GameData.mainRole.gloryMoney = bean.gloryMoney;
                        HeroSkillModule.instance.commonBackMethod(bean.skillName);
                    }
                }
                else
                {
                    // A failed reply still returns true.
                    PushMessageModule.instance.alert(bean.msg);
                }
            }
            catch(Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
                return false;
            }
			return true;
        }
    }
}
