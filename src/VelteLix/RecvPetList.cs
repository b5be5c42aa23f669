/*
 * Replaces the main role's pet list with pets parsed from a server string list, then updates
 * GameData.petMaxLevelMap so each libName maps to its highest-level pet.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix
{ 
    public class RecvPetList:ServerOrderProcess {
		public RecvPetList() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try {
                base.execute(orderBean);
                PetListRecvBean _recvBean = (PetListRecvBean)orderBean;

                List<string[]> _arrayList = StringUtil.listStringTolistArray(_recvBean.petList);
                if (_arrayList == null) {
                    return false;
                }
				
				string[] _tempStrArray = null;
				List<PetBean> _petList = new List<PetBean>();
				PetBean _petBean = null;
				for (int i = 0; i < _arrayList.Count; i++) {
					_tempStrArray = _arrayList[i];
					if (_tempStrArray == null) {
						continue;
					}
					_petBean = new PetBean();
					// Each row needs at least six fields in this order: id, libName, name,
					// pvpStatus, then the two PvP floor cell coordinates.
					_petBean.id = StringUtil.chgString(_tempStrArray[0]);
					_petBean.libName = StringUtil.chgSpace(_tempStrArray[1]);
					_petBean.name = StringUtil.chgSpace(_tempStrArray[2]);
					_petBean.pvpStatus = StringUtil.chgSpace(_tempStrArray[3]);
					_petBean.pvpFloorCellX = StringUtil.chgInt(_tempStrArray[4]);
					_petBean.pvpFloorCellY = StringUtil.chgInt(_tempStrArray[5]);
					
					_petBean.tempName = _petBean.name;

					_petList.Add(_petBean);
				}
				// The new list replaces the old one as a whole, and setPetLevel must run after
				// this assignment because it reads GameData.mainRole.petList.
				GameData.mainRole.petList = _petList;
				setPetLevel();
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			}
			return true;
		}

        /// <summary>
        /// The first pet seen for a libName is stored, and a later one replaces it only with a
        /// strictly higher level, e.g. levels 3, 5, 5 keep the first level-5 pet. The map is not
        /// cleared here, so entries from earlier lists stay unless a higher level outranks them.
        /// </summary>
        private void setPetLevel() {
            List<PetBean> _petList = GameData.mainRole.petList;
            PetBean _tempPet = null;
			foreach (PetBean _petBean in _petList) {
                int _level = _petBean.level;
                string _libName = _petBean.libName;
                if (!GameData.petMaxLevelMap.contains(_libName)) {
                    GameData.petMaxLevelMap.put(_libName, _petBean);
                    continue;
                }
                _tempPet = (PetBean)GameData.petMaxLevelMap.get(_libName);
                if (_tempPet.level < _level) {
                    GameData.petMaxLevelMap.put(_libName, _petBean);
                }
			}
        }
	}
}
