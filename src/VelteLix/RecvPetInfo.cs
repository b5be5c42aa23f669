/*
 * Applies a server reply about one pet to the matching PetBean already in the main role's pet
 * list. It overwrites the pet's stats and stone levels and resets each temp copy (tempName,
 * tempHP, tempHurt, tempLeaveLevelUpPoint) to the server value. SavePetInfo later copies those
 * temp fields back after a successful save.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix
{ 
    public class RecvPetInfo:ServerOrderProcess {
		public RecvPetInfo() {
		}
		
		public override bool execute(OrderBeanInterface orderBean) {
            try { 
				RecvPetInfoRecvBean _recvBean = (RecvPetInfoRecvBean)orderBean;
				PetBean _petBean = findPet(_recvBean.id);
				
				_petBean.id = _recvBean.id;
				_petBean.name = _recvBean.name;
				_petBean.tempName = _recvBean.name;
				_petBean.libName = _recvBean.libName;
				// A level of zero or below is stored as 1, e.g. 0 becomes 1 while 4 stays 4.
				_petBean.level = _recvBean.level <= 0 ? 1 : _recvBean.level;
				_petBean.currentHP = _recvBean.currentHP;
				_petBean.hp = _recvBean.hp;
                _petBean.tempHP = _recvBean.hp;
				_petBean.hurt = _recvBean.hurt;
                _petBean.tempHurt = _recvBean.hurt;
				_petBean.timeStoneLevel = _recvBean.timeStoneLevel;
				_petBean.hurtStoneLevel = _recvBean.hurtStoneLevel;
				_petBean.speedStoneLevel = _recvBean.speedStoneLevel;
				_petBean.rangeStoneLevel = _recvBean.rangeStoneLevel;
				_petBean.hpStoneLevel = _recvBean.hpStoneLevel;
				_petBean.baseHurtStoneLevel = _recvBean.baseHurtStoneLevel;
				_petBean.updateCount = _recvBean.updateCount;
				_petBean.leaveLevelUpPoint = _recvBean.leaveLevelUpPoint;
				
				_petBean.tempLeaveLevelUpPoint = _recvBean.leaveLevelUpPoint;
			} catch (System.Exception e) {
            	Debug.Log(e.Message + "\n" + e.StackTrace);
            	return false;
			}
			return true;
		}

		/// <summary>
		/// Linear search by id over GameData.mainRole.petList; returns null when no pet matches.
		/// </summary>
		private PetBean findPet(string id) {
			List<PetBean> _petList = GameData.mainRole.petList;
			foreach (PetBean _pet in _petList) {
				if (_pet.id == id) {
					return _pet;
				}
			}
			return null;
		}
	}
}
