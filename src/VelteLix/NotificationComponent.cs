/*
 * Sends change notifications per field. PropertyChangeDispatcher keeps one PropertyChange per
 * field name, created when the first listener is added. firePropertyChanged invokes that field's
 * handlers with the target, old value and new value. Fields with no entry are ignored.
 */
using System.Collections.Generic;


namespace VelteLix
{
    public class PropertyChange
    {
        public PropertyChange(string field) {
            this.field = field;
        }
        public string field;
        public event PropertyChangePointer watcherEvent;
        /// <summary>
        /// Handlers run in subscription order. With none subscribed, nothing happens.
        /// </summary>
        public void dispatch(object target, object oldValue, object newValue)
        {
            if (watcherEvent != null)
            {
                watcherEvent(target, oldValue, newValue);;
            }
        }
    }
    public class PropertyChangeDispatcher
    {
        public Dictionary<string, PropertyChange> watchers = new Dictionary<string, PropertyChange>();
        public PropertyChangeDispatcher()
        {
        }

        /// <summary>
        /// A handler added twice is called twice per fire. A null field throws from Dictionary.
        /// </summary>
        public void addPropertyChangeListener(string field, PropertyChangePointer watcher)
        {
            PropertyChange watchList = null;
            if (watchers.ContainsKey(field))
            {
                watchList = watchers[field];
            }
            else
            {
                watchList = new PropertyChange(field);
                watchers[field] = watchList;
            }
            watchList.watcherEvent += watcher;
        }

        /// <summary>
        /// The entry stays in the dictionary after its last handler is removed. Firing it then does
        /// nothing.
        /// </summary>
        public void removePropertyChangeListener(string field, PropertyChangePointer watcher)
        {
            if (watchers.ContainsKey(field))
            {
                watchers[field].watcherEvent -= watcher;
            }
        }


        public void firePropertyChanged(object target, string field, object oldValue, object newValue)
        {
            if (watchers.ContainsKey(field))
            {
                PropertyChange watchList = watchers[field];
                watchList.dispatch(target, oldValue, newValue);
            }
        }
    }
    /// <summary>
    /// An empty protobuf-net contract type, used as the parameter type of
    /// ServerOrderProcess.execute.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class OrderBeanInterface
    {
        public OrderBeanInterface(){}
    }
}
