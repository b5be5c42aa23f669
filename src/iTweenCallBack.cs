/*
 * Keeps callbacks by string id, each pairing a Dispatcher.Method with the Events object to pass to
 * it, and calls the one stored under an id on request. An unknown id or a null method does
 * nothing.
 */
using UnityEngine;
using VelteLix;

[AddComponentMenu("Game/iTweenCallBack")]
public class iTweenCallBack : MonoBehaviour
{
	private HashMap _map = new HashMap();

	/// <summary>
	/// 添加回调
	/// </summary>
	public void addCallBack(string id, Dispatcher.Method method, Events evt)
	{
		EventBean bean = new EventBean();
        bean.method = method;
        bean.events = evt;
		_map.put(id,bean);
	}

    /// <summary>
    /// 执行回调
    /// </summary>
    public void callBackMethod(string id)
    {
		EventBean bean = (EventBean)_map.get(id);
		if(bean == null)
		{
			return;
		}
		if(bean.method == null)
		{
			return;
		}
        bean.method(bean.events);
	}

    public void removeCallBack(string id)
    {
        _map.remove(id);
    }
}
