/*
 * Applies a dress reply from the server. Any non-empty message is shown first. On success the
 * reply's list is split into nine appearance slots in a fixed order: hat, hair, glass, face,
 * beard, top, trousers, shoes, gun. If the uid is the main role's, the slots are copied onto it.
 * Every successful reply for any uid is passed to PlazaModule to reskin that player. It returns
 * false on a non-"Y" flag, a list shorter than nine, or an exception.
 */
using UnityEngine;
using System;
namespace VelteLix
{
    public class Dress : ServerOrderProcess
    {
        public Dress()
        {

        }

        public override bool execute(OrderBeanInterface orderBean)
        {
            string hat;
            string hair;
            string glass;
            string face;
            string beard;
            string top;
            string trousers;
            string shoes;
            string gun;
            DressRecvBean recvBean = null;
            try
            {
                base.execute(orderBean);
                recvBean = orderBean as DressRecvBean;
                // The message is shown before the flag is checked, so failures still display it.
                if (recvBean.msg != string.Empty)
                {
                    PushMessageModule.instance.alert(recvBean.msg);
                }
                if (recvBean.success != "Y")
                {
                    return false;
                }
                string[] array = StringUtil.stringListToArray(recvBean.array);
                // Elements beyond the ninth are ignored.
                if (array == null || array.Length < 9)
                {
                    return false;
                }
                // The order of the reads fixes which list position feeds which slot.
                Int32 index = 0;
                hat = StringUtil.chgSpace(array[index++]);
                hair = StringUtil.chgSpace(array[index++]);
                glass = StringUtil.chgSpace(array[index++]);
                face = StringUtil.chgSpace(array[index++]);
                beard = StringUtil.chgSpace(array[index++]);
                top = StringUtil.chgSpace(array[index++]);
                trousers = StringUtil.chgSpace(array[index++]);
                shoes = StringUtil.chgSpace(array[index++]);
                gun = StringUtil.chgSpace(array[index++]);
                // Other players' appearance is only applied in the plaza and never stored on the
                // main role.
                if (recvBean.uid == GameData.mainRole.uid)
                {
                    GameData.mainRole.hat = hat;
                    GameData.mainRole.hair = hair;
                    GameData.mainRole.glass = glass;
                    GameData.mainRole.face = face;
                    GameData.mainRole.beard = beard;
                    GameData.mainRole.top = top;
                    GameData.mainRole.trousers = trousers;
                    GameData.mainRole.shoes = shoes;
                    GameData.mainRole.gun = gun;
                }
                PlazaModule.instance.setUserSkin(recvBean.uid, hat, hair, glass, face, beard, top, trousers, shoes, gun);
            }
            catch (Exception error)
            {
                Debug.Log(error.Message + "\n" + error.StackTrace);
                return false;
            }
            return true;
        }
    }
}
