namespace VelteLix
{
	/// <summary>
	/// Handler of one server order; Main creates it by the process name that ClientRecv gives.
	/// </summary>
	public interface OrderInterface
	{
		bool execute(OrderBeanInterface orderBean);
		void send(object obj);
	}
}
