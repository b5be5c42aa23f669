/*
 * Static helpers shared across the game: camera-shake scheduling, tweened color, alpha and scale
 * effects on GameObjects, conversions between world, screen, UI and path-grid coordinates, lookups
 * into the XML-loaded tables held in GameData, and per-object data kept in a SaveData component.
 * Most methods read global state from GameData and from singletons such as TouchControl,
 * BatchManager and CameraShake rather than taking it as parameters. A camera shake is configured
 * on GameData.cameraShake by shakeCamera and started 0.08 s later through BatchManager via
 * shakeDelayMethod, and cancelShakeNow removes that pending task. SaveData keys written by one
 * helper are read by another: disabledCollider stores the collider sizes that enabledCollider
 * restores, and setBuildBean writes the building bean that getBuildBean, getGoodsID and getMapID
 * read. In 2.5D mode, shakeBuilding and scaleAnimation schedule animationComplete to round
 * transform values to whole numbers after their tweens end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;
using Thinksquirrel.Utilities;

namespace VelteLix
{
    /// <summary>
    /// Every member is static; the only state held here is the lookAt helper pair and the
    /// screen-border bounds used by isInScreen.
    /// </summary>
    public class GameUtil
    {
        /// <summary>
        /// 获取物理地址
        /// </summary>
        /// <returns></returns>
        public static string getMacAddress()
        {
            // Starts empty so the check after the loop can tell that no adapter reported an
            // address.
            string physicalAddress = string.Empty;
            // Adapters are visited in the order the system returns them, and the first one whose
            // address formats to a non-empty string wins, so the result depends on that order.
            NetworkInterface[] nice = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adaper in nice)
            {
                // PhysicalAddress.ToString gives the bytes as hex digits with no separators;
                // adapters without a hardware address give an empty string and are skipped.
                System.Net.NetworkInformation.PhysicalAddress address = adaper.GetPhysicalAddress();
                if (address.ToString() != string.Empty)
                {
                    physicalAddress = address.ToString();
                    break;
                }	
            }
            
            // With no usable adapter the Unity device identifier is returned instead, so the
            // result is empty only if that value is empty too.
            if (physicalAddress == string.Empty)
            {
                physicalAddress = SystemInfo.deviceUniqueIdentifier;
            }
            return physicalAddress;
        }
        

        /// <summary>
        /// 获取商城皮肤名
        /// </summary>
        /// <param name="goodsID"></param>
        /// <returns></returns>
        public static string getSkinName(string goodsID)
        {
            // A null lookup result turns into an empty skin name below; a stored value of another
            // type would throw at this cast instead.
            ShopGoodsListBean shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
            if (shopGoodsListBean == null)
            {
                return string.Empty;
            }
            return shopGoodsListBean.skinName;
        }

        /// <summary>
        /// 全屏缩放， 在登陆时， 按比例全屏缩放至最大
        /// </summary>
        public static float fillScreen()
        {
            // The same factor is applied on all three axes of the UI anchor and is also returned
            // to the caller.
            float scale = getFillScreenScale();

            // Unity's bool conversion of a GameObject is false both for null and for an object
            // that has been destroyed, so a torn-down anchor is skipped.
            if (GameData.ui2DAnchorGO)
            {
                GameData.ui2DAnchorGO.transform.localScale = new Vector3(scale, scale, scale);
            }
            return scale;
        }

        /// <summary>
        /// 将身体改成轮廓线shader
        /// </summary>
        public static void changeBodyShader(GameObject go,string shaderName)
        {
            // Shader.Find resolves the shader by name at runtime; when no shader has that name it
            // yields null and the object keeps its current shaders.
            Shader shader = Shader.Find(shaderName);
            if (shader == null || go == null)
            {
                return;
            }
            SkinnedMeshRenderer meshRender = go.GetComponent<SkinnedMeshRenderer>();
            if (meshRender == null)
            {
                return;
            }
            // Reading renderer.materials gives this renderer its own material instances, so the
            // shader swap affects only this object and not other users of the same material
            // assets.
            Material[] materials = meshRender.materials;
            foreach (Material material in materials)
            {
                material.shader = shader;
            }

        }


        public static float getFillScreenScale()
        {
            return 1;
        }

        /// <summary>
        /// 开始服务器战斗
        /// </summary>
        public static void startServerPVP()
        {
            // Game time runs 99 times faster than real time. fixedDeltaTime is scaled by the same
            // factor so the physics step count per real second stays as at normal speed: 0.02 × 99
            // = 1.98 s of game time per step.
            Time.timeScale = 99f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }

        /// <summary>
        /// 结束服务器战斗
        /// </summary>
        public static void stopServerPVP()
        {
            // Restores normal speed, and 0.02 × 1 brings the physics step back to 0.02 s; call
            // after startServerPVP so both settings return together.
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }

        /// <summary>
        /// 比较两个角色， 取生命值较高的一方
        /// </summary>
        /// <returns></returns>
        public static int comparePVPRole(PVPRoleBean role1, PVPRoleBean role2)
        {
            // Compares the base hp from the role XML table looked up by roleType, not any current
            // hp held on the PVPRoleBean itself.
            RoleXMLBean roleXML1 = (RoleXMLBean)GameData.roleXMLMap.get(role1.roleType);
            RoleXMLBean roleXML2 = (RoleXMLBean)GameData.roleXMLMap.get(role2.roleType);
            // Returns a winner code rather than a signed comparison: 1 when the first role's hp is
            // higher, 2 when the second's is, and 0 on a tie or when either role type has no XML
            // entry.
            if (roleXML1 == null || roleXML2 == null)
            {
                return 0;
            }

            if (roleXML1.hp > roleXML2.hp)
            {
                return 1;
            }
            if (roleXML1.hp < roleXML2.hp)
            {
                return 2;
            }
            return 0;
        }

        #region 镜头变化

        /// <summary>
        /// 建筑破坏镜头变化
        /// </summary>
        public static void commonShakeCamera()
        {
            Debug.Log("commonShakeCamera");
            // Arguments are: shake count, position amount, rotation amount, distance, speed,
            // decay. With the priority score used in shakeCamera this preset scores 0.54 + 4 +
            // 0.02 = 4.56.
            shakeCamera(4, new Vector3(0.3f, 0.6f, 0.3f), new Vector3(0.1f, 0f, 0.1f), 0.1f, 100, 0.2f);
        }

        /// <summary>
        /// 巨型建筑破坏镜头变化
        /// </summary>
        public static void buildingBoomShake()
        {
            Debug.Log("buildingBoomShake");
            // Scores 1 + 7 + 0.81 = 8.81, so it replaces a running commonShakeCamera (4.56), while
            // a commonShakeCamera request made during this shake is dropped.
            shakeCamera(7, new Vector3(0f, 1, 0f), new Vector3(0f, 0.9f, 0f), 0.1f, 180, 0.1f);
        }

        /// <summary>
        /// 车子，自动炮塔摧毁时的摄像头晃动
        /// </summary>
        public static void damagableItemDestoryShakeCamera()
        {
            Debug.Log("damagableItemDestoryShakeCamera");
            // Scores 5.24 + 3 + 0 = 8.24 under the shakeCamera priority rule.
            GameUtil.shakeCamera(3, new Vector3(1f, 1.8f, 1f), new Vector3(0, 0f, 0), 0.14f, 100, 0.2f);
        }

        /// <summary>
        /// 攻击时摄像头晃动
        /// </summary>
        /// <param name="amount"></param>
        public static void attackShakeCamera(float amount)
        {
            Debug.Log("attackShakeCamera");
            // The vertical amounts scale with the argument: amount 1 gives 3 and 1.9, scoring 9 +
            // 7 + 3.61 = 19.61; amount 0.5 gives 1.5 and 0.95, scoring 2.25 + 7 + 0.9025 ≈ 10.15.
            GameUtil.shakeCamera(7, new Vector3(0, 3 * amount, 0), new Vector3(0, 1.9f * amount, 0), 0.15f, 180, 0.1f);
        }

        /// <summary>
        /// Restarts a shake with whatever settings GameData.cameraShake currently holds, after the
        /// same 0.08 s delay, and without the extra flag the other overload passes to addTask.
        /// </summary>
        public static void shakeCamera()
        {
            BatchManager.instance.addTask(null, shakeDelayMethod, 0.08f);
        }


        /// <summary>
        /// Competing requests are resolved by a score of sqrMagnitude(shakeAmount) + numberOfShakes
        /// + sqrMagnitude(rotationAmount): a running shake with a strictly higher score is kept,
        /// otherwise it is cancelled and replaced, so a request with an equal score replaces it.
        /// </summary>
        public static void shakeCamera(int numberOfShakes, Vector3 shakeAmount, Vector3 ratAmount,
                float distance, float speed, float decay)
        {
            // Without a CameraShake instance the request is dropped entirely and nothing is
            // scheduled.
            if (CameraShake.instance == null)

            {
                return;
            }
            if (CameraShake.instance.IsShaking())
            {
                Vector3 curShakeAmount = CameraShake.instance.shakeAmount;
                int curNumberOfShakes = CameraShake.instance.numberOfShakes;
                Vector3 curRatAmount = CameraShake.instance.rotationAmount;
                // Score of the shake in progress, e.g. shakeAmount (0.3, 0.6, 0.3), 4 shakes and
                // rotation (0.1, 0, 0.1) give 0.54 + 4 + 0.02 = 4.56.
                float curShakeAmountValue = curShakeAmount.sqrMagnitude + curNumberOfShakes + curRatAmount.sqrMagnitude;
                float shakeAmountValue = shakeAmount.sqrMagnitude + numberOfShakes + ratAmount.sqrMagnitude;

                // Strictly greater keeps the current shake; the new request is discarded without
                // touching any settings.
                if (curShakeAmountValue > shakeAmountValue)
                {
                    Debug.Log("no is shaking");
                    return;
                }
                // The running shake is cancelled before the new settings are written so it does
                // not keep going with a mix of old and new values.
                GameData.cameraShake.CancelShake();
                
            }

            // Settings are written now, but the shake itself only starts when shakeDelayMethod
            // fires 0.08 s later.
            GameData.cameraShake.numberOfShakes = numberOfShakes;
            GameData.cameraShake.shakeAmount = shakeAmount;
            GameData.cameraShake.rotationAmount = ratAmount;
            GameData.cameraShake.distance = distance;
            GameData.cameraShake.speed = speed;
            GameData.cameraShake.decay = decay;
            BatchManager.instance.addTask(null, shakeDelayMethod, 0.08f, true);
        }

        /// <summary>
        /// Ignores its event and starts the shake with whatever is on GameData.cameraShake when it
        /// fires, so settings written by a later call inside the 0.08 s window are the ones that
        /// play.
        /// </summary>
        static void shakeDelayMethod(Events evt)
        {
            GameData.cameraShake.Shake();
        }

        /// <summary>
        /// 当前立即取消镜头震动
        /// </summary>
        public static void cancelShakeNow()
        {            
            // stopNow halts a shake that is running, and removing the task stops a shake that was
            // scheduled but has not started yet from beginning after this call.
            GameData.cameraShake.stopNow = true;
            BatchManager.instance.removeTask(shakeDelayMethod);
        }
        #endregion

        /// <summary>
        /// 通过libName查找xml数据
        /// </summary>
        /// <returns></returns>
        public static RoleXMLBean findRoleXMLWithLibName(string libName)
        {
            return null;
        }

        /// <summary>
        /// 查找pet
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static PetBean findPet(string id)
        {
            // Linear search by id through the main role's pets; the first match is returned and
            // null when none matches.
            List<PetBean> petList = GameData.mainRole.petList;
            foreach(PetBean pet in petList)
            {
                if (pet.id == id)
                {
                    return pet;
                }
            }
            return null;
        }

        /// <summary>
        /// 改变GameObject的颜色和alpha属性
        /// </summary>
        /// <param name="go"></param>
        /// <param name="color"></param>
        public static void changeColorNow(GameObject go, Color color)
        {
            // Sets the color immediately, without a tween, on this object and its descendants.
            if (go == null)
            {
                return;
            }

            // Only materials that expose a _Color property are changed; reading renderer.material
            // gives the object its own material instance, so other objects sharing the asset keep
            // their color.
            if (go.renderer != null && go.renderer.material != null && go.renderer.material.HasProperty("_Color"))
            {
                go.renderer.material.SetColor("_Color", color);
            }

            foreach (Transform child in go.transform)
            {
                // Children named TouchBox or Shadow are skipped together with their whole subtree,
                // because the recursion below is never reached for them.
                if (child.name == "TouchBox" || child.name == "Shadow")
                {
                    continue;
                }
                if (child == null)
                {
                    continue;
                }
                if (child.renderer != null && child.renderer.material != null && child.renderer.material.HasProperty("_Color"))
                {
                    child.renderer.material.SetColor("_Color", color);
                }
                // The recursive call applies the same rules one level down, including the
                // name-based skipping, and writes the same color to this child's renderer again.
                if (child.childCount > 0)
                {
                    changeColorNow(child.gameObject, color);
                }
            }
        }

        /// <summary>
        /// 改变GameObject的颜色和alpha属性
        /// </summary>
        /// <param name="go"></param>
        /// <param name="color"></param>
        public static void changeColor(GameObject go, Color color)
        {
            if (go == null)
            {
                return;
            }
            // Stops running tweens on the object and its children first so an earlier color or
            // fade tween does not fight the new one.
            iTween.Stop(go,true);
            // The 0.2 s delay plus the 0.2 s tween means the target color is reached 0.4 s after
            // the call.
            iTween.ColorTo(go, iTween.Hash("r", color.r, "g", color.g, "b", color.b, "a", color.a,
                                                        "time", 0.2f, "delay", 0.2f));
        }

        /// <summary>
        /// 改变GameObject的颜色和alpha属性
        /// </summary>
        /// <param name="go"></param>
        /// <param name="color"></param>
        public static void changeColor(GameObject go, Color color, float time)
        {
            if (go == null)
            {
                return;
            }
            iTween.Stop(go,true);
            // Delay and duration are both time, so the target color is reached after twice that,
            // e.g. 1.0 s for time 0.5.
            iTween.ColorTo(go, iTween.Hash("r", color.r, "g", color.g, "b", color.b, "a", color.a,
                                                         "time", time, "delay", time));
        }

        /// <summary>
        /// 改变GameObject的alpha属性
        /// </summary>
        /// <param name="go"></param>
        /// <param name="alpha">要改变的alpha大小</param>
        /// <param name="time">动画时间</param>
        public static void changeAlpha(GameObject go, float alpha, float time)
        {
            if (go == null)
            {
                return;
            }
            iTween.Stop(go, true);
            // Fades with no delay, unlike the changeColor overloads, after stopping earlier tweens
            // on the object and its children.
            iTween.FadeTo(go, alpha, time);
        }

        /// <summary>
        /// Helper parent and child created on the first lookAt call and reused by every later call;
        /// the child sits under the parent with a 90° X rotation.
        /// </summary>
        static GameObject _lookAtGoParent = null;
        static GameObject _lookAtGoChild = null;

        /// <summary>
        /// 朝向
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="targetPos"></param>
        public static void lookAt(Transform transform, Vector3 targetPos)
        {
            // Unity's null check is also true once the helpers have been destroyed, e.g. by a
            // scene change, so they are rebuilt here.
            if (_lookAtGoParent == null)
            {
                _lookAtGoParent = new GameObject("LookAtGoParent");
                _lookAtGoChild = new GameObject("LookAtGoChild");
                _lookAtGoChild.transform.parent = _lookAtGoParent.transform;
                Transform parentTransform = _lookAtGoParent.transform;
                Transform transformChild = _lookAtGoChild.transform;
                parentTransform.localPosition = Vector3.zero;
                parentTransform.localScale = Vector3.one;
                parentTransform.localRotation = Quaternion.Euler(Vector3.zero);

                // With the child pitched 90° about X, a transform aligned with the child has its
                // local up axis along the parent's forward, so after LookAt its up axis, not its
                // forward, points at the target.
                Vector3 angle = new Vector3(90f, 0f, 0f);
                transformChild.localPosition = Vector3.zero;
                transformChild.localScale = Vector3.one;
                transformChild.localRotation = Quaternion.Euler(angle);

            }
            Transform targetTransform = _lookAtGoParent.transform;
            Transform transformParentChild = _lookAtGoChild.transform;
            // Moving the helper to the object's position makes the aim start from the object
            // itself.
            targetTransform.position = transform.position;

            Transform oldParent = transform.parent;
            // Assigning parent keeps the object's world pose; zeroing its local position and
            // rotation next snaps it onto the child, which sits at the object's own position, so
            // only its rotation changes.
            transform.parent = transformParentChild;
            // LookAt turns the parent, which carries the child, and the object with it, toward
            // targetPos.
            targetTransform.LookAt(targetPos);

            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.Euler(Vector3.zero);

            // The world pose is captured while still parented and then reapplied after the
            // original parent is restored, which may be null for a root object.
            Vector3 oldPos = transform.position;
            Vector3 oldEuler = transform.rotation.eulerAngles;

            transform.parent = oldParent;
            transform.position = oldPos;
            transform.rotation = Quaternion.Euler(oldEuler);

        }

        /// <summary>
        /// clone object， deepcopy
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static object clone(object src)
        {
            if(src == null)
            {
                return null;
            }
            // Deep copy through a JSON round trip: only what JsonUtil serializes survives, and the
            // copy is rebuilt as the runtime type of src and returned as object for the caller to
            // cast.
            String json = JsonUtil.toJson(src);

            return JsonUtil.toObject(json, src.GetType());
        }

        /// <summary>
        /// 查找包里的宝石列表
        /// </summary>
        /// <param name="stoneKind">宝石类型</param>
        public static List<HashMap> findStoneFromPackage(string stoneKind)
        {
            List<HashMap> stoneMapList = null;
            try
            {
                stoneMapList = new List<HashMap>();
                HashMap map;
                if (stoneKind == "time")
                {
                    map = new HashMap();
                    map.put("count", 34);
                    map.put("level", "7");
                    map.put("kind", "time");
                    stoneMapList.Add(map);

                    map = new HashMap();
                    map.put("count", 12);
                    map.put("level", "4");
                    map.put("kind", "time");
                    stoneMapList.Add(map);

                    map = new HashMap();
                    map.put("count", 67);
                    map.put("level", "3");
                    map.put("kind", "time");
                    stoneMapList.Add(map);
                }
                else
                {
                    map = new HashMap();
                    map.put("count", 12);
                    map.put("level", "9");
                    map.put("kind", "time");
                    stoneMapList.Add(map);

                    map = new HashMap();
                    map.put("count", 9);
                    map.put("level", "3");
                    map.put("kind", "time");
                    stoneMapList.Add(map);
                    
                }             

            }
            catch (System.Exception exception)
            {
                Debug.Log(exception.Message + "\n" + exception.StackTrace);
            }            
            return stoneMapList;
        }

        /// <summary>
        /// 取得宝石中英文对照映射
        /// </summary>
        public static HashMap getStoneCnNameMap()
        {
            // Each call builds a fresh map keyed by the English stone name with a StoneBean value,
            // five kinds in all, so changes a caller makes to it stay local.
            HashMap map = new HashMap();
            StoneBean stone = new StoneBean();
            stone.enName = "time";
            stone.cnName = "时间宝石";
            map.put(stone.enName, stone);

            stone = new StoneBean();
            stone.enName = "hurt";
            stone.cnName = "伤害宝石";
            map.put(stone.enName, stone);

            stone = new StoneBean();
            stone.enName = "speed";
            stone.cnName = "速度宝石";
            map.put(stone.enName, stone);

            stone = new StoneBean();
            stone.enName = "range";
            stone.cnName = "范围宝石";
            map.put(stone.enName, stone);


            stone = new StoneBean();
            stone.enName = "hp";
            stone.cnName = "生命宝石";
            map.put(stone.enName, stone);

            return map;
        }

        public static byte[] getScreenShot()
        {
            // ReadPixels copies from the render target active at the moment of the call into a
            // texture of screen size, so the image holds whatever has been rendered by then.
            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, Screen.width * 1, Screen.height * 1), 0, 0);
            // Apply uploads the copied pixels before they are encoded to PNG bytes.
            tex.Apply();
            byte[] dataArray = tex.EncodeToPNG();

            return dataArray;
        }

        /// <summary>
        /// 取得宝石等级对应的数据
        /// </summary>
        /// <returns></returns>
        public static float getStoneLevelData(string name, int level)
        {
            name = StringUtil.chgSpace(name);
            // A blank name or level 0 gives 0 without touching the table.
            if (name == string.Empty || level == 0)
            {
                return 0f;
            }
            // The level table is keyed by the level as a string, e.g. level 3 looks up "3"; a
            // missing level gives 0.
            StoneLevelXMLBean stoneLevel = (StoneLevelXMLBean)GameData.stoneLevelXMLMap.get(level + string.Empty);
            if (stoneLevel == null)
            {
                return 0f;
            }
            // The field name is built from the stone name plus "Stone", e.g. "speed" reads field
            // speedStone by reflection; the unboxing cast needs that field to hold a float, an int
            // value would throw.
            return (float)ClassUtil.getFieldValue(stoneLevel, name + "Stone");
        }

        /// <summary>
        /// 微博过期
        /// </summary>
        /// <returns></returns>
        public static bool isWeiBoOverTime()
        {
            // Counts the token as expired one hour (3,600,000 ms) before the stored expiry, so
            // with expiry at T the method returns true from T − 3,600,000 onward.
            if (TimeUtil.currentTimeMillis() - (WeiBoManager.instance.getExpiresIn() - 3600 * 1000) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 计算士兵换武器位置
        /// </summary>
        public static Vector3 getArmsPosition(Role role, Role targetRole, float armsSpeed)
        {
            if (role == null || role.sprite == null)
            {
                return Vector3.zero;
            }
            if (targetRole == null || targetRole.sprite == null)
            {
                return Vector3.zero;
            }
            // A projectile speed of zero or less cannot be timed, so the current target position
            // is returned.
            if (armsSpeed <= 0)
            {
                return targetRole.sprite.position;
            }
            float cellWidth = 0.4f;
            RoleTask task = targetRole.getCurrentTask();
            if (task == null)
            {
                return targetRole.sprite.position;
            }
            // Only a target following a PATH task is led; any other task returns its current
            // position.
            if (task.taskName != RoleTask.PATH)
            {
                return targetRole.sprite.position;
            }
            Vector3 pos = task.destPosition;
            // Straight-line distance from the target to its path destination.
            float sqrDistance = Vector3.Distance(pos, targetRole.sprite.position);
            // Number of 0.4-unit steps to the destination, e.g. 2.0 units gives 5; under 0.4 units
            // gives 0, the loop does not run, and the current position is returned.
            int num = (int)(sqrDistance / cellWidth);

            Vector3 src;
            src = targetRole.sprite.position;
            Vector3 dist;
            dist = role.sprite.position;

            // Per-step offset on the straight line from the target toward its destination, in X
            // and Z only; sample points are put at world height 0.
            float xLength = (pos.x - src.x) / num;
            float zLength = (pos.z - src.z) / num;
            float targetSpeed = targetRole.speed;
            // The loop breaks when i exceeds 10, so at most 11 samples (i = 0 to 10) are taken,
            // reaching up to 4.0 units ahead.
            int maxCount = 10;

            Vector3 cell = Vector3.zero;
            Vector3 nextCell = Vector3.zero;

            float distValue;
            float value;
            value = 0f;

            // Example: target at origin heading to (2,0,0) at speed 1, shooter at (2,0,2) with
            // speed 2. Mismatches are 1.414, 0.881, 0.366, 0.123, then 0.580 at x = 1.6, which
            // stops the loop, so (1.2,0,0) is returned.
            for (int i = 0; i < num; i++)
            {
                if (i > maxCount)
                {
                    break;
                }
                nextCell.x = src.x + xLength * i;
                nextCell.z = src.z + zLength * i;
                nextCell.y = 0;

                // Difference between the time the target needs to reach the sample and the time
                // the projectile needs to reach it; the smallest difference wins.
                distValue = Mathf.Abs(Vector3.Distance(src, nextCell) / targetSpeed - Vector3.Distance(dist, nextCell) / armsSpeed);
                // Stops at the first sample where the difference grows again, so the first local
                // minimum along the path is used.
                if (value > 0 && distValue > value)
                {
                    break;
                }
                // A value of 0 marks that no sample has been taken yet.
                if (value == 0 || distValue < value)
                {
                    cell.x = nextCell.x;
                    cell.y = nextCell.y;
                    cell.z = nextCell.z;
                    value = distValue;
                }
            }

            // A chosen cell that MathUtil.comparePosition matches to the origin is not used, and
            // the target's current position is returned in its place.
            if (!MathUtil.comparePosition(Vector3.zero, cell))
            {
                return cell;
            }
            return targetRole.sprite.position;
        }



        /// <summary>
        /// 世界坐标到UI坐标转换
        /// </summary>
        /// <returns></returns>
        public static Vector3 WorldToUIPosition(Vector3 worldPos)
        {
            // Viewport coordinates run from 0 to 1 with the origin at the bottom left.
            Vector3 screenPoint = Camera.main.WorldToViewportPoint(worldPos);
            Vector3 ui;
            ui = new Vector3();
            ui.x = (screenPoint.x * GameConstants.normalScreenW);
            // Flipping y and then negating gives UI y from 0 at the top down to −normalScreenH at
            // the bottom, e.g. viewport y 0.25 becomes −0.75 × normalScreenH.
            ui.y = ((1.0f - screenPoint.y) * GameConstants.normalScreenH);
            ui.y = -1 * ui.y;
            return ui;
        }

        /// <summary>
        /// 屏幕坐标到UI坐标转换
        /// </summary>
        /// <returns></returns>
        public static Vector3 screenToUI(Vector3 screenPos)
        {
            Vector3 ui;
            ui = new Vector3();
            // x is multiplied by normalScreenW directly, so the input x must be a 0 to 1 fraction
            // of the screen, not pixels.
            ui.x = (screenPos.x * GameConstants.normalScreenW);
            // y uses a height derived from the real aspect ratio, Screen.height / Screen.width ×
            // normalScreenW, and is negated without the 1 − y flip that WorldToUIPosition applies.
            ui.y = (screenPos.y * ((float)Screen.height / (float)Screen.width * GameConstants.normalScreenW));
            ui.y = -1 * ui.y;
            return ui;
        }

        public static Vector3 GetWorldPos(Vector2 screenPos, float floorHeight = 0)
        {
            // With no GameData.camera the origin is returned.
            if (GameData.camera == null)
            {
                return Vector3.zero;
            }
            Vector3 point;
            float hitY;
            // Casts a ray from the screen point and returns where it meets a plane.
            Ray r = GameData.camera.ScreenPointToRay(screenPos);
            if (TouchControl.instance.is2DScene)
            {
                // In a 2D scene the plane is z = 0: solving origin.z + t × direction.z = 0 gives
                // this distance along the ray.
                hitY = -r.origin.z / r.direction.z;
            }
            else
            {
                // Otherwise the plane is y = floorHeight, e.g. a ray from y = 10 with direction.y
                // = −0.5 hits floor 0 after 20 units; a ray parallel to the plane gives an
                // infinite or NaN distance rather than an exception.
                hitY = -(r.origin.y - floorHeight) / r.direction.y;
            }
            point = r.GetPoint(hitY);
            return point;
        }


        /// <summary>
        /// 取得商品列表数据
        /// </summary>
        /// <param name="goodsID"></param>
        /// <returns></returns>
        public static ShopGoodsListBean getGoodsListBeanByID(string goodsID)
        {
            return (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
        }

        /// <summary>
        /// 建筑震动
        /// </summary>
        /// <param name="go"></param>
        /// <param name="amount">震动强度</param>
        /// <param name="time">震动时间</param>
        public static void shakeBuilding(GameObject go, float amount, float time)
        {
            if (go == null)
            {
                return;
            }
            Vector3 v;
            // The shake is along X only, with amount as its amplitude.
            v = Vector3.zero;
            v.x = amount;
            // Called without the include-children flag, so only tweens on the object itself are
            // stopped first.
            iTween.Stop(go);
            iTween.ShakePosition(go, v, time);
            // In 2.5D mode the transform values are rounded to whole numbers 0.05 s after the
            // shake ends, e.g. at 0.35 s for time 0.3.
            if (GameData.is25D)
            {
                Events evt = new Events();
                evt.data.put("go", go);
                BatchManager.instance.addTask(evt, animationComplete, time + 0.05f);
            }
        }

        /// <summary>
        /// 缩放动画
        /// </summary>
        /// <param name="go"></param>
        /// <param name="wave">缩放比例</param>
        public static void scaleAnimation(GameObject go, float wave)
        {
            // Each half of the pulse, grow and shrink, lasts 0.2 s by default.
            float time = 0.2f;
            scaleAnimation(go, wave, time);
        }

        /// <summary>
        /// 缩放动画
        /// </summary>
        /// <param name="go"></param>
        /// <param name="wave">缩放比例</param>
        /// <param name="time">缩放时间</param>
        public static void scaleAnimation(GameObject go, float wave, float time)
        {
            if (go == null)
            {
                return;
            }
            SaveData saveData = go.GetComponent<SaveData>();
            // An object without SaveData gets one added and does not animate on this call; the
            // next call finds it and animates.
            if (saveData == null)
            {
                saveData = go.AddComponent<SaveData>();
                return;
            }
            // The scale is recorded once, on the first call, so later or overlapping pulses always
            // work from that scale instead of a mid-tween value.
            if (!saveData.data.contains("oldLocalScale"))
            {
                saveData.data.put("oldLocalScale", go.transform.localScale);
            }
            Vector3 srcScale = (Vector3)saveData.data.get("oldLocalScale");
            // Two tweens: grow to (1 + wave) × the stored scale over time, then a second one
            // delayed by time returns to it; wave 0.1 on scale 1 goes to 1.1 and back in 0.4 s at
            // the default time.
            iTween.ScaleTo(go, iTween.Hash("scale", srcScale * (1 + wave), "easetype", iTween.EaseType.easeInQuad, "time", time, "delay", 0f));
            iTween.ScaleTo(go, iTween.Hash("scale", srcScale, "easetype", iTween.EaseType.easeInQuad, "time", time, "delay", time));
            if (GameData.is25D)
            {
                Events evt = new Events();
                evt.data.put("go", go);
                // Rounding runs just after both halves have finished: 2 × time + 0.05 s.
                BatchManager.instance.addTask(evt, animationComplete, time * 2 + 0.05f);
            }
        }



        /// <summary>
        /// BatchManager callback for shakeBuilding and scaleAnimation; reads the object they stored
        /// under "go" and rounds its transform values.
        /// </summary>
        private static void animationComplete(Events evt)
        {
            if (evt == null || evt.data == null)
            {
                Debug.Log("evt is null" + evt);
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            // Unity's comparison is also true for an object destroyed while the task was pending,
            // which is logged and skipped.
            if (go == null)
            {
                Debug.Log("go is null");
                return;
            }
            fromat2DTransform(go.transform);
        }

        /// <summary>
        /// Rounds local scale and local position, but not rotation, of the transform and every
        /// descendant to whole numbers; children are rounded once in this loop and again by the
        /// recursive call, which gives the same result.
        /// </summary>
        public static void fromat2DTransform(Transform transform)
        {
            transform.localScale = format2DVector(transform.localScale);
            transform.localPosition = format2DVector(transform.localPosition);
            Transform child;
            for(int i = 0,size = transform.childCount;i < size;i++)
            {
                child = transform.GetChild(i);
                child.localScale = format2DVector(child.localScale);
                child.localPosition = format2DVector(child.localPosition);
                if (child.transform.childCount > 0)
                {
                    fromat2DTransform(child);
                }
            }
        }

        public static Vector3 format2DVector(Vector3 pos)
        {
            // Mathf.RoundToInt rounds a value halfway between two integers to the even one, so 0.5
            // becomes 0 and 1.5 becomes 2; a scale below 0.5 rounds to 0.
            pos.x = Mathf.RoundToInt(pos.x);
            pos.y = Mathf.RoundToInt(pos.y);
            pos.z = Mathf.RoundToInt(pos.z);
            return pos;
        }

        /// <summary>
        /// 返回角色面朝向
        /// </summary>
        /// <returns></returns>
        public static Vector3 getRoleLookAt(Role role)
        {
            // A missing role, sprite or Unity object gives the zero vector instead of a direction.
            if (role == null || role.sprite == null || role.sprite.unityGO == null)
            {
                return Vector3.zero;
            }

            return (role.sprite.getTransform().forward);
        }

        /// <summary>
        /// 返回角度值代表的方向
        /// </summary>
        /// <returns></returns>
        public static Vector3 getAngleDir(float angle)
        {
            // Degrees to radians, then sin for X and cos for Z: 0° gives (0,0,1) and 90° gives
            // (1,0,0), turning clockwise seen from above, always with unit length and Y 0.
            float value = angle / 180 * Mathf.PI;
            Vector3 dir = Vector3.zero;
            dir.x = Mathf.Sin(value);
            dir.z = Mathf.Cos(value);
            return dir;
        }

        /// <summary>
        /// Rescales dir to length distance, e.g. dir (3,0,4) with distance 10 gives (6,0,8); a
        /// negative distance reverses it.
        /// </summary>
        public static Vector3 getDirDistancePos(Vector3 dir, float distance)
        {
            // A distance of 0 returns dir unchanged rather than the zero vector, and a zero-length
            // dir is also returned as it is.
            if (distance == 0)
            {
                return dir;
            }
            float dirDist;
            dirDist = dir.magnitude;
            if (dirDist == 0)
            {
                return dir;
            }
            float percent;
            percent = distance / dirDist;
            Vector3 pos = Vector3.zero;
            pos.x = percent * dir.x;
            pos.y = percent * dir.y;
            pos.z = percent * dir.z;
            return pos;
        }

        /// <summary>
        /// 根据攻击动作的名字, 获得应该生效的动画百分点
        /// </summary>
        public static float getAttackAniPercent(string aniName)
        {
            // The configured fraction is used only if it lies in (0, 1]; a missing entry or a
            // value such as 0 or 1.2 is logged and gives 0.8.
            AttackAniXMLBean attackAniXML = (AttackAniXMLBean)GameData.attackAniXMLMap.get(aniName);
            if (attackAniXML == null)
            {
                Debug.Log("没有找到攻击动作的时间百分比配置:" + aniName);
                return 0.8f;
            }
            if (attackAniXML.percent > 0 && attackAniXML.percent <= 1f)
            {
                return attackAniXML.percent ;
            }
            Debug.Log("没有找到攻击动作的时间百分比配置:" + aniName);
            return 0.8f;
        }

        /// <summary>
        /// 根据攻击动作的名字, 获得攻击区域的角度(y轴朝上)
        /// </summary>
        public static float getAttackAniAngle(string aniName)
        {
            // The configured angle is used only if it lies in (0, 180]; otherwise
            // GameConstants.maxLookAtAngle is returned.
            AttackAniXMLBean attackAniXML = (AttackAniXMLBean)GameData.attackAniXMLMap.get(aniName);
            if (attackAniXML == null)
            {
                Debug.Log("没有找到攻击动作的扇形攻击区域配置:" + aniName);
                return GameConstants.maxLookAtAngle;
            }
            if (attackAniXML.angle > 0 && attackAniXML.angle <= 180f)
            {
                return attackAniXML.angle;
            }
            Debug.Log("没有找到攻击动作的扇形攻击区域配置:" + aniName);
            return GameConstants.maxLookAtAngle;
        }


        /// <param name="str">文本</param>
        /// <param name="pos">文本出现的坐标</param>
        /// <param name="height">飘高度</param>
        public static void playUITextEffect(string str, Vector3 pos, float height, Transform followTransform = null,bool mustFront = false)
        {
            // pos is a copy, so setting z to 1 in 2.5D mode does not change the caller's vector.
            if (GameData.is25D)
            {
                pos.z = 1;
            }
            
            // A new player is created for every call; nothing is pooled here.
            UITextEffectPlayer player = new UITextEffectPlayer();
            player.play(str, pos, height, followTransform, mustFront);
        }

        /// <summary>
        /// 播放UI数字特效
        /// </summary>
        /// <returns>播放的数字对象</returns>
        public static UINumberEffectPlayer playNumberEffect(string str, Vector3 pos, float height, Transform followTransform, bool mustFront)
        {
            // As for text effects, z is forced to 1 in 2.5D mode; the player is returned so the
            // caller can work with the shown number.
            if (GameData.is25D)
            {
                pos.z = 1;
            }
            UINumberEffectPlayer player = new UINumberEffectPlayer();
            player.play(str, pos, height, followTransform, mustFront);
            return player;
        }

        /// <summary>
        /// 播放聊天云彩
        /// </summary>
        /// <returns>播放的聊天对象</returns>
        public static ChatCloudEffectPlayer playChatCloudEffect(string str, Vector3 pos, Transform followTransform, bool mustFront)
        {
            if (GameData.is25D)
            {
                pos.z = 1;
            }
            
            // While the game is paused (timeScale 0) no cloud is created and null is returned, so
            // callers must handle null.
            if (Time.timeScale == 0)
            {
                return null;
            }
            ChatCloudEffectPlayer player = new ChatCloudEffectPlayer();

            player.play(str, pos, followTransform, mustFront, false);
            return player;
        }


        /// <summary>
        /// 播放聊天云彩
        /// </summary>
        /// <returns>播放的聊天对象</returns>
        public static ChatCloud2DEffectPlayer playChatCloud2DEffect(string str, Vector3 pos, Transform followTransfrom = null, float delay = 0)
        {
            if (GameData.is25D)
            {
                pos.z = 1;
            }
            
            // Same pause rule as playChatCloudEffect: at timeScale 0 nothing plays and null is
            // returned.
            if (Time.timeScale == 0)
            {
                return null;
            }
            ChatCloud2DEffectPlayer player = new ChatCloud2DEffectPlayer();
            player.play(str, pos, followTransfrom, delay);
            return player;
        }

       /// <summary>
       /// 取得2DSprite的宽度
       /// </summary>
       /// <returns></returns>
        public static float getSpriteWidth(tk2dBaseSprite sprite)
        {
            if (sprite == null)
            {
                return 0;
            }
            // Bounds extents are half-sizes, so doubling gives the full width; a null sprite gives
            // 0.
            return sprite.GetBounds().extents.x * 2;
        }

        /// <summary>
        /// 取得2DSprite的高度
        /// </summary>
        /// <returns></returns>
        public static float getSpriteHeight(tk2dBaseSprite sprite)
        {
            if (sprite == null)
            {
                return 0;
            }
            // Doubles the Y half-size to get the full height; a null sprite gives 0.
            return sprite.GetBounds().extents.y * 2;
        }

        /// <summary>
        /// 取得2DSprite对象
        /// </summary>
        /// <returns></returns>
        public static tk2dBaseSprite get2DSprite(GameObject go, string childName)
        {
            if (go == null)
            {
                return null;
            }
            // GetComponentsInChildren includes the object itself and, by default, skips inactive
            // children.
            tk2dBaseSprite[] sprites = go.GetComponentsInChildren<tk2dBaseSprite>();
            if (sprites == null || sprites.Length == 0)
            {
                return null;
            }
            childName = StringUtil.chgSpace(childName);
            // With a blank name the first sprite found is returned.
            if (childName == string.Empty)
            {
                return sprites[0];
            }
            tk2dBaseSprite sprite = null;
            for (int i = 0; i < sprites.Length; i++)
            {
                sprite = sprites[i];
                if (sprite == null)
                {
                    continue;
                }
                // Matching is on the exact GameObject name, and the first match in search order
                // wins; no match gives null.
                if (sprite.gameObject.name == childName)
                {
                    return sprite;
                }
            }
            return null;
        }



        /// <summary>
        /// 返回城市防守成功还是失败
        /// </summary>
        /// <returns>good normal bad</returns>
        public static string getCityIsGood()
        {
            return "good";
        }

        /// <summary>
        /// 判断是否为角色
        /// </summary>
        /// <returns></returns>
        public static bool isRole(GameObject go)
        {
            // True only when the object's SaveData holds a Role under "role".
            Role role = getRole(go);
            return role == null ? false : true;
        }


        /// <summary>
        /// 取得Role数据如果没有返回null
        /// </summary>
        public static Role getRole(GameObject go)
        {
            SaveData saveData = null;
            if (go == null)
            {
                return null;
            }
            saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                return null;
            }
            // Reads the value stored under "role"; a value of another type would throw at this
            // cast.
            Role role = (Role)saveData.data.get("role");
            if (role != null)
            {
                return role;
            }
            return null;
        }

        /// <summary>
        /// 取得聊天云彩的文本
        /// </summary>
        /// <returns></returns>
        public static String getChatCloudMessage(string roleLibName, bool isKind = false)
        {
            ChatCloudBean chatCloudBean = (ChatCloudBean)GameData.chatCloudXMLMap.get(roleLibName);
            if (chatCloudBean == null)
            {
                return string.Empty;
            }
            string msg = string.Empty;
            int index;

            string cityIsGood = getCityIsGood();
            List<string> chatList = null;
            // With isKind false the good, normal or bad list is chosen by getCityIsGood; with it
            // true, normal and good both use kingGood and bad uses kingBad.
            if (!isKind)
            {
                if (cityIsGood == "good")
                {
                    chatList = chatCloudBean.good;
                }
                else if (cityIsGood == "normal")
                {
                    chatList = chatCloudBean.normal;
                }
                else if (cityIsGood == "bad")
                {
                    chatList = chatCloudBean.bad;
                }

            }
            else
            {
                if (cityIsGood == "normal" || cityIsGood == "good")
                {
                    chatList = chatCloudBean.kingGood;
                }
                else if (cityIsGood == "bad")
                {
                    chatList = chatCloudBean.kingBad;
                }
            }
            if (chatList == null || chatList.Count == 0)
            {
                Debug.Log("chatList is null : " + roleLibName);
                return string.Empty;
            }
            // The random result is clamped to 0 through Count − 1, so a value equal to Count, e.g.
            // 3 for a three-entry list, still lands on the last entry.
            index = (int)MathUtil.random(0, chatList.Count);
            index = index < 0 ? 0 : index;
            index = index > (chatList.Count - 1) ? (chatList.Count - 1) : index;
            msg = chatList[index];
            // An empty entry is logged and gives an empty string; a null entry does not equal
            // string.Empty and is returned as null.
            if (msg == string.Empty)
            {
                Debug.Log("msg is null : " + roleLibName);
                return string.Empty;
            }

            return msg;
        }

       
        


        /// <summary>
        /// 取得建筑类型名称
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public static string getBuildingKindName(GameObject go)
        {
            // Goes from the object's building bean to its goodsID, then to the shop entry, and
            // parses that entry's libName.
            string goodsID = getGoodsID(go);
            if (goodsID == string.Empty)
            {
                return string.Empty;
            }
            ShopGoodsListBean shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
            if (shopGoodsListBean == null)
            {
                return string.Empty;
            }
            return getBuildingKindName(shopGoodsListBean.libName);
        }

        /// <summary>
        /// 取得建筑类型名称
        /// </summary>
        /// <param name="libName"></param>
        /// <returns></returns>
        public static string getBuildingKindName(string libName)
        {
            libName = StringUtil.chgSpace(libName);
            string[] arr = null;
            // Only the part after the last slash is kept, then the second underscore-separated
            // segment is the kind, e.g. "dir/x_kind_2" gives "kind"; fewer than two segments gives
            // an empty string.
            if (libName.IndexOf("/") >= 0)
            {
                arr = libName.Split('/');
                libName = arr[arr.Length - 1];
            }
            arr = libName.Split('_');
            if (arr.Length < 2)
            {
                return string.Empty;
            }
            return StringUtil.chgSpace(arr[1]);
        }

        /// <summary>
        /// Pixel margin around the screen inside which a position still counts as on screen.
        /// </summary>
        static int isInScreenBorder = 50;
        /// <summary>
        /// Static initializers run once when the class is first used, so these bounds keep that
        /// screen size and do not follow later resolution changes.
        /// </summary>
        static int isInScreenW = Screen.width + isInScreenBorder;
        static int isInScreenH = Screen.height + isInScreenBorder;
        static int isInScreenMinX = -isInScreenBorder;
        static int isInScreenMinY = -isInScreenBorder;
        /// <summary>
        /// Checks the transform's position against the screen grown by 50 pixels on every side,
        /// e.g. on a 1280 × 720 screen x from −50 to 1330 and y from −50 to 770 count as inside.
        /// </summary>
        public static bool isInScreen(Transform transform)
        {
            if (transform == null)
            {
                return false;
            }
            // GameData.alwaysInScreen overrides the test and reports every non-null transform as
            // on screen.
            if (GameData.alwaysInScreen)
            {
                return true;
            }
            bool isInScreen = true;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
            // A negative z means the point is behind the camera, which is off screen whatever its
            // x and y are.
            if (screenPos.z < 0)
            {
                isInScreen = false;
            }
            else if (screenPos.x > isInScreenW || screenPos.x < isInScreenMinX
                || screenPos.y > isInScreenH || screenPos.y < isInScreenMinY)
            {
                isInScreen = false;
            }
            return isInScreen;
        }

        /// <summary>
        /// 取得建筑信息
        /// </summary>
        /// <param name="mapID"></param>
        /// <returns></returns>
        public static SceneBuildingBean getBuildBean(string mapID)
        {
            SceneBuildingBean sceneBuildingBean;
            // Finds the building object by map id, then reads its bean; null when either step
            // finds nothing.
            GameObject go = CitySceneManager.instance.findGo(mapID);
            sceneBuildingBean = getBuildBean(go);
            return sceneBuildingBean;
        }

        /// <summary>
        /// 取得建筑信息
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public static SceneBuildingBean getBuildBean(GameObject go)
        {
            SceneBuildingBean sceneBuildingBean = null;
            SaveData saveData = null;
            if (go == null)
            {
                return null;
            }
            saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                return null;
            }
            // "SceneBuildingBean" is the key that setBuildBean writes and getGoodsID and getMapID
            // read.
            sceneBuildingBean = (SceneBuildingBean)saveData.data.get("SceneBuildingBean");
            return sceneBuildingBean;
        }

        /// <summary>
        /// 设置建筑信息
        /// </summary>
        /// <returns></returns>
        public static void setBuildBean(GameObject go, SceneBuildingBean buildingBean)
        {
            SaveData saveData = null;
            if (go == null)
            {
                return;
            }
            // Unlike disabledCollider, nothing is added when the object lacks SaveData, so the
            // bean is not stored.
            saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                return;
            }
            saveData.data.put("SceneBuildingBean", buildingBean);
        }

        /// <summary>
        /// 取得士兵信息
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public static ShiBingBean getShiBingBean(GameObject go)
        {
            ShiBingBean shiBingBean = null;
            SaveData saveData = null;
            if (go == null)
            {
                return null;
            }
            saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                return null;
            }
            // Reads the bean that setShiBingBean stores under "ShiBingBean".
            shiBingBean = (ShiBingBean)saveData.data.get("ShiBingBean");
            return shiBingBean;
        }

        /// <summary>
        /// 设置士兵信息
        /// </summary>
        /// <returns></returns>
        public static void setShiBingBean(GameObject go, ShiBingBean shiBingBean)
        {
            SaveData saveData = null;
            if (go == null)
            {
                return;
            }
            // An object without SaveData is left as it is and the bean is not stored.
            saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                return;
            }
            saveData.data.put("ShiBingBean", shiBingBean);
        }

        /// <summary>
        /// 取得建筑goodsID
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public static string getGoodsID(GameObject go)
        {
            if (go == null)
            {
                Debug.Log("go is null");
                return string.Empty;
            }
            SceneBuildingBean sceneBuildingBean = null;
            SaveData saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                return string.Empty;
            }
            // Reads the same key as getBuildBean; the goodsID goes through StringUtil.chgSpace
            // before it is returned.
            sceneBuildingBean = (SceneBuildingBean)saveData.data.get("SceneBuildingBean");
            if (sceneBuildingBean == null)
            {
                return string.Empty;
            }
            return StringUtil.chgSpace(sceneBuildingBean.goodsID);
        }

        /// <summary>
        /// 取得mapID
        /// </summary>
        /// <returns></returns>
        public static string getMapID(GameObject go)
        {
            SceneBuildingBean sceneBuildingBean = getBuildBean(go);
            if (sceneBuildingBean == null)
            {
                return string.Empty;
            }
            return sceneBuildingBean.mapID;
        }

        /// <summary>
        /// 取得goodsListBean
        /// </summary>
        /// <returns></returns>
        public static ShopGoodsListBean getGoodsListBean(string libName, int level)
        {
            // Linear scan over every entry in key-list order; the first entry whose libName and
            // level both match is returned.
            ArrayList keyList = GameData.shopGoodsListXMLMap.getKeyList();
            if (keyList == null || keyList.Count == 0)
            {
                return null;
            }
            ShopGoodsListBean shopGoodsListBean = null;
            for (int i = 0, size = keyList.Count; i < size; i++)
            {
                shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(keyList[i]);
                if (shopGoodsListBean == null)
                {
                    continue;
                }
                if (shopGoodsListBean.libName == libName && shopGoodsListBean.level == level)
                {
                    return shopGoodsListBean;
                }
            }
            return null;
        }

        /// <summary>
        /// 取得goodsListBean
        /// </summary>
        /// <returns></returns>
        public static ShopGoodsListBean getGoodsListBean(string goodsID)
        {
            ArrayList keyList = GameData.shopGoodsListXMLMap.getKeyList();
            if (keyList == null || keyList.Count == 0)
            {
                return null;
            }
            ShopGoodsListBean shopGoodsListBean = null;
            for (int i = 0, size = keyList.Count; i < size; i++)
            {
                shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(keyList[i]);
                if (shopGoodsListBean == null)
                {
                    continue;
                }
                // Matches the bean's goodsID field rather than looking the id up as a key,
                // scanning every entry in key-list order.
                if (shopGoodsListBean.goodsID == goodsID)
                {
                    return shopGoodsListBean;
                }
            }
            return null;
        }

        /// <summary>
        /// 返回SpriteAnimator
        /// </summary>
        public static tk2dSpriteAnimator getSpriteAnimation(GameObject go)
        {
            if (go == null)
            {
                return null;
            }
            tk2dSpriteAnimator tk2dSpriteAnimator = go.GetComponent<tk2dSpriteAnimator>();
            return tk2dSpriteAnimator;
        }

        /// <summary>
        /// 返回SpriteAnimator
        /// </summary>
        public static tk2dSpriteAnimator getSpriteAnimation(GameObject go, string childName)
        {
            if (go == null)
            {
                return null;
            }
            // The child is found by GameObjectUtil.findChild, and its own tk2dSpriteAnimator
            // component is returned or null.
            GameObject childGO = GameObjectUtil.findChild(go, childName);
            if (childGO == null)
            {
                return null;
            }
            tk2dSpriteAnimator tk2dSpriteAnimator = childGO.GetComponent<tk2dSpriteAnimator>();
            return tk2dSpriteAnimator;
        }

        /// <summary>
        /// 震动手机
        /// </summary>
        public static void shakePhone()
        {
            Handheld.Vibrate();
        }

        /// <summary>
        /// 禁用open碰撞盒
        /// </summary>
        public static void disabledCollider(GameObject go)
        {
            // Needs a collider on the object; with none, nothing is saved or changed.
            if (go == null || go.collider == null)
            {
                return;
            }
            SaveData saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                // SaveData is added when missing because it holds the sizes enabledCollider later
                // restores.
                saveData = go.AddComponent<SaveData>();
            }
            Vector3 size = go.collider.bounds.size;
            // A zero bounds size is treated as already disabled, so a second call does not
            // overwrite the saved sizes with zeros.
            if (size == Vector3.zero)
            {
                return;
            }

            BoxCollider boxCollider = go.GetComponent<BoxCollider>();
            // The BoxCollider is shrunk to zero size instead of being disabled, and its size is
            // saved first under "BoxCollider.Size".
            if (boxCollider != null && boxCollider.size != Vector3.zero)
            {
                
                saveData.data.put("BoxCollider.Size",boxCollider.size);
                boxCollider.size = Vector3.zero;
            }


            CharacterController characterController = go.GetComponent<CharacterController>();
            // A CharacterController's radius and height are saved under the "Rigidbody.radius" and
            // "Rigidbody.height" keys and then set to 0.
            if (characterController != null && characterController.radius > 0.0f && characterController.height > 0.0f)
            {
                saveData.data.put("Rigidbody.radius", characterController.radius);
                saveData.data.put("Rigidbody.height", characterController.height);
                characterController.radius = 0.0f;
                characterController.height = 0.0f;
            }

        }

        /// <summary>
        /// 启用open碰撞盒
        /// </summary>
        public static void enabledCollider(GameObject go)
        {
            if (go == null || go.collider == null)
            {
                return;
            }
            SaveData saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                saveData = go.AddComponent<SaveData>();
            }
            // If disabledCollider never saved anything, the collider is left as it is.
            if (!saveData.data.contains("BoxCollider.Size") && !saveData.data.contains("Rigidbody.radius") && !saveData.data.contains("Rigidbody.height"))
            {
                return;
            }
            BoxCollider boxCollider = go.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                // Saved values are not removed, so enabling again restores the same sizes.
                Vector3 size = (Vector3)saveData.data.get("BoxCollider.Size");
                boxCollider.size = size;
            }


            CharacterController characterController = go.GetComponent<CharacterController>();
            if (characterController != null)
            {
                float radius = (float)saveData.data.get("Rigidbody.radius");
                float height = (float)saveData.data.get("Rigidbody.height");
                characterController.radius = radius;
                characterController.height = height;
            }
        }

        /// <summary>
        /// 计算阻挡物品所占的格子数
        /// </summary>
        public static Rect getBoundsGrid(GameObject go, bool isBig = false)
        {
            Rect gridRect;
            gridRect = new Rect();
            if (go == null)
            {
                return gridRect;
            }
            // The walkable range's x and y are the world X and Z of the grid origin.
            Rect sceneRect = GameData.sceneWalkableRange;

            float cellWidth;
            if (isBig)
            {
                cellWidth = GameConstants.bigCellWidth;
            }
            else
            {
                cellWidth = GameConstants.cellWidth;
            }
            Collider collider = go.GetComponent<Collider>();
            if (collider == null)
            {
                return gridRect;
            }
            Bounds bounds = collider.bounds;
            // The collider's X and Z extents measured in cells.
            gridRect.width = (Mathf.Abs(bounds.min.x - bounds.max.x)) / cellWidth;
            gridRect.height = (Mathf.Abs(bounds.min.z - bounds.max.z)) / cellWidth;
            // Rounds partial cells up, e.g. 2.3 becomes 3 while exactly 2.0 stays 2.
            gridRect.width = gridRect.width > (int)gridRect.width ? (int)gridRect.width + 1 : gridRect.width;
            gridRect.height = gridRect.height > (int)gridRect.height ? (int)gridRect.height + 1 : gridRect.height;
            // An object of zero extent still occupies at least one cell in each direction.
            if (gridRect.width <= 0)
            {
                gridRect.width = 1;
            }
            if (gridRect.height <= 0)
            {
                gridRect.height = 1;
            }
             
            // Offset from the grid origin in cells, rounded to the nearest cell, e.g. bounds.min.x
            // 5.2 with origin 0 and cell width 1 gives column 5; Abs makes an offset below the
            // origin count as positive.
            gridRect.x = (Mathf.Abs(bounds.min.x - sceneRect.x)) / cellWidth;
            gridRect.y = (Mathf.Abs(bounds.min.z - sceneRect.y)) / cellWidth;
            gridRect.x = Mathf.Round(gridRect.x);
            gridRect.y = Mathf.Round(gridRect.y);

            return gridRect;
        }

        public static Vector3 getWalkableWorldPos(int x ,int y ,bool isBig = false)
        {
            float cellWidth;
            if (isBig)
            {
                cellWidth = GameConstants.bigCellWidth;
            }
            else
            {
                cellWidth = GameConstants.cellWidth;
            }

            Vector3 pos = Vector3.zero;
            // Returns the centre of cell (x, y): origin + cellWidth × (index + 0.5), e.g. origin
            // 0, cell width 0.5 and x 3 give 1.75; grid y maps to world Z and world Y stays 0.
            pos.x = GameData.sceneWalkableRange.x + cellWidth * (x + 0.5f);
            pos.z = GameData.sceneWalkableRange.y + cellWidth * (y + 0.5f);

            return pos;
        }

        /// <summary>
        /// 取得阻挡物的可走范围
        /// </summary>
        /// <returns></returns>
        public static Rect getWalkableRange(GameObject go, bool isBig = false)
        {
            float width;
            float height;
            float x;
            float y;
            float cellWidth;
            int buildRow;
            // buildRow is the upper limit for cell indices, computed from bigSceneWidth for the
            // big grid and from pathGridRows for the normal one.
            if (isBig)
            {
                cellWidth = GameConstants.bigCellWidth;
                buildRow = (int)(GameConstants.bigSceneWidth / cellWidth);
            }
            else
            {
                cellWidth = GameConstants.cellWidth;
                buildRow = (int)(GameConstants.pathGridRows / cellWidth);
            }
            // Starts from the object's cell rectangle, e.g. x 3, y 4, width 2, height 3 gives min
            // (3,4) and max (5,7), so the result is (3,4,2,3) when no clamping applies.
            Rect gridRect = GameUtil.getBoundsGrid(go,isBig);
            x = gridRect.x;
            y = gridRect.y;
            height =  gridRect.height;
            width = gridRect.width;
            Rect outRect = new Rect(0, 0, width, height);
            int minX;
            int minY;
            int maxX;
            int maxY;
            minX = (int)x;
            minY = (int)y;
            maxX = (int)(x + width);
            maxY = (int)(y + height);
            
            // Clamps the range to 0 through buildRow.
            minX = minX < 0 ? 0 : minX;
            minY = minY < 0 ? 0 : minY;
            maxX = maxX > buildRow ? buildRow : maxX;
            maxY = maxY > buildRow ? buildRow : maxY;
            // Keeps at least one cell in each direction, e.g. min 10 and max 10 become 10 and 11.
            maxX = maxX <= minX ? maxX + 1 : maxX;
            maxY = maxY <= minY ? maxY + 1 : maxY;

            
            outRect.x = minX;
            outRect.y = minY;
            outRect.width = maxX -  minX;
            outRect.height = maxY - minY;
            return outRect;
        }

        /// <summary>
        /// 判断是否是好友
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static bool isAlreadyAddFriend(string uid)
        {
            // Linear scan of the main role's friend list by uid; null entries are skipped, and an
            // empty or null list gives false.
            List<OtherUserBean> haoYouList = GameData.mainRole.haoYouList;
            if (haoYouList == null || haoYouList.Count == 0)
            {
                return false;
            }
            OtherUserBean otherUserBean;
            for (int i = 0; i < haoYouList.Count; i++)
            {
                otherUserBean = haoYouList[i];
                if (otherUserBean == null)
                {
                    continue;
                }
                if (otherUserBean.uid == uid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 开启第一人称摄像头
        /// </summary>
        public static void startFirstPersonCamera(Rect moveRange)
        {
            FollowTarget followTarget = GameData.followTarget;
            // Grid min and max X/Y map to world X/Z, and their midpoint is the point the camera
            // centres on.
            Vector3 minV = new Vector3(GameData.minGrid.x, 0, GameData.minGrid.y);
            Vector3 maxV = new Vector3(GameData.maxGrid.x, 0, GameData.maxGrid.y);
            Vector3 cameraTargetPos = minV + (maxV - minV) / 2;
            cameraTargetPos.y = 0;
            // The camera target sits on the ground at the midpoint and the follow target 1 unit
            // above it, both with zero rotation.
            GameData.cameraTarget.transform.position = cameraTargetPos;
            cameraTargetPos.y = 1.0f;
            GameData.followTarget.transform.position = cameraTargetPos;
            GameData.followTarget.transform.rotation = Quaternion.Euler(Vector3.zero);
            // The camera is moved to the position AStarManager.findSpace returns for its current
            // position.
            cameraTargetPos = AStarManager.instance.findSpace(GameData.camera.transform.position, 2f, Vector3.zero);
            GameData.camera.transform.position = cameraTargetPos;
            GameData.cameraTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            float distance = 3.0f;
            float height = 1.0f;

            // Perspective camera in 3D mode at distance 3 and height 1, with movement, zoom and
            // scroll-view drag turned off.
            TouchControl.instance.setCameraKind(GameConstants.CameraPerspective);
            TouchControl.instance.is2DScene = false;
            TouchControl.instance.setCameraDH(distance, height, 1f);
            TouchControl.instance.setHeightPercent(0.5f);
            TouchControl.instance.setMoveEnable(false);
            TouchControl.instance.setCameraToPosition();
            TouchControl.instance.setMoveRange(moveRange);
            TouchControl.instance.setMaxDistance(true);
            TouchControl.instance.setZoomEnabled(false);
            TouchControl.instance.setScrollViewDragEnabled(false, false, new Rect(0, 0, 0, 0));

            // Following stops and TPSCameraManager takes over, its Y rotation set to 180° after it
            // has been started.
            followTarget.stopFollow();
            TPSCameraManager.instance.start();
            TPSCameraManager.instance.rotationY = 180f;
        }

        /// <summary>
        /// 开启第三人称摄像头
        /// </summary>
        public static void startThirdPersonCamera(Rect moveRange,float distance,float height)
        {
            // Same centring as startFirstPersonCamera, but the camera itself is not repositioned.
            FollowTarget followTarget = GameData.followTarget;
            Vector3 minV = new Vector3(GameData.minGrid.x, 0, GameData.minGrid.y);
            Vector3 maxV = new Vector3(GameData.maxGrid.x, 0, GameData.maxGrid.y);
            Vector3 cameraTargetPos = minV + (maxV - minV) / 2;
            cameraTargetPos.y = 0;
            GameData.cameraTarget.transform.position = cameraTargetPos;
            cameraTargetPos.y = 1.0f;
            GameData.followTarget.transform.position = cameraTargetPos;
            GameData.followTarget.transform.rotation = Quaternion.Euler(Vector3.zero);            
            GameData.cameraTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                      

            // Movement and zoom are enabled here, with the caller's distance and height.
            TouchControl.instance.setCameraKind(GameConstants.CameraPerspective);
            TouchControl.instance.is2DScene = false;
            TouchControl.instance.setCameraDH(distance, height, 1f);
            TouchControl.instance.setHeightPercent(0.5f);
            TouchControl.instance.setMoveEnable(true);
            TouchControl.instance.setCameraToPosition();
            TouchControl.instance.setMoveRange(moveRange);
            TouchControl.instance.setMaxDistance(true);
            TouchControl.instance.setZoomEnabled(true);
            TouchControl.instance.setScrollViewDragEnabled(false, false, new Rect(0, 0, 0, 0));

            // Following is started and TPSCameraManager is stopped, the reverse of the
            // first-person setup.
            followTarget.startFollow();
            TPSCameraManager.instance.stop();
        }

        /// <summary>
        /// 取得建筑等级提升的数据
        /// </summary>
        /// <returns></returns>
        public static int getBuildingHP(string goodsID , int level)
        {
            // Base hp comes from the shop entry and the bonus from the level table, keyed by the
            // level as a string.
            ShopGoodsListBean goodsList = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
            if (goodsList == null)
            {
                Debug.Log("goodsListBean is null, goodsID:" + goodsID);
                return 0;
            }
            // A level of 0 or less is treated as level 1.
            level = level <= 0 ? 1 : level;
            BuildingLevelUpXMLBean buildingLevelUpBean = (BuildingLevelUpXMLBean)GameData.buildingLevelUpXMLMap.get(level + string.Empty);

            if (buildingLevelUpBean == null)
            {
                Debug.Log("buildingLevelUpBean is null, level:" + level);
                return 0;
            }

            //根据升级提升的百分比值计算出当前建筑的生命值

            int hp = (int)(goodsList.hp * (1 + buildingLevelUpBean.hpAdd));


            // The hp was derived as base × (1 + hpAdd) truncated to int, e.g. base 1000 with hpAdd
            // 0.25 gives 1250.
            return hp;
        }

        /// <summary>
        /// 取得游戏屏幕宽度， 按屏幕比例计算
        /// </summary>
        /// <returns></returns>
        public static float getGameScreenWidth()
        {
            // A screen wider than the reference ratio keeps the reference height and widens the
            // width to match, e.g. a 2:1 screen gives 2 × normalScreenH; otherwise normalScreenW
            // is returned.
            float srcRatio = Screen.width / (float)Screen.height;
            float ratio = GameConstants.normalScreenW / GameConstants.normalScreenH;

            float w = GameConstants.normalScreenW;
            // srcRatio> ratio  说明是宽屏， 需要转换下分辨率
            if (srcRatio > ratio)
            {
                float h = GameConstants.normalScreenH;
                w = srcRatio * h;
            }

            return w;
        }

        public static void explosion(Vector3 explosionPos,float radius,float power)
        {
            // Every rigidbody hit by the sphere gets an impulse with no upward modifier; a body
            // with several colliders in range is pushed once per collider.
            foreach (Collider hit in Physics.OverlapSphere(explosionPos, radius))
            {
                if (hit == null)
                {
                    continue;
                }
                if (hit.rigidbody == null)
                {
                    continue;
                }
                hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 0, ForceMode.Impulse);
            }
        }


        /// <summary>
        /// 取得角色可以攻击到的距离
        /// </summary>
        /// <param name="towerRole"></param>
        /// <param name="srcHitRange"></param>
        /// <returns></returns>
        public static float getTowerHitRange(Role towerRole, float srcHitRange)
        {
            if (towerRole == null || towerRole.sprite == null || towerRole.isDead)
            {
                return srcHitRange;
            }
            float hitRange = srcHitRange;
            // A tower, or a role inside one, gets its range extended by the larger of bigCellWidth
            // and its sprite rect width, e.g. width 2, bigCellWidth 1 and range 3 give 5; a dead
            // or missing role keeps the given range.
            if (towerRole.tower.isTower || towerRole.tower.isInTower)
            {
                Rect rect = towerRole.sprite.getRect();
                float width = GameConstants.bigCellWidth;
                if (rect.width > width)
                {
                    width = rect.width;
                }

                hitRange = width + srcHitRange;
            }
            return hitRange;
        }

        /// <summary>
        /// 搜索某个范围
        /// </summary>
        public static void searchRangePath(Vector3 pos, int searchLength, Dispatcher.Method method)
        {
            // Forwards to the main tick's search; when there is no main tick nothing happens and
            // method is not called.
            if (Main.instance.mainTick != null)
            {
                Main.instance.mainTick.searchRangePath(pos, searchLength, method);
            }
        }
    }
}
