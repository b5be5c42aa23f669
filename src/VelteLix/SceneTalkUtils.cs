/*
 * Static helpers that carry out each kind of scripted scene-talk step on a SceneTalkBean and build
 * the characters those steps act on. Each start* method stamps the bean's startTime, runs
 * startCommonTalkTask for the shared effect and sound, then acts on roles looked up by ID through
 * SceneTalkManager.instance. A zero waitTime marks the bean complete at once; otherwise complete
 * is left for the caller. Roles are created or renamed by calling removeRole, then changing
 * RoleID, then calling addRole on their SceneTalkID, so the manager's lookup stays keyed by the
 * current ID. setRunningDir and stopRunning drive a role's movement motor along the bean's path
 * list, one call at a time.
 */
using UnityEngine;

namespace VelteLix
{
	public class SceneTalkUtils
	{
		public SceneTalkUtils()
		{
		}
		
		/// <summary>
		/// Each row pairs a follow-skill name with its skill ID held as a string. startFollowStart
		/// searches the rows by name and parses the ID with StringUtil.chgInt. The row count is
		/// Length / 2, so these 10 cells give 5 rows.
		/// </summary>
		public static readonly string[,] _followSkillArray = new string[,]{{"放置地雷", "5006"},
		                                                                   {"呼叫空袭", "5010"},
		                                                                   {"召唤宠物", "5011"},
		                                                                   {"发射烟雾", "5016"},
		                                                                   {"召唤机枪", "5020"}};
		
		/// <summary>
		/// startCreateRole compares CommonFunction.currentMapID against each entry. On a match, the
		/// new role is frozen, stops shooting and plays its dying animation instead of acting.
		/// </summary>
		public static int[] CreateDeadHelpMapIDs = new int[]{ 902 };
		
		/// <summary>
		/// Builds the player's selected character from its model name and current gun type, and
		/// registers it as "MainRole", or as "2DMainRole" on the NGUI layer when is2D is set.
		/// Returns null when no character is selected, the gun data is missing, or the model fails
		/// to build.
		/// </summary>
		public static GameObject createMainRole(bool is2D = false)
		{
			int sex = PlayerStoreData.Instance.selectedCharID;
			// selectedCharID is 1-based: 0 or less means nothing is selected. A value of 2 reads
			// charData[1].
			if(sex <= 0)return null;
			string modelName = PlayerStoreData.Instance.charData[sex - 1].charName;
			string selectID = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName" + sex);
			int gunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
			WeaponData gunData = StaticGameData.GetWeaponData(gunID);
			if(null == gunData)
			{
				Debug.Log("gun is null, gunId:" + gunID);
				return null;
			}
            // The model key is the character name, a dash and the weapon type. The same string is
            // appended to CharModelBasePath below, so createRoleLibraryPath can rebuild this exact
            // model.
            GameObject rolego = CharacterModelManager.CreateNewCharacter(modelName + "-" + gunData.weaponType, gunData);
			if (null == rolego)
			{
				Debug.Log("rolego is null, modelName:" + modelName);
				return null;
			}
			rolego.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			rolego.transform.position = new Vector3(0f, .5f, 0);
			rolego.transform.localScale = Vector3.one;
			SceneTalkID sceneTalkID = rolego.GetComponent<SceneTalkID>();
			if(null == sceneTalkID)
			{
				sceneTalkID = rolego.AddComponent<SceneTalkID>();	
			}
			// The role is removed from the manager before its ID and path change, and is re-added
			// at the end under the final RoleID.
			sceneTalkID.removeRole();
			sceneTalkID.createRoleLibraryPath = CharacterModelManager.CharModelBasePath + modelName + "-" + gunData.weaponType;
			
			SinglePlayerController sinCtrl = rolego.GetComponent<SinglePlayerController>();
			if(null != sinCtrl)
			{
				// Clearing isMain keeps this display copy from acting as the controlled player.
				sinCtrl.isMain = false;
			}
			
			CharacterStatus characterStatus = rolego.GetComponent<CharacterStatus>();
			if(null != characterStatus)
			{
				characterStatus.refreshScale();
			}
			
			Weapon weapon = rolego.GetComponent<Weapon>();
			if(null != weapon)
			{
				weapon.refreshGunFlashLight();
			}
			
			if(is2D)
			{
				//设置为2d图
				GameObjectUtil.changeLayer(rolego, LayerMask.NameToLayer("NGUI"));
				rolego.tag = "TalkRole";
				sceneTalkID.RoleID = "2DMainRole";
			}
			else
			{
				Debug.Log("CreateMainRole tag:" + rolego.tag);
				sceneTalkID.RoleID = "MainRole";
			}
			sceneTalkID.addRole();
			return rolego;
		}
		
