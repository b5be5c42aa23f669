/*
 * Applies the server's reply to a fight choice: a "Y" result, in either letter case, stores the
 * soldier and skill troughs on the main role and alerts the world map; otherwise the reply's
 * message is shown.
 */
using System;
using UnityEngine;

namespace VelteLix
{
    public class PPChooseAction : ServerOrderProcess
    {
        public PPChooseAction()
        { 
        }

        public override Boolean execute(OrderBeanInterface orderBean)
        {
            try
            {
                FightChooseRecvBean vo = (FightChooseRecvBean)orderBean;
                if (vo.success.ToUpper() == "Y")
                {
                    Debug.Log("success");
                    GameData.mainRole.soldierTrough = vo.soldierTrough;
                    GameData.mainRole.skillTrough = vo.skillTrough;
                    WorldMapModule.instance.alertFightBack();
                }
                else
                {
                    PushMessageModule.instance.alert(vo.msg);
                }//end if
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
                // Returns false only when processing throws; a refused choice still returns true.
                return false;
            }

            return true;
        }
    }
}
