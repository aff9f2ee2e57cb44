/*
 * Holds the player's stats, furniture counts and design works in one shared instance that is
 * created when first used. Each stat setter stores a new value and raises its own change event
 * only when the value differs, so repeated writes wake no listeners. Init copies the id,
 * experience, money and diamond from a UserDataBean and rebuilds the inventory and works lists,
 * while AddWorks appends one work and raises OnWorksChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    private static PlayerData s_instance;

    private int m_exp;
    private int m_level;
    private int m_money;
    private int m_diamond;
    private int m_stamina;

    private Dictionary<int, int> m_Inventory = new Dictionary<int, int>();
    private List<DesignBean> m_Works = new List<DesignBean>();

    /// <summary>
    /// 데이터 변경시 발생하는 이벤트 핸들러
    /// </summary>
    public delegate void ChangedEventHandler();
    public PlayerData ()
    {

    }

    /// <summary>
    /// The first access creates the object, and every later access returns that same object.
    /// </summary>
    public static PlayerData Instance
    {
        get
        {
            if( s_instance == null )
            {
                s_instance = new PlayerData();
            }

            return s_instance;
        }
    }

    public long UserId
    {
        get;
        private set;
    }

    public string UserName
    {
        get;
        private set;
    }

    public int Exp
    {
        get
        {
            return m_exp;
        }
        set
        {
            // An equal value is ignored and no event fires; for example, setting Exp from 10 to 10
            // does nothing.
            if( value != m_exp )
            {
                m_exp = value;

                if (OnExpChange != null)
                {
                    OnExpChange();
                }
            }
        }
    }

    public event ChangedEventHandler OnExpChange;

    public int Level
    {
        get
        {
            return m_level;
        }
        set
        {
            if( value != m_level )
            {
                m_level = value;

                if ( OnLevelChange != null )
                {
                    OnLevelChange();
                }
            }
        }
    }

    public event ChangedEventHandler OnLevelChange;

    public int Money
    {
        get
        {
            return m_money;
        }
        set
        {
            if( value != m_money )
            {
                m_money = value;

                if ( OnMoneyChange != null )
                {
                    OnMoneyChange();
                }
            }
        }
    }

    public event ChangedEventHandler OnMoneyChange;

    public int Diamond
    {
        get
        {
            return m_diamond;
        }
        set
        {
            if( value != m_diamond )
            {
                m_diamond = value;

                if ( OnDiamondChange != null )
                {
                    OnDiamondChange();
                }
            }
        }
    }

    public event ChangedEventHandler OnDiamondChange;

    public int Stamina
    {
        get
        {
            return m_stamina;
        }
        set
        {
            if( value != m_stamina )
            {
                m_stamina = value;

                if ( OnStaminaChange != null )
                {
                    OnStaminaChange();
                }
            }
        }
    }

    public event ChangedEventHandler OnStaminaChange;

    /// <summary>
    /// An unknown furniture id returns 0, because TryGetValue leaves count at its default.
    /// </summary>
    public int GetInventory( int furnitureId )
    {
        int count;
        m_Inventory.TryGetValue( furnitureId, out count );
        return count;
    }

    /// <summary>
    /// Returns the list itself, so callers see later AddWorks calls; a reference taken before Init
    /// keeps the old list, because Init replaces it.
    /// </summary>
    public IEnumerable<DesignBean> GetWorksAll()
    {
        return m_Works;
    }

    public void AddWorks( DesignBean NewWorks )
    {
        m_Works.Add( NewWorks );
        if (OnWorksChange != null)
        {
            OnWorksChange();
        }
    }
    public event ChangedEventHandler OnWorksChange;

    public void Init( UserDataBean userdata )
    {
        // UserName, Level and Stamina are not set here. Exp, Money and Diamond go through their
        // setters, so their change events fire where the values differ.
        UserId = userdata.userId;
        Exp = userdata.exp;
        Money = userdata.cash;
        Diamond = userdata.diamond;

        // Clearing first makes items that are missing from the new data read as 0, and a repeated
        // itemId keeps its last count.
        m_Inventory.Clear();
        foreach( StockBean stockdata in userdata.items )
        {
            m_Inventory[stockdata.itemId] = stockdata.itemCount;
        }

        // The old list is replaced by a fresh one without raising OnWorksChange.
        m_Works = new List<DesignBean>();
        foreach( DesignBean designBean in userdata.works )
        {
            m_Works.Add( designBean );
        }
    }

    public void ReceiveRewardBackdata()
    {
       
    }
}