		/// <summary>
		/// Loads a prefab from Resources, or reuses roleGo when one is passed, then places and
		/// registers it like createMainRole. It returns null when either string equals string.Empty
		/// or the load fails.
		/// </summary>
		public static GameObject createRole(string roleLibPath, string roleID, bool is2D = false, GameObject roleGo = null)
		{
			if(string.Empty == roleLibPath || string.Empty == roleID)
			{
				return null;
			}
			if(null == roleGo)
			{
				GameObject roleSrc = Resources.Load(roleLibPath) as GameObject;
				if(null == roleSrc)
				{
					return null;
				}
				
				roleGo = GameObject.Instantiate(roleSrc) as GameObject;
			}
			if(null == roleGo)
			{
				Debug.Log("roleGo is null, roleLibPath:" + roleLibPath);
				return null;
			}
			
			// A kinematic body without gravity keeps the role at the placed position until
			// startFollowStart turns physics back on.
			if(roleGo.rigidbody != null)
			{
				roleGo.rigidbody.isKinematic = true;
				roleGo.rigidbody.useGravity = false;
			}
			
			roleGo.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			roleGo.transform.position = new Vector3(0f, .5f, 0);
			roleGo.transform.localScale = Vector3.one;
			
			SceneTalkID sceneTalkID = roleGo.GetComponent<SceneTalkID>();
			if(null == sceneTalkID)
			{
				sceneTalkID = roleGo.AddComponent<SceneTalkID>();	
			}
			sceneTalkID.removeRole();
			sceneTalkID.createRoleLibraryPath = roleLibPath;
			
			SinglePlayerController sinCtrl = roleGo.GetComponent<SinglePlayerController>();
			if(null != sinCtrl)
			{
				sinCtrl.isMain = false;
			}
			
			if(is2D)
			{
				//设置为2d图
				GameObjectUtil.changeLayer(roleGo, LayerMask.NameToLayer("NGUI"));
				roleGo.tag = "TalkRole";
				sceneTalkID.RoleID = "2DMainRole";
			}
			else
			{
				sceneTalkID.RoleID = "MainRole";
			}
			
			CharacterStatus characterStatus = roleGo.GetComponent<CharacterStatus>();
			if(null != characterStatus)
			{
				characterStatus.refreshScale();
			}
			
			sceneTalkID.addRole();
			return roleGo;
		}
		
		public static GameObject changeGun(int gunID)
		{
			return null;
		}
		
