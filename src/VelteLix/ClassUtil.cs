/*
 * Looks up types of namespace VelteLix by short name through reflection, either creating instances
 * or returning Type objects, and reads or writes public fields by name. Two static maps cache
 * results: instances only when asked, types always. Failures are logged through Debug.Log and
 * return null instead of throwing. The exception is getFieldValue, which catches nothing.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace VelteLix
{
	/**
	 * c#　仅支持运行时创建类，无法在编译时创建类
	 * */
	public class ClassUtil
	{
		public ClassUtil ()
		{

		}

		private static HashMap _classCacheMap = new HashMap (null);
		private static HashMap _typeCacheMap = new HashMap (null);

		/// <summary>
		/// Creates an instance of a type in namespace VelteLix by name, using its parameterless
		/// constructor.
		/// </summary>
		public static object getClass (string strName)
		{
			return getClass (strName, false);
		}

		public static object getClass (string strName, bool cache)
		{
			Assembly ass = null;
			object classType = null;
			Type type = null;
			string namespaceName = "VelteLix";
			string classFullName = namespaceName + "." + strName;
	
			try {

				// With cache true, every later call for that name returns the same instance, so
				// all callers share it.
				if (cache) {
					classType = _classCacheMap.get (classFullName);
					if (classType != null) {
						return classType;
					}
				}
		
				// Only the calling assembly is searched, so a type defined in another assembly
				// comes back null.
				ass = Assembly.GetCallingAssembly ();
				if (ass == null) {
					Debug.Log ("ClassUtil assembly is null, className:" + strName + " namespace:" + namespaceName);
					return null;
				}
	
				type = ass.GetType (classFullName);
				if (type == null) {
					Debug.Log ("ClassUtil type is null, className:" + strName + " namespace:" + namespaceName);
					return null;
				}
	
				// A type without a public parameterless constructor makes CreateInstance throw,
				// which the catch turns into a logged null.
				classType = Activator.CreateInstance (type);
	
				if (cache) {
					_classCacheMap.put (classFullName, classType);
				}
	
			} catch (Exception ex) {
				Debug.Log (classFullName + "\n" + ex.Message + "\n" + ex.StackTrace);
				return null;
			}
	
			return classType;
		}

		public static Type getClassType (string strName)
		{
			Assembly ass = null;
			System.Type type = null;
			string namespaceName = "VelteLix";
			string classFullName = namespaceName + "." + strName;
	
			try {
		
				if (_typeCacheMap.contains (classFullName)) {
					return _typeCacheMap.get (classFullName) as System.Type;
				}
		
				ass = Assembly.GetCallingAssembly ();
				if (ass == null) {
					Debug.Log ("ClassUtil assembly is null, className:" + strName + " namespace:" + namespaceName);
					return null;
				}
		
				type = ass.GetType (classFullName);
				// The lookup result is stored even when it is null.
				_typeCacheMap.put (classFullName, type);
		
			} catch (Exception ex) {
				Debug.Log (classFullName + "\n" + ex.Message + "\n" + ex.StackTrace);
				return null;
			}
	
			return type;
		}

		public static System.Object getFieldValue (object bean, string field)
		{
			if (bean == null) {
				return null;
			}
			object result = null;
			Type type = bean.GetType ();
			// GetField with only a name finds public fields only; a missing field gives null, the
			// same as a null bean.
			FieldInfo field2 = type.GetField (field);
			if (field2 == null) {
				return null;
			}
			result = field2.GetValue (bean);
			return result;
		}

		public static void setFieldValue (object bean, string field, object val)
		{
			try {
				if (bean == null) {
					return;
				}
				Type type = bean.GetType ();
				FieldInfo field2 = type.GetField (field);
				if (field2 == null) {
					return;
				}
				// A value of the wrong type makes SetValue throw; the catch logs the error and the
				// field keeps its old value.
				field2.SetValue (bean, val);
			} catch (Exception ex) {
				Debug.Log (ex.Message + "\nfield:" + field + " val:" + val + "\n" + ex.StackTrace);
			}
		}
	}
}
