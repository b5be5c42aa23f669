namespace VelteLix
{
	/// <summary>
	/// One row of config/socket/ClientRecv, ClientSend or WebOrderRecv: order id, cmd name, handler
	/// class (process) and bean class, each a class name in namespace VelteLix.
	/// </summary>
	public class OrderXMLBean
	{
		public int id;
		public string name = string.Empty;
		public string process = string.Empty;
		public string bean = string.Empty;
		public string info = string.Empty;
	}
}