		/// <summary>
		/// Shows a line of dialogue in the 2D talk panel and plays the speaker's chat animation
		/// once, if the clip exists. The panel is shown even when the speaker is not found.
		/// </summary>
		public static void startUse2DTalk(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			startCommonTalkTask(talkBean);
			GameObject roleGo = null;
			string roleID = talkBean.xml.roleID;
			roleGo = SceneTalkManager.instance.findRoleByID(roleID);
			// A missing speaker only finishes the step at once when waitTime is 0. The test below
			// makes the same decision for every speaker.
			if(null == roleGo && 0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			if(null != roleGo && string.Empty != talkBean.xml.chatAniName)
			{
				Animation anim = roleGo.animation;
				if(null != anim)
				{
					AnimationClip clip = anim.GetClip(talkBean.xml.chatAniName);
					if(null != clip)
					{
						// Setting WrapMode.Once after CrossFade makes the clip stop at its end
						// rather than loop.
						anim.CrossFade(talkBean.xml.chatAniName);
						clip.wrapMode = WrapMode.Once;
					}
				}
			}
			
			//播放聊天框
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			SceneTalkManager.instance.show2DTalkUI(talkBean.xml.roleID, talkBean.xml.chatMessage);
		}
		
		/// <summary>
		/// Shows the dialogue as a chat cloud above the speaker, stores that cloud on the bean, and
		/// blocks the speaker from attacking while it talks. allZombieRefreshTarget is what sets
		/// canAttack back to true for Zombie-tagged roles.
		/// </summary>
		public static void startUse3DTalk(SceneTalkBean talkBean, string touchOffCondition)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			startCommonTalkTask(talkBean);
			
			GameObject roleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			
			//播放聊天框
			talkBean.chatCloudPlayer = playChatCloud(roleGo, talkBean.xml.chatMessage);
			
			//聊天状态角色不能攻击
			SceneTalkID sceneTalkID = null == roleGo ? null : roleGo.GetComponent<SceneTalkID>();
			if(null != sceneTalkID)
			{
				sceneTalkID.canAttack = false;
			}
			
			if(null != roleGo && string.Empty != talkBean.xml.chatAniName)
			{
				Animation anim = roleGo.animation;
				if(null != anim)
				{
					AnimationClip clip = anim.GetClip(talkBean.xml.chatAniName);
					if(null != clip)
					{
						anim.CrossFade(talkBean.xml.chatAniName);
						clip.wrapMode = WrapMode.Once;
					}
				}
			}
			
			// With no wait time, the step ends at once and the 3D talk UI is hidden instead of
			// shown.
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
				SceneTalkManager.instance.hide3DTalkUI();
			}
			else
			{
				//设置聊天界面2d UI
				SceneTalkManager.instance.show3DTalkUI();
			}
		}
		
		/// <summary>
		/// Only the shared effect and sound are played, through startCommonTalkTask, so this step
		/// has no role-specific work of its own.
		/// </summary>
		public static void startPlayEffect(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			startCommonTalkTask(talkBean);
		}
		
		public static void startPlayAnimation(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			startCommonTalkTask(talkBean);
			
			GameObject roleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == roleGo)
			{
				return;
			}
			
