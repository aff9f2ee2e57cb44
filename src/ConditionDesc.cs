/*
 * Shows a requirement panel that switches between an unfinished and a finished state depending on
 * whether count has reached needCount. It fills a row of tag labels, one per entry in the tag id
 * array, and shows a "count/needCount" label on an end tag. Tag objects are pooled per state:
 * Awake hides the template tags and seeds each pool with them. UpdateCondition reuses pooled tags,
 * clones a template when it runs out, and hides any unused tags. Awake must run before
 * UpdateCondition so that the pools exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConditionDesc : MonoBehaviour
{
    public GameObject m_Unfinish;
    public GameObject m_TagUnfinish0;
    public GameObject m_TagUnfinishEnd;
    public GameObject m_Finish;
    public GameObject m_TagFinish0;
    public GameObject m_TagFinish1;
    public GameObject m_TagFinishEnd;
    List<GameObject> m_unfinishTagList = new List<GameObject>();
    List<GameObject> m_finishTagList = new List<GameObject>();

    // Use this for initialization
    void Awake()
    {
        m_TagUnfinish0.SetActive(false);
        m_unfinishTagList.Add(m_TagUnfinish0);

         m_TagFinish0.SetActive(false);
         m_TagFinish1.SetActive(false);
        m_finishTagList.Add(m_TagFinish0);
        m_finishTagList.Add(m_TagFinish1);
    }

    /// <summary>
    /// Example: count 2 and needCount 3 shows the unfinished panel with "2/3". A count equal to or
    /// above needCount switches to the finished panel.
    /// </summary>
    public void UpdateCondition(int[] tagList, int count, int needCount)
    {
        if (count < needCount)
        {
            m_Unfinish.SetActive(true);
            m_Finish.SetActive(false);

            m_TagUnfinishEnd.GetComponentInChildren<Text>().text = string.Format("{0}/{1}", count, needCount);
        }
        else
        {
            m_Unfinish.SetActive(false);
            m_Finish.SetActive(true);

            m_TagFinishEnd.GetComponentInChildren<Text>().text = string.Format("{0}/{1}", count, needCount);
        }

        List<GameObject> ContainerTag = count < needCount ? m_unfinishTagList : m_finishTagList;
        // New clones come from m_TagUnfinish0 or m_TagFinish1, even though the finished pool also
        // holds m_TagFinish0 at index 0.
        GameObject objTagBase = count < needCount ? m_TagUnfinish0 : m_TagFinish1;
        
        int TagIndex = 0;
        for(int i = 0; i < tagList.Length; i++)
        {
            GameObject objTag;
            // Pools only grow. With two pooled tags and three ids, the third tag is cloned under
            // the template's parent and kept for later calls.
            if(i < ContainerTag.Count)
            {
                objTag = ContainerTag[i];
            }
            else
            {
                objTag = Instantiate(objTagBase);
                objTag.transform.SetParent(objTagBase.transform.parent);
                objTag.transform.localScale = Vector3.one;
                ContainerTag.Add(objTag);
            }
            objTag.SetActive(true);

            // Ids below 600 are looked up as a furniture class, and others as a furniture type. If
            // the lookup fails, the tag keeps its previous text.
            if(tagList[i] < 600)
            {
                FurnitureClassMeta metaClass = FurnitureClassMeta.Get(tagList[i]);
                if(metaClass != null)
                {
                    objTag.GetComponentInChildren<Text>().text = TextContentMeta.GetText(metaClass.ClassNameId);
                }
            }
            else
            {
                FurnitureTypeMeta metaType = FurnitureTypeMeta.Get(tagList[i]);
                if(metaType != null)
                {
                    objTag.GetComponentInChildren<Text>().text = TextContentMeta.GetText(metaType.FurnitureTypeNameId);
                }
            }
            TagIndex++;
        }

        // Hides pooled tags beyond this call's ids. An empty id array hides all of them.
        for(int i = TagIndex; i < ContainerTag.Count; i++)
        {
            ContainerTag[i].SetActive(false);
        }

        // Moves both end tags behind any newly cloned siblings so the count label stays last.
        m_TagUnfinishEnd.transform.SetAsLastSibling();
        m_TagFinishEnd.transform.SetAsLastSibling();
    }
}
