/*
 * Makes a game object a scene-talk role. While the object is enabled, its RoleID and object are
 * registered with the scene talk manager, and on disable they are unregistered, so talk entries
 * can look the object up by ID. It also holds move and attack flags that the manager turns off and
 * on around talks.
 */
using UnityEngine;

[AddComponentMenu("Game/Scene/SceneTalkID")]
public class SceneTalkID : MonoBehaviour
{
    /// <summary>
    /// The manager's addRole writes the ID back into this field, so changeRoleID keeps it in step
    /// with the manager's map.
    /// </summary>
    public string RoleID = string.Empty;
    public VelteLix.ChatCloud2DEffectPlayer chatCloudPlayer;
    public PlayerMovementMoter movementMoter;
    public string createRoleLibraryPath = string.Empty;
    public SinglePlayerController playerController;
    public EnemyController enemyController;
    public NpcFollowAI followAI;

    private bool _canMove = true;
    private bool _canAttack = true;

	void Awake ()
    {
	
	}

    void OnEnable()
    {
        addRole();
    }

    void OnDisable()
    {
        removeRole();
    }

    void OnDestroy()
    {
        
    }

    public bool canMove
    {
        get
        {
            return _canMove;
        }
        set
        {
            _canMove = value;
        }
    }

    public bool canAttack
    {
        get
        {
            return _canAttack;
        }
        set
        {
            _canAttack = value;
        }
    }

    public void addRole()
    {
        // Until the manager's start has run, enabling the object registers nothing.
        if (!VelteLix.SceneTalkManager.instance.isStart)
        {
            return;
        }

        movementMoter = GetComponent<PlayerMovementMoter>();
        VelteLix.SceneTalkManager.instance.addRole(RoleID, gameObject);
    }

    public void removeRole()
    {
        VelteLix.SceneTalkManager.instance.removeRole(RoleID, gameObject);
    }
	
}
