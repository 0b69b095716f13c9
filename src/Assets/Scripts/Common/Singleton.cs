/*
 * Returns one instance per type, cached in a shared Hashtable keyed by the type's short name. On a
 * miss it looks for an existing object in the scene, and otherwise creates a new GameObject that
 * survives scene loads.
 */
using UnityEngine;
using System.Collections;

public class Singleton<T> : MonoBehaviour where T:MonoBehaviour
{
	protected static Hashtable _instances = new Hashtable();
	
	public static T Instance
	{
		get
		{
			T instance = null;
			try 
			{
				instance = (T)_instances[typeof(T).Name];
				if(instance != null)
				{
					return instance;
				}
				instance = (T)FindObjectOfType(typeof(T));
				if(instance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}
				if(instance != null)
				{
					_instances[typeof(T).Name] = instance;
				}
			}catch(System.Exception e)
			{
				Debug.Log(e.ToString());
			}
           
			return instance;
		}
	}
}
