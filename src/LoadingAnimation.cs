/*
 * Sets the LabLoading text to a waiting or a loading message depending on isPay, then each frame
 * spins two objects in opposite directions, the small one at twice the speed: with speed 45 that
 * is 90 and 45 degrees per second.
 */
using UnityEngine;

public class LoadingAnimation : MonoBehaviour
{
    public GameObject bigTu;
    public GameObject samllTu;
    public bool isPay = false;
    public float speed = 45;
    // Use this for initialization
    void Start()
    {
        if (isPay)
        {
            GameObject.Find("LabLoading").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("WaitOne");
        }
        else
        {
            GameObject.Find("LabLoading").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Loading");
        }
    }

    // Update is called once per frame
    void Update()
    {
        samllTu.transform.RotateAround(samllTu.transform.position, Vector3.back, Time.deltaTime * speed * 2);
        bigTu.transform.RotateAround(bigTu.transform.position, Vector3.forward, Time.deltaTime * speed);
    }
}