			if(string.Empty != talkBean.xml.aniName)
			{
				Animation anim = roleGo.animation;
				if(null != anim)
				{
					AnimationClip clip = anim.GetClip(talkBean.xml.aniName);
					if(null != clip)
					{
						anim.CrossFade(talkBean.xml.aniName);
						// aniLoop picks the wrap mode. A looping clip keeps playing after this
						// step completes.
						if(talkBean.xml.aniLoop)
						{
							clip.wrapMode = WrapMode.Loop;
						}
						else
						{
							clip.wrapMode = WrapMode.Once;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Turns a role to face another role around the vertical axis only. The step returns
		/// quietly when either role is missing or turnToRoleID is empty.
		/// </summary>
		public static void startRotation(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			startCommonTalkTask(talkBean);
			
			GameObject roleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == roleGo)
			{
				return;
			}
			
			Vector3 lookAtVecter = Vector3.zero;
			if(string.Empty != talkBean.xml.turnToRoleID)
			{
				GameObject targetGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.turnToRoleID);
				if(null == targetGo)
				{
					return;
				}
				lookAtVecter = targetGo.transform.position;
				// Flattening the target to the role's height keeps LookAt from tilting the model.
				// With the role at (0, 0.5, 0) and the target at (3, 2, 4), it looks at (3, 0.5,
				// 4).
				lookAtVecter.y = roleGo.transform.position.y;
				roleGo.transform.LookAt(lookAtVecter);
			}
		}
		
		/// <summary>
		/// Spawns an NPC fighter from createRoleLibPath at the position of createRolePosTargetID,
		/// gives it the gun and stats of a stored character, and registers it as createRoleID. A
		/// missing target or a failed load completes the step at once, whatever waitTime is.
		/// </summary>
		public static void startCreateRole(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			GameObject targetGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.createRolePosTargetID);
			if(null == targetGo)
			{
				talkBean.complete = true;
				Debug.Log("No find Target RoleID:" + talkBean.xml.createRolePosTargetID);
				return;
			}
			
			GameObject roleGo = createRole(talkBean.xml.createRoleLibPath, talkBean.xml.createRoleID);
			if(null == roleGo)
			{
				talkBean.complete = true;
				return;
			}
			
			// createRole registers the object as "MainRole", so it is re-registered here under the
			// ID taken from the XML.
			SceneTalkID sceneTalkID = roleGo.GetComponent<SceneTalkID>();
			sceneTalkID.removeRole();
			sceneTalkID.RoleID = talkBean.xml.createRoleID;
			sceneTalkID.addRole();
			
			Debug.Log("createRoleXMLCharID:" + talkBean.xml.createRoleXMLCharID);
			// createRoleXMLCharID is 1-based, the same as selectedCharID: 1 reads charData[0].
			CharacterStoreData singleCharData = PlayerStoreData.Instance.charData[talkBean.xml.createRoleXMLCharID-1];
			
			int gunID = singleCharData.outfit.currentGunID;
			Debug.Log("currentGunID:" + gunID);
			
			WeaponData gunData = StaticGameData.GetWeaponData(gunID);
			CharacterModelManager.ChangeSameTypeGun(roleGo, gunData);

			SinglePlayerController sinCtrl = roleGo.GetComponent<SinglePlayerController>();
			if(null == sinCtrl)
			{
				sinCtrl = roleGo.AddComponent<SinglePlayerController>();
			}
			sinCtrl.isMain = false;
			sinCtrl.enableAutoMoveFaceDir = false;
			
			SceneTalkXMLBean xmlBean = talkBean.xml;
			
			// AddComponent is used without a lookup first. The player data comes from the XML ID,
			// the character index, the stored gun and createRoleHP, with 1 passed as the third
			// argument.
			LocalPlayerImp localPlayerImp = roleGo.AddComponent<LocalPlayerImp>();
			GamingCharData gamingCharData = PlayerStoreData.Instance.GetGamingCharData(xmlBean.createRoleID, xmlBean.createRoleXMLCharID, 1, gunID, xmlBean.createRoleHP);
			localPlayerImp.InitPlayer(gamingCharData, false, false);
			sinCtrl.SetUse(localPlayerImp);
			
			CharacterStatus charStatus = roleGo.GetComponent<CharacterStatus>();
			// Max HP is set again from the XML after InitPlayer, and the log line records whether
			// current HP followed it.
			charStatus.SetMaxHP(xmlBean.createRoleHP);
			Debug.Log("createRoleHP:" + xmlBean.createRoleHP + " CurrentHp:" + charStatus.CurrentHp + " MaxHp:" + charStatus.MaxHp);
				
			roleGo.transform.position = targetGo.transform.position;
			
			// On a listed map, the role is placed as a downed ally. Physics and collision are
			// turned off, movement, shooting, skills and firing stop, and the dying animation
			// starts.
			for(int i = 0; i < CreateDeadHelpMapIDs.Length; ++i)
			{
				if(CommonFunction.currentMapID == CreateDeadHelpMapIDs[i])
				{
					roleGo.rigidbody.isKinematic = true;
					roleGo.collider.enabled = false;
					roleGo.GetComponent<PlayerMovementMoter>().IsActive = false;
					roleGo.GetComponent<Weapon>().OnStopShooting();
					roleGo.GetComponent<SpecialSkillsController>().enabled = false;
					roleGo.GetComponent<SinglePlayerController>().fire = false;
					roleGo.GetComponent<PlayerAnimation>().OnStartDying();				
				}				
			}
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
		}

		/// <summary>
		/// Records where the role should move to. The step does not move the role itself. When the
		/// target is missing, the step ends only if waitTime is 0, otherwise the bean is left
		/// waiting.
		/// </summary>
		public static void startMove(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			GameObject targetGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.moveTargetID);
			if(null == targetGo)
			{
				if(0 == talkBean.xml.waitTime)
				{
					talkBean.complete = true;
				}
				return;
			}
			talkBean.moveTargetPosition = targetGo.transform.position;
		}
		
