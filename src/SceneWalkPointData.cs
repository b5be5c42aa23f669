/*
 * On Awake, registers this object's world position with SceneManager as a stand point, then hides
 * the object. A parent that has a collider and is not named "SceneManager" marks the point as high
 * ground, and the parent, its position and a region height are passed along. Otherwise null, a
 * zero position and height 0 are passed. Any exception is logged and the point stays unregistered,
 * but the finally block still hides it.
 */
using System;
using VelteLix;
using UnityEngine;

/// <summary>
/// 可以站立的点
/// </summary>
[AddComponentMenu("Game/Scene/SceneWalkPointData")]
public class SceneWalkPointData : MonoBehaviour
{
    void Awake()
    {
        try
        {
            Transform oldTransform = null;
            if (transform.parent != null)
            {
                oldTransform = transform.parent;
            }
            Vector3 pos = gameObject.transform.position;
            Vector3 boxPosition = Vector3.zero;
            bool isHighStandPoint = false;
            BoxCollider tempBoxCollider = null;
            float regionHeight = 0;

            //检测是否为高地举例
            if (oldTransform == null || oldTransform.name == "SceneManager")
            {
                isHighStandPoint = false;
                oldTransform = null;
            }
            else
            {
                if(oldTransform.collider != null)
                {
                    tempBoxCollider = (BoxCollider)oldTransform.collider;
                }
            }

            //检测是否在矩形区域里
            if (tempBoxCollider != null)
            {
                isHighStandPoint = true;
                // Top of the region in world y: a parent at y 3 whose collider bounds are 2 tall
                // gives 5.
                regionHeight = tempBoxCollider.collider.bounds.size.y + oldTransform.position.y;
                boxPosition = oldTransform.position;
            }



            SceneManager.instance.addStandPoint(oldTransform, boxPosition, regionHeight, pos, isHighStandPoint);
            GameObjectUtil.hide(gameObject);
            return;
        }
        catch (Exception err)
        {
            Debug.LogError(err.Message + " " + err.StackTrace);
        }
        finally
        {
            GameObjectUtil.hide(gameObject);
        }
    }
}
