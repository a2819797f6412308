/*
 * Gives each UI type T one shared component, created on first use of Instance. Lookup first
 * searches the loaded scenes and reuses any object found. Otherwise it instantiates a prefab named
 * after the type, or adds T to an empty GameObject if that fails. Created objects are marked
 * DontDestroyOnLoad. DestroyInstance destroys the GameObject of the cached instance.
 */
using UnityEngine;
using System;
using GameUI;

namespace GameUI
{
	public class UISingletonBase<T> : UIBehaviour where T : UIBehaviour
	{
		/// <summary>
		/// Static fields of a generic class are separate for each closed type, so every T has its
		/// own lock and cached instance.
		/// </summary>
		private static readonly object _lock = new object(); //lock synchronization object

		private static T _instance;
		public static T Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
					{
						_instance = (T)FindObjectOfType(typeof(T));

						// When several objects of type T exist, the first one found is kept after
						// logging, and nothing is created.
						if (FindObjectsOfType(typeof(T)).Length > 1)
						{
							Utils.DebugMessage("[Singleton] Something went really wrong " +
								" - there should never be more than 1 singleton!" +
								" Reopenning the scene might fix it.");
							return _instance;
						}

						if (_instance == null)
						{
                            GameObject singleton;
                            string typeName = typeof(T).ToString();
                            // The full type name is split on dots and segment 1 is taken, so
                            // "GameUI.GameUIManager" gives "GameUIManager"; the name needs at
                            // least one dot.
                            if (typeName.Split('.')[1] == "GameUIManager")
                            {
                                //Instantiate UI root
                                GameObject prefab = LoadPrefab("UIRoot");
                                var rootTransform = Utils.CreatNewGameObject(prefab, null);
                                rootTransform.name = "UIRoot";
                                singleton = rootTransform.gameObject;
                                // The UIRoot prefab must carry a T component, or _instance stays
                                // null.
                                _instance = rootTransform.GetComponent<T>();
                            }
                            else
                            {
                                // Any exception from loading or instantiating the prefab falls
                                // through to the catch, which builds a bare GameObject with T
                                // added.
                                try
                                {
                                    //Instantiate UI prefab
                                    GameObject prefab = LoadPrefab(typeof(T).ToString().Split('.')[1]);
                                    Transform trans = Utils.CreatNewGameObject(prefab, null);
                                    singleton = trans.gameObject;
                                    _instance = trans.GetComponent<T>();
                                }
                                catch (Exception)
                                {
                                    singleton = new GameObject();
                                    _instance = singleton.AddComponent<T>();
                                }
                                singleton.name = "(singleton) " + typeof(T).ToString();
                            }

							// Keeps the created object, and so the cached instance, alive across
							// scene loads.
							DontDestroyOnLoad(singleton);

							Utils.DebugMessage("[Singleton] An instance of " + typeof(T) +
								" is needed in the scene, so '" + singleton +
								"' was created with DontDestroyOnLoad.");
						}
						else
						{
							Utils.DebugMessage("[Singleton] Using instance already created: " +
								_instance.gameObject.name);
						}
					}

					return _instance;
				}
			}
		}

        public void DestroyInstance()
        {
            if (_instance != null)
            {
                // This locks on the instance itself rather than on _lock, and the null check is
                // repeated inside the lock.
                lock (_instance)
                {
                    if (_instance != null)
                    {
                        Utils.DebugMessage("..delet---:" + _instance);
                        Destroy(_instance.gameObject);
                    }
                }
            }
        }

	}
}
