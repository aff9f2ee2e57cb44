/*
 * Fills the mission popup from MissionMeta, with one row per configured condition showing its
 * progress and a finish button wired to the house view. Both kinds of handler hide the popup
 * before calling into HouseView. Init clears old listeners first, so it can be called again for
 * another mission without stacking handlers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup over the house view: the mission's conditions with how far each is met. A condition row
/// picks a slot for it; the finish button enters the design.
/// </summary>
public class MissionPlayDetail : MonoBehaviour
{
    public ConditionDesc[] m_ConditionDesc;
    public Button m_ButtonFinish;
    public GameObject m_DollarNice;
    public GameObject m_DiamondNice;

    public void Init(HouseView view, int missionId, int[] conditionCount, bool conditionFinish, bool requireSlotFinish, bool dollarNice, bool diamondNice)
    {
        MissionMeta mission = MissionMeta.Get(missionId);
        for (int i = 0; i < m_ConditionDesc.Length; ++i)
        {
            // A row shows only if the mission has a condition at that index and that condition's
            // first id is positive. With four rows and two conditions, rows 2 and 3 are hidden.
            // conditionCount needs an entry for each shown row.
            bool show = i < mission.Condition.Length && mission.Condition[i].ConditionId[0] > 0;
            m_ConditionDesc[i].gameObject.SetActive(show);
            if (show)
            {
                m_ConditionDesc[i].UpdateCondition(mission.Condition[i].ConditionId, conditionCount[i], mission.Condition[i].ConditionNum);
                // A for loop has one shared i, so the closure captures this copy to keep its own
                // row index rather than the loop's final value.
                int index = i;
                Button row = m_ConditionDesc[i].GetComponent<Button>();
                row.onClick.RemoveAllListeners();
                row.onClick.AddListener(() =>
                {
                    gameObject.SetActive(false);
                    view.SelectMissionCondition(index);
                });
            }
        }

        // The button appears only when both the condition flag and the slot flag are true.
        m_ButtonFinish.gameObject.SetActive(conditionFinish && requireSlotFinish);
        m_ButtonFinish.onClick.RemoveAllListeners();
        m_ButtonFinish.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            view.FinishMission();
        });

        m_DollarNice.SetActive(dollarNice);
        m_DiamondNice.SetActive(diamondNice);
    }
}