		/// <summary>
		/// Teleports the role onto the position of setPosTargetID. A missing target always
		/// completes the step, and a role that is its own target is left where it is.
		/// </summary>
		public static void startSetPosition(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			GameObject targetGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.setPosTargetID);
			if(null == targetGo)
			{
				talkBean.complete = true;
				Debug.Log("No find Target RoleID:" + talkBean.xml.setPosTargetID);
				return;
			}
			
			GameObject roleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			
			if(null != roleGo && roleGo != targetGo)
			{
				Vector3 targetPos = targetGo.transform.position;
				// A negative target height is lifted to 0.1. A marker at y = -2 places the role at
				// y = 0.1.
				if(targetPos.y < 0)
				{
					targetPos.y = .1f;
				}
				roleGo.transform.position = targetPos;
			}
		}

		public static void startClose2DTalkUI(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			SceneTalkManager.instance.hide2DTalkUI();
		}
		
		public static void startClose3DTalkUI(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			// Every chat cloud is closed, not just those from this bean, because closeAllChatCloud
			// takes no role.
			ChatCloudEffectPlayer.closeAllChatCloud();
		}
		
		/// <summary>
		/// Renames an existing zombie role to FindZombieNewID, stops its movement, and puts it on
		/// the target's position. The rename follows the usual order of removeRole, then the new
		/// ID, then addRole.
		/// </summary>
		public static void startOnCreateZombie(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			GameObject zombieGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == zombieGo)
			{
				Debug.Log("startOnCreateZombie zombieGo is null, roleID:" + talkBean.xml.roleID);
				return;
			}
			
			GameObject targetGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.FindZombieTargetID);
			if(null == targetGo)
			{
				Debug.Log("startOnCreateZombie targetGo is null, TargetID:" + talkBean.xml.FindZombieTargetID);
				return;
			}
			
			SceneTalkID sceneTalkID = zombieGo.GetComponent<SceneTalkID>();
			sceneTalkID.canMove = false;
			sceneTalkID.removeRole();
			sceneTalkID.RoleID = talkBean.xml.FindZombieNewID;
			sceneTalkID.addRole();
			sceneTalkID.gameObject.transform.position = targetGo.transform.position;
		}
		
		public static void startChageRoleTag(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			GameObject roleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == roleGo)
			{
				Debug.Log("startChageRoleTag roleGo is null, roleID:" + talkBean.xml.roleID);
				return;
			}
			
			roleGo.tag = talkBean.xml.changeTag;
			
			// The spawn manager rebuilds its player list so that it sees the new tag.
			if(null != SceneTalkManager.instance.spawnManager)
			{
				SceneTalkManager.instance.spawnManager.refreshPlayers();
			}
		}
		
		/// <summary>
		/// Makes a role follow another with NpcFollowAI. It turns physics back on, lets the
		/// controller face the move direction, shows its health bar, and adds a named skill with
		/// its cooldown when followSkill matches a row in _followSkillArray.
		/// </summary>
		public static void startFollowStart(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			GameObject followRoleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == followRoleGo)
			{
				Debug.Log("startFollowStart roleGo is null, roleID:" + talkBean.xml.roleID);
				return;
			}
			
			GameObject followTargetGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.followID);
			if(null == followTargetGo)
			{
				Debug.Log("startFollowStart followTargetGo is null, followID:" + talkBean.xml.followID);
				return;
			}
			
			GameObject followNeerGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.followNearID);
			
			if(null != followRoleGo.rigidbody)
			{
				followRoleGo.rigidbody.isKinematic = false;
				followRoleGo.rigidbody.useGravity = true;
			}
			
			SinglePlayerController sinCtrl = followRoleGo.GetComponent<SinglePlayerController>();
			if(null != sinCtrl)
			{
				sinCtrl.enableAutoMoveFaceDir = true;
				sinCtrl.isMain = false;
			}
			SpecialSkillsController skillController = followRoleGo.GetComponent<SpecialSkillsController>();
			if(null == skillController)
			{
				skillController = followRoleGo.AddComponent<SpecialSkillsController>();
			}
			NpcFollowAI npcFollowAI = followRoleGo.GetComponent<NpcFollowAI>();
			if(null == npcFollowAI)
			{
				npcFollowAI = followRoleGo.AddComponent<NpcFollowAI>();
			}
			SceneTalkID sceneTalkID = followRoleGo.GetComponent<SceneTalkID>();
			if(null != sceneTalkID)
			{
				sceneTalkID.followAI = npcFollowAI;
			}
			CharacterStatus charStatus = followRoleGo.GetComponent<CharacterStatus>();
			if(null != charStatus)
			{
				charStatus.showHealthBar();
			}
			// Linear search by name. The loop only breaks when the skill data exists, so a name
			// whose ID has no data adds no skill.
			if(string.Empty != talkBean.xml.followSkill)
			{
				string skillName = string.Empty;
				int skillID = 0;
				int skillCount = _followSkillArray.Length / 2;
				for(int i = 0; i < skillCount; i++)
				{
					skillName = _followSkillArray[i, 0];
					skillID = StringUtil.chgInt(_followSkillArray[i, 1]);
					if(skillName == talkBean.xml.followSkill)
					{
						SkillData skillData = StaticGameData.GetSkillData(skillID);
						if(null != skillData)
						{
							// A level of 0 or less is raised to 1 and written back into the XML
							// bean, so later runs of the same bean see 1.
							if(0 >= talkBean.xml.followSkillLevel)
							{
								talkBean.xml.followSkillLevel = 1;
							}
							skillController.AddSkill(skillData, talkBean.xml.followSkillLevel);
							npcFollowAI.skillCDTime = talkBean.xml.followSkillCDTime;
							npcFollowAI.skillID = skillID;
							Debug.Log("Add Skill To Follow Role : " + talkBean.xml.followSkill + " SkillID:" + skillID);
							break;
						}
					}
				}
			}
			// followNearID is passed as given, whether or not that role was found.
			npcFollowAI.followRoleID = talkBean.xml.followID;
			npcFollowAI.followNearID = talkBean.xml.followNearID;
			npcFollowAI.startFollowAI();
		}
		
		/// <summary>
		/// Stops following. The NpcFollowAI component is added if absent, so stopFollowAI always
		/// has a component to act on.
		/// </summary>
		public static void startFollowStop(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			GameObject followRoleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == followRoleGo)
			{
				Debug.Log("startFollowStart roleGo is null, roleID:" + talkBean.xml.roleID);
				return;
			}
			
			SinglePlayerController sinCtrl = followRoleGo.GetComponent<SinglePlayerController>();
			if(null != sinCtrl)
			{
				sinCtrl.enableAutoMoveFaceDir = false;
			}
			
			NpcFollowAI npcFollowAI = followRoleGo.GetComponent<NpcFollowAI>();
			if(null == npcFollowAI)
			{
				npcFollowAI = followRoleGo.AddComponent<NpcFollowAI>();
			}
			npcFollowAI.stopFollowAI();
		}
		
		public static void startDestoryRole(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			talkBean.startTime = Time.time;
			
			startCommonTalkTask(talkBean);
			
			if(0 == talkBean.xml.waitTime)
			{
				talkBean.complete = true;
			}
			
			GameObject roleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == roleGo)
			{
				Debug.Log("startFollowStart roleGo is null, roleID:" + talkBean.xml.roleID);
				return;
			}
			// The role is removed from the manager's lookup before it is destroyed, so later
			// findRoleByID calls don't return a destroyed object.
			SceneTalkManager.instance.removeRole(talkBean.xml.roleID, roleGo);
			Object.Destroy(roleGo);
		}
		
		/// <summary>
		/// Work shared by every start* step. It does nothing once the map is finished or when the
		/// bean's roleID finds no role. Otherwise it spawns the configured particle effect at the
		/// role's position and plays the configured sound at volume 1.0.
		/// </summary>
		private static void startCommonTalkTask(SceneTalkBean talkBean)
		{
			if(null == talkBean)
			{
				return;
			}
			
			if(true == CommonFunction.IsMapFinished())
			{
				return;
			}
			
			// For startCreateRole, this lookup runs before the new role exists, so only an effect
			// or sound tied to an existing roleID plays.
			GameObject roleGo = SceneTalkManager.instance.findRoleByID(talkBean.xml.roleID);
			if(null == roleGo)
			{
				return;
			}
			
			// An effect needs both a path and an effectPlayTime above 0. It is only kept on the
			// bean when it has a particle system to play.
			if(string.Empty != talkBean.xml.effectLibPath && 0 < talkBean.xml.effectPlayTime)
			{
				GameObject effectPerp = Resources.Load(talkBean.xml.effectLibPath) as GameObject;
				
				if(null != effectPerp)
				{
					GameObject effectGo = GameObject.Instantiate(effectPerp, roleGo.transform.position, Quaternion.identity) as GameObject;
					if(null != effectGo && null != effectGo.particleSystem)
					{
						effectGo.particleSystem.Play();
						talkBean.effectGo = effectGo;
					}
				}
			}
			
			if(string.Empty != talkBean.xml.soundLibPath)
			{
				SoundManager.instance.play(talkBean.xml.soundLibPath, 1.0f);
			}
		}
		
		/// <summary>
		/// Shows a 2D chat cloud tied to the role's transform and returns it, or returns null for a
		/// missing role or an empty message. A role with a SceneTalkID holds one cloud at a time:
		/// the previous one is freed before the new one is stored.
		/// </summary>
		public static ChatCloud2DEffectPlayer playChatCloud(GameObject roleGo, string message)
		{
			if(null == roleGo || message == string.Empty)
			{
				return null;
			}
			Vector3 position = roleGo.transform.position;

			ChatCloud2DEffectPlayer effectPlayer = GameUtil.playChatCloud2DEffect(message, position, roleGo.transform, 0);
			
			SceneTalkID sceneTalkID = roleGo.GetComponent<SceneTalkID>();
			if(null != sceneTalkID)
			{
				if(null != sceneTalkID.chatCloudPlayer)
				{
					sceneTalkID.chatCloudPlayer.free();
					sceneTalkID.chatCloudPlayer = null;
				}
				sceneTalkID.chatCloudPlayer = effectPlayer;
				Debug.Log("set chat cloud player : " + message);
			}
			
			return effectPlayer;
		}
		
		/// <summary>
		/// Parses "x,z" text into a ground position with y fixed at 0. For example, "3.5,-2" gives
		/// (3.5, 0, -2). Empty text or fewer than two parts gives Vector3.zero, and any parts after
		/// the second are ignored.
		/// </summary>
		public static Vector3 getStringPosition(string strPos)
		{
			Vector3 targetPos = Vector3.zero;
			if(string.Empty == strPos)
			{
				return targetPos;
			}
			
			string[] posArray = strPos.Split(new char[]{','});
			//只有xz两个
			if(2 > posArray.Length)
			{
				return targetPos;
			}
			
			targetPos.x = StringUtil.chgFloat(posArray[0]);
			targetPos.z = StringUtil.chgFloat(posArray[1]);
			
			return targetPos;
		}
		
		/// <summary>
		/// Steers the role toward the first node of talkBean.path and is meant to be called each
		/// frame. When a new node becomes first, it records the squared distance to that node and
		/// the start position. The node is dropped once the squared distance travelled comes within
		/// GameConstants.minDistance of that recorded value.
		/// </summary>
		public static void setRunningDir(SceneTalkBean talkBean, GameObject roleGo, Vector3 targetPos)
		{
			if(null == talkBean || null == roleGo)
			{
				Debug.Log("talkBean is null, talkBean:" + talkBean + " roleGo:" + roleGo);
				return;
			}
			if(null == talkBean.path || 0 == talkBean.path.Count)
			{
				Debug.Log("talkBean.path.Count == 0");
				return;
			}
			
			SceneTalkID sceneTalkID = roleGo.GetComponent<SceneTalkID>();
			float distance = 0;
			Vector3 nextPos;
			Vector3 dir = Vector3.zero;
			nextPos = talkBean.path[0];
			// Recording happens only when path[0] differs from the stored destination, so each
			// node sets its start point once. A node 10 units away stores 100, and after 9.9 units
			// of travel the remaining difference is 100 - 98.01 = 1.99.
			if(false == MathUtil.comparePosition(nextPos, talkBean.pathNodeDestPostion))
			{
				distance = MathUtil.getDistanceSqr(nextPos, roleGo.transform.position);
				talkBean.pathNodeDistance = distance;
				talkBean.pathNodeDestPostion = nextPos;
				talkBean.pathNodeSrcPostion = roleGo.transform.position;
			}
			float nowDist = MathUtil.getDistanceSqr(talkBean.pathNodeSrcPostion, roleGo.transform.position);
			// Nodes are not advanced while the recorded start equals Vector3.zero.
			if(false == MathUtil.comparePosition(talkBean.pathNodeSrcPostion, Vector3.zero) &&
				talkBean.pathNodeDistance-nowDist <= GameConstants.minDistance)
			{
				talkBean.path.RemoveAt(0);
				if(0 == talkBean.path.Count)
				{
					Debug.Log("talkBean.path.Count == 0");
					return;
				}
				nextPos = talkBean.path[0];
			}
			// The direction is flattened to the role's own height so the motor only moves it over
			// the ground. When the role already stands on the node, the motor is left unchanged.
			nextPos.y = roleGo.transform.position.y;
			dir = nextPos-roleGo.transform.position;
			dir.Normalize();
			if(MathUtil.comparePosition(nextPos, roleGo.transform.position))
			{
				return;
			}
			sceneTalkID.movementMoter.IsActive = true;
			sceneTalkID.movementMoter.MoveDir = dir;
			sceneTalkID.movementMoter.FaceDir = dir;
		}
		
		/// <summary>
		/// Halts a role by zeroing its body velocity and its motor's move and face directions. The
		/// motor is left active, so it holds the role still rather than handing control elsewhere.
		/// </summary>
		public static void stopRunning(GameObject roleGo)
		{
			if(null == roleGo)
			{
				return;
			}
			SceneTalkID sceneTalkID = roleGo.GetComponent<SceneTalkID>();
			if(null == sceneTalkID)
			{
				return;
			}
			
			if(null != roleGo.rigidbody)
			{
				roleGo.rigidbody.velocity = Vector3.zero;
			}
			sceneTalkID.movementMoter.IsActive = true;
			sceneTalkID.movementMoter.MoveDir = Vector3.zero;
			sceneTalkID.movementMoter.FaceDir = Vector3.zero;
		}
		
		/// <summary>
		/// Releases every object tagged Zombie from scripted control. It re-enables movement and
		/// attacking, caches the EnemyController when missing, and puts each zombie into the
		/// Chasing state. Zombies without a SceneTalkID or an EnemyController are skipped.
		/// </summary>
		public static void allZombieRefreshTarget()
		{
			GameObject[] zombieArray = null;
			Debug.Log("allZombieRefreshTarget start");
			zombieArray = GameObject.FindGameObjectsWithTag("Zombie");
			
			GameObject zombieGo;
			SceneTalkID sceneTalkID;
			AvaliableTarget mainRole = new AvaliableTarget();
			for(int i = 0; i < zombieArray.Length; ++i)
			{
				zombieGo = zombieArray[i];
				if(null == zombieGo)
				{
					continue;
				}
				sceneTalkID = zombieGo.GetComponent<SceneTalkID>();
				if(null == sceneTalkID)
				{
					Debug.Log("sceneTalkID is null");
					continue;
				}
				
				if(null == sceneTalkID.enemyController)
				{
					sceneTalkID.enemyController = zombieGo.GetComponent<EnemyController>();
				}
				
				sceneTalkID.canMove = true;
				
				if(false == sceneTalkID.canAttack)
				{
					sceneTalkID.canAttack = true;
				}
				
				if(null == sceneTalkID.enemyController)
				{
					Debug.Log("EnemyController is null");
					continue;
				}
				
				sceneTalkID.enemyController.SetState(ZombieState.Chasing);
			}
		}
	}
}
