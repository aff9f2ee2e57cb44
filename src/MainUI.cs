/*
 * Manages the main screen: the bottom tab pages, the currency labels bound to PlayerData events,
 * and a stack of visible panels for back navigation. GotoMainPage resets the stack to one main
 * page, ShowPanel pushes a panel under m_PanelRoot and hides the previous top, and NavigationBack
 * pops one level. Popups under m_PopupRoot are shown or hidden by sibling order only and never
 * enter the stack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//主界面 UI 管理
public class MainUI : MonoBehaviour
{
	public GameObject[] m_MainPage;			//主界面节点
	public GameObject[] m_PageSelectMark;	//主界面选择标识
    public GameObject m_BackButton;			//返回按钮
	public GameObject m_TabBar;				//下方主界面TAB按钮条

	public Transform m_PopupRoot;
	public Transform m_PanelRoot;

    public Text m_Star;
    public Text m_Money;
    public Text m_Diamond;
    public Text m_Key;

	public HouseView m_HouseView;
	EventSystem m_eventSystem;

	void Start()
	{
		GotoMainPage(2);
        PlayerData.Instance.OnExpChange += UpdateExp;
        PlayerData.Instance.OnMoneyChange += UpdateMoney;
		PlayerData.Instance.OnDiamondChange += UpdateDiamond;
		PlayerData.Instance.OnStaminaChange += UpdateStamina;
		// Each update runs once right after subscribing, so the labels show current values before
		// any change event fires.
		UpdateExp(); 
		UpdateMoney();
		UpdateDiamond();
		UpdateStamina();
		m_eventSystem = EventSystem.current;
	}

    void OnDestroy()
    {
        // Unsubscribing keeps PlayerData's events from calling into this destroyed component.
        PlayerData.Instance.OnExpChange -= UpdateExp;
        PlayerData.Instance.OnMoneyChange -= UpdateMoney;
        PlayerData.Instance.OnDiamondChange -= UpdateDiamond;
        PlayerData.Instance.OnStaminaChange -= UpdateStamina;
    }

	void UpdateExp()
	{
		m_Star.text = PlayerData.Instance.Exp.ToString();
	}

	void UpdateMoney()
	{
		m_Money.text = PlayerData.Instance.Money.ToString();
	}

	void UpdateDiamond()
	{
		m_Diamond.text = PlayerData.Instance.Diamond.ToString();
	}

	void UpdateStamina()
	{
		m_Key.text = PlayerData.Instance.Stamina.ToString();
	}

    #region UI stack

    /// <summary>
    /// The last element is the visible panel; index 0 is the main page chosen by GotoMainPage.
    /// </summary>
    List<GameObject> m_uiStack = new List<GameObject>();

    public void GotoMainPage(int index)
    {
		// Index 4 opens mission 10001 instead of switching pages and leaves the stack untouched.
		if (index == 4) // mission button
		{
			EnterMission(10001);
			return;
		}

        for (int i = 0; i < m_uiStack.Count; ++i)
        {
            m_uiStack[i].SetActive(false);
        }
        m_uiStack.Clear();

        for (int i = 0; i < m_MainPage.Length; ++i)
        {
			if (m_MainPage[i] != null)
				m_MainPage[i].SetActive(i == index);
        }
        for(int i =0;i< m_PageSelectMark.Length; ++i)
        {
            if(m_PageSelectMark[i] != null)
                m_PageSelectMark[i].SetActive(i == index);
        }

        // An out-of-range or null page hides every page and leaves the stack empty, so
        // NavigationBack then does nothing.
        if (index >= 0 && index < m_MainPage.Length && m_MainPage[index] != null)
            m_uiStack.Add(m_MainPage[index]);
        
        ShowBackButton(false);
        ShowTabBar(true);
    }

	public void ShowBackButton(bool show)
	{
		m_BackButton.SetActive(show);
	}

	public void ShowTabBar(bool show)
	{
		m_TabBar.SetActive(show);
	}

    public void NavigationBack()
    {
        // The root page is never popped. For a stack [main, A, B], the back button stays on (count
        // 3 > 2), B is hidden, A is shown, and [main, A] is left; from [main, A] the button is
        // hidden and only main remains.
        if(m_uiStack.Count > 1)
        {
            ShowBackButton(m_uiStack.Count > 2);
            ShowTabBar(true);

            m_uiStack[m_uiStack.Count - 1].SetActive(false);
            m_uiStack[m_uiStack.Count - 2].SetActive(true);
            m_uiStack.RemoveAt(m_uiStack.Count - 1);
        }
    }

	public T ShowPanel<T>() where T : MonoBehaviour
	{
		// Searches inactive children too, but acts only when the found panel lies under
		// m_PanelRoot; otherwise it returns the panel with nothing shown or pushed.
		T panel = GetComponentInChildren<T>(true);
		if (panel != null && panel.transform.IsChildOf(m_PanelRoot))
		{
			ShowBackButton(true);
			ShowTabBar(true);

			{
				panel.gameObject.SetActive(true);
				panel.transform.SetAsLastSibling();
				// A panel already on top is not pushed twice, so one back press always leaves it.
				if (m_uiStack.Count > 0 && m_uiStack[m_uiStack.Count - 1] == panel.gameObject)
					return panel;
				if (m_uiStack.Count > 0)
					m_uiStack[m_uiStack.Count - 1].SetActive(false);
				m_uiStack.Add(panel.gameObject);
			}
		}
		return panel;
	}

	public void ShowPanel(GameObject panel)
	{
		if (panel != null && panel.transform.IsChildOf(m_PanelRoot))
		{
			ShowBackButton(true);
			ShowTabBar(true);

			panel.SetActive(true);
			if (m_uiStack.Count > 0 && m_uiStack[m_uiStack.Count - 1] == panel)
				return;
			if (m_uiStack.Count > 0)
				m_uiStack[m_uiStack.Count - 1].SetActive(false);
			m_uiStack.Add(panel);
		}
	}

	public void EnterMission(int missionId)
	{
		m_HouseView.gameObject.SetActive(true);
		m_HouseView.transform.localScale = Vector3.zero;
		// Input is blocked and the view sits at zero scale until Init's callback runs; the
		// callback then re-enables input, pushes the view as a panel and makes it visible at full
		// scale.
		m_eventSystem.enabled = false;
		m_HouseView.Init(missionId, ()=>{
			m_eventSystem.enabled = true;
			ShowPanel(m_HouseView.gameObject);
			m_HouseView.transform.localScale = Vector3.one;
		});
	}


	public T ShowPopupPanel<T>() where T : MonoBehaviour
	{
		// Popups are brought to the front with SetAsLastSibling and never touch m_uiStack, so
		// NavigationBack does not close them.
		T panel = m_PopupRoot.GetComponentInChildren<T>(true);
		if (panel != null && panel.transform.IsChildOf(m_PopupRoot))
		{
			panel.gameObject.SetActive(true);
			panel.transform.SetAsLastSibling();
		}
		return panel;
	}
    public void ShowPopupPanel(GameObject panel)
    {
        if (panel != null && panel.transform.IsChildOf(m_PopupRoot))
        {
            panel.gameObject.SetActive(true);
            panel.transform.SetAsLastSibling();
        }
    }
    public void HidePopupPanel(GameObject panel)
    {
        if (panel != null && panel.transform.IsChildOf(m_PopupRoot))
        {
            panel.gameObject.SetActive(false);
        }
    }
    #endregion
}
