namespace VelteLix
{
	/// <summary>
	/// Handler of one web order, named by WebOrderRecv; the order comes as a HashMap.
	/// </summary>
	public interface WebOrderInterface
	{
		bool execute(object order);
		void send(object order);
	}
}
