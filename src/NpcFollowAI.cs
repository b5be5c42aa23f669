using UnityEngine;
using VelteLix;

// Lets a scene-talk NPC follow a role. While running it walks toward the role bound to
// followRoleID until it is within followDistance; when followNearID names a role that is farther
// than nearDistance, it goes to that role first. Its skill skillID is used every skillCDTime
// seconds. Setting an ID looks its role up again, so SceneTalkManager.refreshFollowTarget
// re-binds a role that was created anew.
public class NpcFollowAI : MonoBehaviour
{
    public float skillCDTime;
    public int skillID;
    private const float followDistance = 2f;
    private const float nearDistance = 4f;

    private string _followRoleID = string.Empty;
    private string _followNearID = string.Empty;
    private GameObject _followRoleGo;
    private GameObject _followNearGo;
    private bool _running;
    private bool _moving;
    private float _lastSkillTime;

    public string followRoleID
    {
        get
        {
            return _followRoleID;
        }
        set
        {
            // Null is stored as empty, which findRole treats as no role.
            _followRoleID = value == null ? string.Empty : value;
            _followRoleGo = findRole(_followRoleID);
        }
    }

    public string followNearID
    {
        get
        {
            return _followNearID;
        }
        set
        {
            _followNearID = value == null ? string.Empty : value;
            _followNearGo = findRole(_followNearID);
        }
    }

    public void startFollowAI()
    {
        // Roles are looked up again on start, so roles created after the IDs were set are still
        // found.
        _followRoleGo = findRole(_followRoleID);
        _followNearGo = findRole(_followNearID);
        _lastSkillTime = Time.time;
        _running = true;
    }

    public void stopFollowAI()
    {
        _running = false;
        stopMove();
    }

    void Update()
    {
        if (!_running)
        {
            return;
        }

        // A target that was destroyed is looked up again by its ID.
        if (_followRoleGo == null)
        {
            _followRoleGo = findRole(_followRoleID);
        }
        if (_followNearGo == null)
        {
            _followNearGo = findRole(_followNearID);
        }

        GameObject target = _followRoleGo;
        float stopDistance = followDistance;
        // The near role wins only while it is farther than 4 units away. The NPC then stops 4
        // units from it instead of 2.
        if (_followNearGo != null && distanceXZ(_followNearGo.transform.position) > nearDistance)
        {
            target = _followNearGo;
            stopDistance = nearDistance;
        }

        // With no role bound the NPC stands. Within stopDistance it stops instead of pushing into
        // the role.
        if (target == null || distanceXZ(target.transform.position) <= stopDistance)
        {
            stopMove();
        }
        else
        {
            moveTo(target.transform.position);
        }

        // Skills are tried every running frame, standing or moving.
        useSkill();
    }

    void OnDisable()
    {
        _running = false;
    }

    private void useSkill()
    {
        // A skillID of 0 or below means no skill. The cooldown counts from startFollowAI, so the
        // first use waits skillCDTime.
        if (skillID <= 0 || Time.time - _lastSkillTime < skillCDTime)
        {
            return;
        }
        SpecialSkillsController skillController = GetComponent<SpecialSkillsController>();
        if (skillController == null || !skillController.CanUseSkill(skillID))
        {
            return;
        }
        SkillBase skill = skillController.GetSkill(skillID);
        // The skill is used at its current level.
        skillController.UseSkill(skillID, skill.Level);
        _lastSkillTime = Time.time;
    }

    private void moveTo(Vector3 targetPos)
    {
        PlayerMovementMoter moter = getMoter();
        if (moter == null)
        {
            return;
        }
        Vector3 dir = targetPos - transform.position;
        // The direction is flattened so the NPC neither tilts nor heads up or down toward the
        // role.
        dir.y = 0;
        moter.IsActive = true;
        moter.MoveDir = dir;
        moter.FaceDir = dir;
        _moving = true;
    }

    private void stopMove()
    {
        // The motor is cleared only once per stop, so a standing NPC does not write zero
        // directions to it every frame.
        if (!_moving)
        {
            return;
        }
        _moving = false;
        PlayerMovementMoter moter = getMoter();
        if (moter == null)
        {
            return;
        }
        moter.MoveDir = Vector3.zero;
        moter.FaceDir = Vector3.zero;
    }

    private PlayerMovementMoter getMoter()
    {
        // A motor held by SceneTalkID takes precedence over one on this object.
        SceneTalkID sceneTalkID = GetComponent<SceneTalkID>();
        if (sceneTalkID != null && sceneTalkID.movementMoter != null)
        {
            return sceneTalkID.movementMoter;
        }
        return GetComponent<PlayerMovementMoter>();
    }

    private float distanceXZ(Vector3 pos)
    {
        // Ground distance, with height ignored.
        Vector3 delta = pos - transform.position;
        delta.y = 0;
        return delta.magnitude;
    }

    private static GameObject findRole(string id)
    {
        if (id == null || id == string.Empty)
        {
            return null;
        }
        return SceneTalkManager.instance.findRoleByID(id);
    }
}
