/*
 * Static helpers that walk a GameObject's transform hierarchy recursively to hide or show objects,
 * change layers, mark objects static, find children, and save or restore local joint transforms.
 * Hiding and showing treat an object carrying a Hackable component differently: instead of
 * deactivating it, they move it vertically and call disableBodyJoint, which caches the object's
 * Bip01 child and its rigidbodies and colliders in the SaveData component's data table. SaveData
 * is the shared per-object store: saveJointTransform and refreshJointTransform use its joint maps,
 * and clearSaveDataComponent empties its data table across a subtree. The iTween helpers register
 * callbacks on one iTweenCallBack component attached to GameData.camera, keyed by a rolling
 * numeric id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

namespace VelteLix {
    public static class GameObjectUtil
    {
        /// <summary>
        /// Rolling id for iTween callbacks. addITweenCallBack increments it before use, so the
        /// first id issued is 2, and it wraps to 0 once it would pass 999999.
        /// </summary>
        private static int callBackID = 1;

        //根節點
        public static GameObject findRootGo(GameObject go)
        {
            // Climbs the parent chain recursively. A null input gives null, and an object with no
            // parent is its own root.
            if (go == null)
            {
                return null;
            }

            if (go.transform.parent != null)
            {
                return findRootGo(go.transform.parent.gameObject);
            }
            else
            {
                return go;
            }
        }

        /// <summary>
        /// Checks only direct children, in index order, and returns the first whose name equals the
        /// name as returned by StringUtil.chgSpace. Deeper descendants are not searched; findChild
        /// does that. A null go or an empty converted name gives null.
        /// </summary>
        public static GameObject getChildByName(GameObject go, string name)
        {
            name = StringUtil.chgSpace(name);
            if (go == null || name == string.Empty) { return null; }
            int cnt = go.transform.childCount;

            for (int i = 0; i < cnt; i++)
            {
                if (go.transform.GetChild(i).name == name) { return go.transform.GetChild(i).gameObject; }
            }
            return null;
        }

        /// <summary>
        /// Null-guarded entry to hide; unlike hide, a null object returns without logging.
        /// </summary>
        public static void hideUI(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            hide(go);
        }

        /// <summary>
        /// Null-guarded entry to show.
        /// </summary>
        public static void showUI(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            show(go);
        }

        /// <summary>
        /// Sets the layer on go and every descendant. Each child is set in the loop and, if it has
        /// children, set again as the root of the recursive call, so grandchildren are reached only
        /// through that call.
        /// </summary>
        public static void changeLayer(GameObject go, int layer)
        {
            Transform tf = null;
            if (go == null)
            {
                return;
            }
            tf = go.transform;
            tf.gameObject.layer = layer;

            foreach (Transform child in tf)
            {
                child.gameObject.layer = layer;
                if (child.childCount > 0)
                {
                    changeLayer(child.gameObject, layer);
                }
            }
        }
        //隐藏
        public static void layerHide(GameObject go)
        {
            // Same walk as changeLayer, but it always moves the subtree onto
            // GameConstants.hideLayer. The layer each object had before is not recorded anywhere.
            Transform tf = null;
            if (go == null)
            {
                return;
            }
            tf = go.transform;
            tf.gameObject.layer = GameConstants.hideLayer;

            foreach (Transform child in tf)
            {
                child.gameObject.layer = GameConstants.hideLayer;
                if (child.childCount > 0)
                {
                    layerHide(child.gameObject);
                }
            }
        }

        /// <summary>
        /// The layer to restore must be supplied by the caller, because layerHide keeps no record
        /// of the previous layers.
        /// </summary>
        public static void layerShow(GameObject go, int layer)
        {
            Transform tf = null;
            if (go == null)
            {
                return;
            }
            tf = go.transform;
            tf.gameObject.layer = layer;

            foreach (Transform child in tf)
            {
                child.gameObject.layer = layer;
                if (child.childCount > 0)
                {
                    layerShow(child.gameObject, layer);
                }
            }
        }

        /// <summary>
        /// Extension method that hides go and its active descendants. A plain object is deactivated
        /// with SetActive(false). An object with a Hackable component stays active, but it is
        /// lifted to world y 10000, its physics is switched off through disableBodyJoint and its
        /// renderer is disabled. In both cases a playing legacy animation is stopped.
        /// </summary>
        public static void hide(this GameObject go)
        {
            GameObject child = null;
            Transform parent = null;
            int childCount = 0;
            bool isDisEnabled = false;
            Vector3 oldPos;
            if (go == null)
            {
                Debug.Log("go is null");
                return;
            }
            isDisEnabled = true; //默认隐藏
            if (go.GetComponent<Hackable>() != null)
            {
                // Only the height changes, and the old value is not kept, so show later places the
                // object at y 0 rather than where it was.
                oldPos = go.transform.position;
                oldPos.y = 10000;
                go.transform.position = oldPos;
                disableBodyJoint(go);
                isDisEnabled = false;
            }
            else{
                isDisEnabled = true;
            }

            if (isDisEnabled)
            {
                go.SetActive(false);

                if (go.renderer != null)
                {
                    go.renderer.enabled = false;
                }
            }
            else if (go.renderer != null)
            {
                go.renderer.enabled = false; 
            }
            if (go.animation != null && go.animation.isPlaying)
            {
                go.animation.Stop();
            }
            parent = go.transform;
            childCount = parent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                child = parent.GetChild(i).gameObject;
                // Children that are already inactive are skipped together with their whole
                // subtree, so their renderers and animations are left as they were.
                if (!child.activeSelf)
                {
                    continue;
                }
                // Each child first gets its parent's mode. If the child has children of its own,
                // the recursive hide then applies the child's own Hackable check too. So a
                // Hackable child that has children, under a plain parent, ends up both deactivated
                // and lifted.
                if (isDisEnabled)
                {
                    child.SetActive(false);
                    if (child.renderer != null)
                    {
                        child.renderer.enabled = false;
                    }
                }
                else if (child.renderer != null)
                {
                    child.renderer.enabled = false;
                }
                if (child.animation != null && child.animation.isPlaying)
                {
                    child.animation.Stop();
                }

                if (child.transform.childCount > 0)
                {
                    hide(child);
                }
            }
        }

        /// <summary>
        /// Extension method that reverses hide. Plain objects are reactivated and their renderers
        /// enabled. A Hackable object is placed at world y 0 and its renderer enabled.
        /// disableBodyJoint is called on it just as in hide, so its rigidbodies stay kinematic and
        /// its colliders stay triggers until enableBodyJoint runs. Animations stopped by hide are
        /// not restarted.
        /// </summary>
        public static void show(this GameObject go)
        {
            GameObject child = null;
            Transform parent = null;
            int childCount = 0;
            bool isEnabled = false;
            Vector3 oldPos;
            if (go == null)
            {
                return;
            }

            if (go.GetComponent<Hackable>() != null)
            {
                oldPos = go.transform.position;
                oldPos.y = 0;
                go.transform.position = oldPos;
                disableBodyJoint(go);
                isEnabled = false;
            }
            else
            {
                isEnabled = true;
            }

            if (isEnabled)
            {
                go.SetActive(true);
                if (go.renderer != null)
                {
                    go.renderer.enabled = true;
                }
            }
            else if (go.renderer != null)
            {
                go.renderer.enabled = true;
            }

            parent = go.transform;
            childCount = parent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                child = parent.GetChild(i).gameObject;

                // Unlike hide, no child is skipped: every child is activated, including ones that
                // were inactive before the subtree was hidden.
                if (isEnabled)
                {
                    child.SetActive(true);
                    if (child.renderer != null)
                    {
                        child.renderer.enabled = true;
                    }
                }
                else if (child.renderer != null)
                {
                    child.renderer.enabled = true;
                }
                if (child.transform.childCount > 0)
                {
                    show(child);
                }
            }
        }

        /// <summary>
        /// Records the local position and rotation of go and every descendant into one SaveData,
        /// keyed by GameObject. When saveData is null, go's own SaveData is used, or added if
        /// missing. That same instance is passed down, so the whole subtree's pose lives on the
        /// root's component. Calling refreshJointTransform with the same root and SaveData restores
        /// it.
        /// </summary>
        public static void saveJointTransform(GameObject go, SaveData saveData)
        {
            GameObject child = null;
            Transform parent = null;
            int childCount = 0;
            if (go == null)
            {
                Debug.Log("go is null");
                return;
            }
            if (saveData == null)
            {
                saveData = go.GetComponent<SaveData>();
                if (saveData == null)
                {
                    saveData = go.AddComponent<SaveData>();
                }
            }
            saveData.jointPosMap.put(go, go.transform.localPosition);
            saveData.jointRatMap.put(go, go.transform.localRotation);
	      
            parent = go.transform;
            childCount = parent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                child = parent.GetChild(i).gameObject;
                saveData.jointPosMap.put(child, child.transform.localPosition);
                saveData.jointRatMap.put(child, child.transform.localRotation);

                if (child.transform.childCount > 0)
                {
                    saveJointTransform(child, saveData);
                }
            }
        }

        /// <summary>
        /// Writes back the local position and rotation saved by saveJointTransform. Objects without
        /// an entry, such as children added after saving, keep their current transform. With a null
        /// saveData it reads go's own SaveData, so pass the same root that was used when saving.
        /// </summary>
        public static void refreshJointTransform(GameObject go, SaveData saveData)
        {
            GameObject child = null;
            Transform parent = null;
            int childCount = 0;
            if (go == null)
            {
                Debug.Log("go is null");
                return;
            }
            if (saveData == null)
            {
                saveData = go.GetComponent<SaveData>();
                if (saveData == null)
                {
                    saveData = go.AddComponent<SaveData>();
                }
            }
            if (saveData.jointPosMap.contains(go))
            {
                go.transform.localPosition = (Vector3)saveData.jointPosMap.get(go);
            }
            if (saveData.jointRatMap.contains(go))
            {
                go.transform.localRotation = (Quaternion)saveData.jointRatMap.get(go);
            }
            parent = go.transform;
            childCount = parent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                child = parent.GetChild(i).gameObject;
                if (saveData.jointPosMap.contains(child))
                {
                    child.transform.localPosition = (Vector3)saveData.jointPosMap.get(child);
                }
                if (saveData.jointRatMap.contains(child))
                {
                    child.transform.localRotation = (Quaternion)saveData.jointRatMap.get(child);
                }
                if (child.transform.childCount > 0)
                {
                    refreshJointTransform(child, saveData);
                }
            }
        }

        /// <summary>
        /// Appends every descendant of go, but not go itself, in depth-first order: each child
        /// comes before its own descendants, and those come before the next sibling. Neither go nor
        /// list is null-checked, so both must be non-null. Example: a root with children A (which
        /// has child A1) and B yields A, A1, B.
        /// </summary>
        public static void getChilds(List<GameObject> list, GameObject go)
        {
            Transform tf = null;
            GameObject child = null;
            int childCnt = 0;
            tf = go.transform;
            childCnt = tf.childCount;

            for (int i = 0; i < childCnt; i++)
            {
                child = tf.GetChild(i).gameObject;
                list.Add(child);

                if (child.transform.childCount > 0)
                {
                    getChilds(list, child);
                }
            }

        }

        /// <summary>
        /// Turns off physics for go's body. It resets the Bip01 child's local position to zero,
        /// makes every cached Rigidbody kinematic, and makes every cached capsule and box collider
        /// a trigger. It does nothing unless go already has a SaveData component. The Bip01 object
        /// and the three component lists are looked up once and then cached in saveData.data under
        /// fixed keys shared with enableBodyJoint. Components added later are not picked up while
        /// the cached lists remain.
        /// </summary>
        public static void disableBodyJoint(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            List<Rigidbody> rigidbodyList = null;
            List<CapsuleCollider> colList = null;
            List<BoxCollider> boxList = null;
            SaveData saveData = null;
            Rigidbody rigidbody = null;
            CapsuleCollider col = null;
            BoxCollider box = null;
            GameObject targetGo = null;

            saveData = go.GetComponent<SaveData>();
            if (saveData == null)     
	        {
                return;
	        }
            // Reuses the cached Bip01 if present; otherwise it searches the subtree depth-first by
            // name. Only a successful find is cached, so a missing Bip01 is searched for again on
            // every call.
            targetGo = (GameObject)saveData.data.get("Bip01");
            if (targetGo == null)
            {
                targetGo = findChild(go, "Bip01");
                if (targetGo != null)
                {
                    saveData.data.put("Bip01", targetGo);
                }
            }
            if (targetGo != null)
            {
                targetGo.transform.localPosition = Vector3.zero;
            }
            rigidbodyList = (List<Rigidbody>)saveData.data.get("rigidbodyList");
            if (rigidbodyList == null)
            {
                rigidbodyList = new List<Rigidbody>();

                // GetComponentsInChildren without the includeInactive flag skips inactive objects.
                // The list therefore reflects which children were active on the first call, and
                // that list is then reused.
                Rigidbody[] rigidbodys = go.GetComponentsInChildren<Rigidbody>();
                for (int i = 0; i < rigidbodys.Length; i++)
                {
                    rigidbodyList.Add(rigidbodys[i]);
                }

                rigidbody = go.GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    rigidbodyList.Add(rigidbody);
                }
                saveData.data.put("rigidbodyList", rigidbodyList);
            }
            colList = (List<CapsuleCollider>)saveData.data.get("colList");
            if (colList == null)
            {
                colList = new List<CapsuleCollider>();
                CapsuleCollider[] capsuleColliders = go.GetComponentsInChildren<CapsuleCollider>();
                for (int j = 0; j < capsuleColliders.Length; j++)
                {
                    colList.Add(capsuleColliders[j]);
                }

                col = go.GetComponent<CapsuleCollider>();
                if (col != null)
                {
                    colList.Add(col);
                }
                saveData.data.put("colList", colList);
            }
            boxList = (List<BoxCollider>)saveData.data.get("boxList");
            if (boxList == null)
            {
                boxList = new List<BoxCollider>();
                BoxCollider[] boxCollider = go.GetComponentsInChildren<BoxCollider>();
                for (int k = 0; k < boxCollider.Length; k++)
                {
                    boxList.Add(boxCollider[k]);
                }

                box = go.GetComponent<BoxCollider>();
                if (box != null)
                {
                    boxList.Add(box);
                }

                saveData.data.put("boxList", boxList);
            }


            for (int i = 0; i < rigidbodyList.Count; i++)
            {
                rigidbody = rigidbodyList[i];
                // Entries for destroyed components compare equal to null in Unity and are skipped,
                // since the cached lists are never pruned.
                if (rigidbody == null)
                {
                    continue;
                }
                rigidbody.isKinematic = true;
            }
            for (int j = 0; j < colList.Count; j++)
            {
                col = colList[j];
                if (col == null)
                {
                    continue;
                }
                col.isTrigger = true;
            }

            for (int k = 0; k < boxList.Count; k++)
            {
                box = boxList[k];
                if (box == null)
                {
                    continue;
                }
                box.isTrigger = true;
            }
        }

        /// <summary>
        /// Mirror of disableBodyJoint using the same cache keys, so whichever runs first builds the
        /// lists and the other reuses them. It clears isKinematic and isTrigger on the cached
        /// components and also resets Bip01's local position to zero. It requires an existing
        /// SaveData; otherwise nothing happens.
        /// </summary>
        public static void enableBodyJoint(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            List<Rigidbody> rigidbodyList = null;
            List<CapsuleCollider> colList = null;
            List<BoxCollider> boxList = null;
            SaveData saveData = null;
            Rigidbody rigidbody = null;
            CapsuleCollider col = null;
            BoxCollider box = null;
            GameObject targetGo = null;

            saveData = go.GetComponent<SaveData>();
            if (saveData == null)
            {
                return;
            }
            targetGo = (GameObject)saveData.data.get("Bip01");
            if (targetGo == null)
            {
                targetGo = findChild(go, "Bip01");
                if (targetGo != null)
                {
                    saveData.data.put("Bip01", targetGo);
                }
            }
            if (targetGo != null)
            {
                targetGo.transform.localPosition = Vector3.zero;
            }
            rigidbodyList = (List<Rigidbody>)saveData.data.get("rigidbodyList");
            if (rigidbodyList == null)
            {
                rigidbodyList = new List<Rigidbody>();

                Rigidbody[] rigidbodys = go.GetComponentsInChildren<Rigidbody>();
                for (int i = 0; i < rigidbodys.Length; i++)
                {
                    rigidbodyList.Add(rigidbodys[i]);
                }

                rigidbody = go.GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    rigidbodyList.Add(rigidbody);
                }
                saveData.data.put("rigidbodyList", rigidbodyList);
            }
            colList = (List<CapsuleCollider>)saveData.data.get("colList");
            if (colList == null)
            {
                colList = new List<CapsuleCollider>();
                CapsuleCollider[] capsuleColliders = go.GetComponentsInChildren<CapsuleCollider>();
                for (int j = 0; j < capsuleColliders.Length; j++)
                {
                    colList.Add(capsuleColliders[j]);
                }

                col = go.GetComponent<CapsuleCollider>();
                if (col != null)
                {
                    colList.Add(col);
                }
                saveData.data.put("colList", colList);
            }
            boxList = (List<BoxCollider>)saveData.data.get("boxList");
            if (boxList == null)
            {
                boxList = new List<BoxCollider>();
                BoxCollider[] boxCollider = go.GetComponentsInChildren<BoxCollider>();
                for (int k = 0; k < boxCollider.Length; k++)
                {
                    boxList.Add(boxCollider[k]);
                }

                box = go.GetComponent<BoxCollider>();
                if (box != null)
                {
                    boxList.Add(box);
                }

                saveData.data.put("boxList", boxList);
            }


            for (int i = 0; i < rigidbodyList.Count; i++)
            {
                rigidbody = rigidbodyList[i];
                if (rigidbody == null)
                {
                    continue;
                }
                rigidbody.isKinematic = false;
            }
            for (int j = 0; j < colList.Count; j++)
            {
                col = colList[j];
                if (col == null)
                {
                    continue;
                }
                col.isTrigger = false;
            }

            for (int k = 0; k < boxList.Count; k++)
            {
                box = boxList[k];
                if (box == null)
                {
                    continue;
                }
                box.isTrigger = false;
            }
        }

        /// <summary>
        /// Empties the data table of the SaveData on go and every descendant, which clears the
        /// cached Bip01 and physics lists kept there. It goes through getSaveDataComponent, which
        /// adds a SaveData to any object lacking one, so after this call the whole subtree carries
        /// the component. The joint position and rotation maps are left untouched.
        /// </summary>
        public static void clearSaveDataComponent(GameObject go)
        {
            GameObject child = null;
            Transform parent = null;
            int childCount = 0;
            if (go == null)
            {
                return;
            }
            SaveData saveData = getSaveDataComponent(go);
            if (saveData != null)
            {
                saveData.data.clear();
            }

            parent = go.transform;
            childCount = parent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                child = parent.GetChild(i).gameObject;
                saveData = getSaveDataComponent(child);
                if (saveData != null)
                {
                    saveData.data.clear();
                }

                if (child.transform.childCount > 0)
                {
                    clearSaveDataComponent(child);
                }
            }
        }

        /// <summary>
        /// Depth-first search of the subtree, not including go itself. A child's name is compared
        /// before its subtree is searched, but that whole subtree is searched before the next
        /// sibling. Example: with children B (having a descendant X named n) and C named n, the
        /// result is X. Returns null for a null go, a null or empty name, or no match.
        /// </summary>
        public static GameObject findChild(this GameObject go, string name)
        {
            GameObject child = null;
            GameObject result = null;
            Transform parent = null;
            int childCount = 0;
            if (go == null || name == string.Empty || name == null)
            {
                return null;
            }
            parent = go.transform;
            childCount = parent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                child = parent.GetChild(i).gameObject;
                if (child.name == name)
                {
                    return child;
                }
                if (child.transform.childCount > 0)
                {
                    result = findChild(child, name);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get-or-add: returns go's SaveData, adding one when it is missing. A null go is logged
        /// and gives null. Any exception is logged, and whatever was obtained so far, possibly
        /// null, is returned.
        /// </summary>
        public static SaveData getSaveDataComponent(GameObject go)
        {
            SaveData saveData = null;
            try
            {
                if (go == null)
                {
                    Debug.Log("go is null");
                    return saveData;
                }
                saveData = go.GetComponent<SaveData>();
                if (saveData == null)
                {
                    go.AddComponent<SaveData>();
                    saveData = go.GetComponent<SaveData>();
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
            }
            return saveData;
        }

        /// <summary>
        /// Returns every XffectPlayer on go itself, not on its children. Gives null for a null go
        /// or when an exception is logged.
        /// </summary>
        public static XffectPlayer[] getXffectPlayers(GameObject go)
        {
            XffectPlayer[] xfxPlayers = null;
            try
            {
                if (go == null)
                {
                    return xfxPlayers;
                }
                xfxPlayers = go.GetComponents<XffectPlayer>();
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
            }
            return xfxPlayers;
        }

        /// <summary>
        /// Get-or-add for iTweenCallBack, following the same pattern as getSaveDataComponent but
        /// without logging a null go.
        /// </summary>
        public static iTweenCallBack getCallBackComponent(GameObject go)
        {
            iTweenCallBack callBack = null;
            try
            {
                if (go == null)
                {
                    return callBack;
                }
                callBack = go.GetComponent<iTweenCallBack>();
                if (callBack == null)
                {
                    go.AddComponent<iTweenCallBack>();
                    callBack = go.GetComponent<iTweenCallBack>();
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
            }
            return callBack;
        }

        /// <summary>
        /// Fills an iTween argument table so that the methodType callback names callBackMethod,
        /// targets the camera object and passes a fresh id. It then registers method and evt on the
        /// camera's iTweenCallBack under that id. Example: with methodType m, the map gains the
        /// keys m, mparams and mtarget. Hashtable.Add throws on an existing key, so one map can
        /// take only one callback per methodType.
        /// </summary>
        public static void addITweenCallBack(Hashtable map, string methodType, Dispatcher.Method method, Events evt)
        {
            iTweenCallBack callBack = null;
            string id;
            // GameData.camera must be set, because it is dereferenced before any null check.
            GameObject go = GameData.camera.gameObject;

            callBack = getCallBackComponent(go);
            if (callBack == null)
            {
                return;
            }
            // The component is fetched, and added to the camera if missing, before the map is
            // checked, so a null map still leaves that component in place.
            if (map == null)
            {
                return;
            }
            // Worked ids: from 999999 the increment gives 1000000, which is reset to 0, so ids
            // then run 0, 1, 2 and onward again. An id can repeat only after about a million
            // registrations.
            callBackID++;
            callBackID = callBackID > 999999 ? 0 : callBackID;
            // The id is sent as a string, which is the form removeITweenCallBack expects.
            id = callBackID + string.Empty;
            map.Add(methodType, "callBackMethod");
            map.Add(methodType+ "params", id);
            map.Add(methodType + "target", go);
            callBack.addCallBack(id, method, evt);
        }

        /// <summary>
        /// Unregisters a callback by the string id created in addITweenCallBack. Like that method,
        /// it adds an iTweenCallBack to the camera if none exists.
        /// </summary>
        public static void removeITweenCallBack( string id)
        {
            iTweenCallBack callBack = null;
            GameObject go = GameData.camera.gameObject;

            callBack = getCallBackComponent(go);
            if (callBack == null)
            {
                return;
            }
            callBack.removeCallBack(id);
        }

        /// <summary>
        /// Sets isStatic on go and every descendant, using the same depth-first walk as
        /// changeLayer.
        /// </summary>
        public static void staticGameObject(GameObject go)
        {
            Transform tf = null;
            GameObject child = null;
            int childCnt = 0;

            if (go == null)
            {
                return;
            }
            go.isStatic = true;
            tf = go.transform;
            childCnt = tf.childCount;

            for (int i = 0; i < childCnt; i++)
            {
                child = tf.GetChild(i).gameObject;
                child.isStatic = true;
                if (child.transform.childCount > 0)
                {
                    staticGameObject(child);
                }
            }

        }

        /// <summary>
        /// Restores fixed lighting: a grey colour of 0.8, intensity 0.58 and range 1000 on the
        /// directional light held in GameData, and the same grey as the scene's ambient light.
        /// Without a directional light nothing changes, the ambient light included.
        /// </summary>
        public static void resetLight()
        {
            if (GameData.directionalLight == null)
            {
                return;
            }
            Light light = GameData.directionalLight.light;
            light.color = new Color(0.8f, 0.8f, 0.8f, 1);
            light.intensity = 0.58f;
            light.range = 1000;
            RenderSettings.ambientLight = new Color(0.8f, 0.8f, 0.8f, 1);
        }

        /// <summary>
        /// Sets the alpha of the main colour to alp on every material of every renderer in go's
        /// subtree, keeping RGB. Renderer.materials hands back per-renderer material instances, so
        /// other objects sharing the material are not changed. Renderers on inactive objects are
        /// not included.
        /// </summary>
        public static void alpha(GameObject go, float alp)
        {
            if (go == null)
            {
                return;
            }
            Debug.Log("change alpha:" + go.name);

            Color color;
            Renderer[] r = go.transform.GetComponentsInChildren<Renderer>();

            foreach (Renderer i in r)
            {
                foreach (Material j in i.materials)
                {
                    color = j.color;
                    color.a = alp;
                    j.color = color;
                }
            }
        } 
    }
}
