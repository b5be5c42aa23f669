using UnityEngine;

/// <summary>
/// On the hero select camera: a one-finger horizontal drag turns the hero stand
/// (RoleRotationContainer), and showSelectHero turns it until the selected hero faces the camera.
/// Dragging is listened to only between addEvent and removeEvent, and while the script is enabled;
/// the purchase panels switch it off while they are open.
/// </summary>
public class RotateHero : MonoBehaviour
{
    public float dragDegreesPerPixel = 0.4f;
    public float turnSpeed = 6f;
    // The heroes stand around the container, one every 90 degrees, hero 1 facing the camera.
    public float degreesPerHero = 90f;

    private GameObject container;
    private bool listening = true;
    private bool turning = false;
    private float targetAngle = 0f;

    public bool Listening
    {
        get { return listening; }
    }

    void Start()
    {
        container = GameObject.Find("RoleRotationContainer");
    }

    public void addEvent()
    {
        listening = true;
    }

    public void removeEvent()
    {
        listening = false;
    }

    public void showSelectHero()
    {
        targetAngle = -(PlayerStoreData.Instance.selectedCharID - 1) * degreesPerHero;
        turning = true;
    }

    void Update()
    {
        if (container == null)
        {
            container = GameObject.Find("RoleRotationContainer");
            if (container == null)
            {
                return;
            }
        }
        if (listening && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            turning = false;
            container.transform.Rotate(0f, -Input.GetTouch(0).deltaPosition.x * dragDegreesPerPixel, 0f, Space.World);
            return;
        }
        if (turning)
        {
            Vector3 euler = container.transform.localEulerAngles;
            float angle = Mathf.LerpAngle(euler.y, targetAngle, Mathf.Clamp01(turnSpeed * Time.deltaTime));
            if (Mathf.Abs(Mathf.DeltaAngle(angle, targetAngle)) < 0.5f)
            {
                angle = targetAngle;
                turning = false;
            }
            container.transform.localEulerAngles = new Vector3(euler.x, angle, euler.z);
        }
    }
}
