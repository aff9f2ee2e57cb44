/*
 * Fills a history list row for one past mission. Init stores the mission, passes it to the
 * inherited BaseInit, then picks an icon, a label colour and a label text from the mission's type
 * id and from whether IsMissionFinish reports its id as done. VotingInit writes those three values
 * to the row's images and text. The button listener is replaced on each Init, and SkipToTopDesign
 * reads MyMission only when clicked, so a reused row opens the popup for its latest mission.
 */
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using FullSerializer;

/// <summary>
/// 歷史 - 過往下標的 cell
/// </summary>
public class MissionHistoryPastCell : MissionHistoryCellBase
{
    #region Basic
    [SerializeField] private Image IconImage;
    [SerializeField] private Image TypeImage;
    [SerializeField] private Text TypeText;
    [SerializeField] private Button SkipBtn;

    [SerializeField] private Sprite IconDaily;
    [SerializeField] private Sprite IconDailyFinish;
    [SerializeField] private Sprite IconNormal;
    [SerializeField] private Sprite IconNormalFinish;
    #endregion

    /// <summary>
    /// Set by Init and read at click time, so Init must run before the row can be clicked.
    /// </summary>
    private MissionMeta MyMission;

    public void Init(MissionMeta Mission)
    {
        MyMission = Mission;
        BaseInit(MyMission);

        // Type ids other than daily and normal only log, so the icon and label keep their values
        // from the prefab or an earlier Init.
        switch (MyMission.MissionTypeId)
        {
            case (int)MissionType.MISSION_DAILY:
                if (IsMissionFinish(MyMission.MissionId))
                    VotingInit(IconDailyFinish, MissionTypeTool.GetColor(MissionType.MISSION_DAILY), MissionTypeTool.GetText(MissionType.MISSION_DAILY));
                else
                    VotingInit(IconDaily, MissionTypeTool.GetColor(MissionType.MISSION_DAILY), MissionTypeTool.GetText(MissionType.MISSION_DAILY));
                break;
            case (int)MissionType.MISSION_NORMAL:
                if (IsMissionFinish(MyMission.MissionId))
                    VotingInit(IconNormalFinish, MissionTypeTool.GetColor(MissionType.MISSION_NORMAL), MissionTypeTool.GetText(MissionType.MISSION_NORMAL));
                else
                    VotingInit(IconNormal, MissionTypeTool.GetColor(MissionType.MISSION_NORMAL), MissionTypeTool.GetText(MissionType.MISSION_NORMAL));
                break;
            default:
                Debug.Log("MissionTypeId Error!!!");
                break;
        }

        // Clearing first keeps a reused row from collecting one listener per earlier Init and
        // opening the popup several times per click.
        SkipBtn.onClick.RemoveAllListeners();
        SkipBtn.onClick.AddListener(SkipToTopDesign);
    }

    private void VotingInit(Sprite Icon, Color TypeColor, string TypeName)
    {
        IconImage.sprite = Icon;
        TypeImage.color = TypeColor;
        TypeText.text = TypeName;
    }

    private void SkipToTopDesign()
    {
        // MainUI is looked up among the ancestors at click time, so the row must sit under a
        // MainUI when clicked.
        PopupTopDesignMgr PopupPanel = gameObject.GetComponentInParent<MainUI>().ShowPopupPanel<PopupTopDesignMgr>();
        PopupPanel.Init(MyMission);
    }

    #region Test Function
    #endregion
}
