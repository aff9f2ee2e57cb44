/*
 * Keeps one persistent instance across scene loads. A later duplicate destroys its own object
 * before any setup, so coroutine and meta initialisation run only for the first instance, and
 * WebResLoader is updated every frame.
 */
using UnityEngine;

// this is the very entry class of whole app
public class GameGlobal : MonoBehaviour
{
    public static GameGlobal Instance { get; private set; }

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        CoroutineManager.InitCoroutineManager();

        MetaManager.Instance.Init(false);
    }

    void Update()
    {
        WebResLoader.UpdateAll();
    }
}
