using UnityEngine;

/// <summary>
/// Holds the mission scene name for the home scene.
/// </summary>
public class HomeSceneConfig : MonoBehaviour
{
    public string MissionScene;

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
}
