using UnityEngine;

public class NpcFollowAI : MonoBehaviour
{
}
