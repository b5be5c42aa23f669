/*
 * String keys and values for protocol messages: the command and result fields, user id and name
 * fields, a user-missing flag, and the chat channel, target, message and GChat names.
 */
namespace AssemblyCSharp
{
    public class IProtocolDefine {
        public const string pf_cmd = "cmd";
		public const string pf_result = "result";
        public const string pf_uid = "uid";
        public const string pf_userName = "userName";
        public const string pf_userNotExsit = "userNotExsit";
		
        public const string pf_chat = "chat";
		public const string pf_chanel = "chanel";
		public const string pf_targetUserId = "targetUserId";
		public const string pf_msg = "msg";
	
		public const string pf_GChat = "GChat";
		
    }
}
