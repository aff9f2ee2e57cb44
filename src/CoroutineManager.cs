/*
 * Keeps one object that lives across scene loads for running coroutines. InitCoroutineManager
 * creates it on a new GameObject and stores it in instance, and DestroyCoroutineManager destroys
 * that object and clears instance.
 */
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    public static CoroutineManager instance = null;

    public static void InitCoroutineManager()
    {
        GameObject co_manager_obj = new GameObject("CoroutineManager");
        instance = co_manager_obj.GetOrAddComponent<CoroutineManager>();
        DontDestroyOnLoad(co_manager_obj);
    }

    public static void DestroyCoroutineManager()
    {
        if (instance)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

	// Use this for initialization
	void Start () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
