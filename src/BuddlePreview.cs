/*
 * Loads a prefab from a local asset bundle file named in the input field and places one instance
 * of it at m_position, replacing the previous instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuddlePreview : MonoBehaviour
{
    public string m_path;
    public Transform m_position;
    public InputField m_nameInput;

    WWW m_www = null;
    GameObject m_item = null;

    public void loadBuddle()
    {
        StartCoroutine( loadBuddleCo( m_nameInput.text ) );
    }

    IEnumerator loadBuddleCo( string name )
    {
        if( m_item != null )
        {
            Destroy( m_item );
        }

        if( m_www != null )
        {
            m_www.Dispose();
        }
   
        // The typed name is used twice: as the bundle file name, joined to m_path with a
        // backslash, and as the asset name loaded from inside that bundle.
        m_www = new WWW( "file:///" + m_path + "\\" + name );
        yield return m_www;

        if( m_www.isDone == true && m_www.assetBundle != null )
        {
            GameObject pf = m_www.assetBundle.LoadAsset<GameObject>( name );
            // Unload(false) frees the bundle, so the same one can load again, and keeps the prefab.
            m_www.assetBundle.Unload( false );
            if( pf != null )
            {
                m_item = Instantiate<GameObject>( pf );
                m_item.transform.position = m_position.position;
            }
        }
    }
}
