/*
 * Default order processors: execute returns true, and send forwards non-null objects to a socket.
 */
using UnityEngine;

namespace VelteLix
{
    public class ServerOrderProcess : OrderInterface
    {
        /// <summary>
        /// Captured from GameData.socket when the object is constructed, so later changes to
        /// GameData.socket do not reach this instance.
        /// </summary>
        private Sockets _socket = GameData.socket;
        public ServerOrderProcess(){
        }

        public virtual Sockets socket {
            get {
                return _socket;
            }
        }

        public virtual bool execute(OrderBeanInterface orderBean) {
            return true;
        }
        public virtual void send(object obj) {
            if(obj != null){
                _socket.send(obj);
            }
        }
    }
    
    public class WebOrderProcess : WebOrderInterface
    {
        public WebOrderProcess()
        {
            
        }

		public virtual bool execute(object order)
		{
            return true;
		}
		
		/// <summary>
		/// Reads GameData.socket on every call, unlike ServerOrderProcess.
		/// </summary>
		public virtual void send(object order)
		{
           if (order != null)
               GameData.socket.send(order);
		}
    }
}
