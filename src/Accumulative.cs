/*
 * Opens the accumulative panel under FunctionPanelParent and destroys this object's parent, unless
 * both prize-claim flags are already set, in which case it only pushes a message.
 */
using UnityEngine;

public class Accumulative : MonoBehaviour {
	public GameObject AccumulativePanel;

	void ShowAccumulativePanel()
	{
		if (PlayerStoreData.Instance.PrizeLingQuSixtyState && PlayerStoreData.Instance.PrizeLingQuState)
		{
			CommonFunction.pushMessage("您已经拥有充值豪礼啦~");
			return;
		}
		GameObject g = Instantiate(AccumulativePanel) as GameObject;
		g.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		g.transform.localPosition = new Vector3(0,0,-400);
		g.transform.localScale = new Vector3 (1,1,1);
		Destroy(gameObject.transform.parent.gameObject);
	}
}
