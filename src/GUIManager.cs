using UnityEngine;

public class GUIManager
{
    public UIRoot ui_root_componet_;

    static private GUIManager instance = null;
    static public GUIManager Instance()
    {
        if (instance == null)
        {
            instance = new GUIManager();
        }
        // The UIRoot of the scene now loaded.
        if (instance.ui_root_componet_ == null)
        {
            instance.ui_root_componet_ = Object.FindObjectOfType<UIRoot>();
        }
        return instance;
    }
}
