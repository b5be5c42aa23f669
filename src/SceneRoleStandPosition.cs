/*
 * On Start, stores its world position in GameData as the fight start position or the door
 * position, chosen by isStartPoint, then deactivates its GameObject.
 */
using UnityEngine;
using VelteLix;

/// <summary>
/// 可以站立的点
/// </summary>
[AddComponentMenu("Game/SceneRoleStandPosition")]
public class SceneRoleStandPosition : MonoBehaviour
{
    public bool isStartPoint = false;

    void Start()
    {
        if(isStartPoint)
        {
            GameData.fightRoleStartPosition = transform.position;
        }
        else
        {
            GameData.fightRoleDoorPosition = transform.position;
        }
        gameObject.SetActive(false);
    }
}
