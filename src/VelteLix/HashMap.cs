/*
 * Wraps a non-generic Hashtable in lowercase map methods that log and ignore null keys instead of
 * throwing. A table passed to the constructor is used in place, not copied, and getInstance
 * returns that same table, so changes made through either one are shared.
 */
namespace VelteLix{
	using System.Collections;
	using UnityEngine;
	
	public class HashMap
	{
		private Hashtable _hashTable;
	
		public HashMap(Hashtable table = null)
		{
			if( table==null ){
				_hashTable = new Hashtable();
			}else{
				_hashTable = table;
			}
		}

		public void put(object ikey,object ivalue){
			if( ikey == null ){
				Debug.Log("key is null");
				return;
			}
			_hashTable.Remove( ikey );
			_hashTable[ikey] = ivalue;
		}
		
		public object get(object ikey){
			if( ikey == null ){
				return null;
			}
			return _hashTable[ikey];
			
		}
		
		public int count{
			get 
			{
				return _hashTable.Count;
			}
		}
		
		public object remove(object ikey){
			if( ikey == null ){
				Debug.Log("key is null");
				return null;
			}
			object value = _hashTable[ikey];
			_hashTable.Remove( ikey );
			return value;
		}
		
		public bool contains(object ikey){
			if( ikey == null ){
				Debug.Log("key is null");
				return false;
			}
			// A key stored with a null value counts as absent, because only the looked-up value is
			// tested.
			return _hashTable[ikey]==null?false:true;
		}
		
		public void clear(){
			_hashTable.Clear();  
		}
	
		public ArrayList getKeyList()
		{
			ArrayList keyList = new ArrayList(_hashTable.Keys);
			return keyList;		
		}
		
		public Hashtable getInstance(){
			return _hashTable;
		}
	
		public string toString() {
	        string s = string.Empty;
	        if (null != _hashTable) {
	
				
	            foreach ( DictionaryEntry item in _hashTable ) {
	                s += "[" + item.Key.ToString() + "]=" + item.Value.ToString() + "\n";
				}
	        }
	        return s;
	    }
		
		public void copyTo (HashMap destMap) {
		    if( destMap == null ){
		        return;
		    }
		    // Keys already in destMap are overwritten with this map's values, and keys found only
		    // in destMap are kept.
		    foreach (DictionaryEntry value in _hashTable) {
		        destMap.put(value.Key,value.Value);
		    }
		}
	}
}
