// Stands in for NGUI's UIRoot: the top object of an NGUI hierarchy (the callers only hold a reference to it).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
