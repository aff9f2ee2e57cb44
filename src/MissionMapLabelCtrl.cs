/*
 * Drives one mission label on the map. Init picks the icon sprite, label sprite and click target
 * by mission type, shows the first comma-separated part of the location text, and keeps the
 * mission and its finish state. Both buttons open MissionInfoMgr for daily and normal missions, or
 * MissionInfoSeriesMgr for series missions, and pass those stored values on.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MissionMapLabelCtrl : MonoBehaviour
{
    // **************************************************

    [SerializeField]
    private Sprite IconDaily;
    [SerializeField]
    private Sprite IconNormal;
    [SerializeField]
    private Sprite IconSeries;
    [SerializeField]
    private Sprite LabelDaily;
    [SerializeField]
    private Sprite LabelNormal;
    [SerializeField]
    private Sprite LabelSeries;
    [SerializeField]
    private Button IconBtn;
    [SerializeField]
    private Button TextBtn;
    [SerializeField]
    private Text MissionText;

    private MissionMeta MyMission = null;
    private bool MyIsFinish = false;

    // **************************************************

    public void Init(MissionMeta Mission, bool IsFinish, int Number)
    {
        MyMission = Mission;
        MyIsFinish = IsFinish;

        // An unknown type id only logs, leaving the sprites and listeners from any earlier use
        // unchanged.
        switch(Mission.MissionTypeId)
        {
            case (int)MissionType.MISSION_DAILY:
                InitLabel(IconDaily, LabelDaily, SkipToMissionInfo);
                break;

            case (int)MissionType.MISSION_SERIES:
                InitLabel(IconSeries, LabelSeries, SkipToMissionInfoSeries);
                break;

            case (int)MissionType.MISSION_NORMAL:
                InitLabel(IconNormal, LabelNormal, SkipToMissionInfo);
                break;

            default: 
                Debug.Log("MissionTypeId Error!!!");
                break;
        }

        // Example: location text "A,B" shows "A". Text with no comma shows in full.
        MissionText.text = TextContentMeta.GetText(Mission.MissionLocationId).Split(',')[0];

        // Number counts the unfinished missions so far in MissionMapSiteCtrl's order, so only the
        // first unfinished label plays.
        if (!IsFinish && Number == 1)
        {
            AnimationPlayer();
        }
    }

    private void InitLabel(Sprite IconSprite, Sprite TextSprite, UnityAction OnClickEvent)
    {
        IconBtn.image.sprite = IconSprite;
        TextBtn.image.sprite = TextSprite;

        // Listeners are cleared first so that a reused label runs a single handler per click.
        IconBtn.onClick.RemoveAllListeners();
        TextBtn.onClick.RemoveAllListeners();

        IconBtn.onClick.AddListener(OnClickEvent);
        TextBtn.onClick.AddListener(OnClickEvent);
    }

    private void AnimationPlayer()
    {

    }

    // **************************************************

    private void SkipToMissionInfo()
    {
        // ShowPanel on the MainUI above this label returns the panel, which is then filled with
        // the stored mission, so Init has to follow ShowPanel.
        MissionInfoMgr InfoMgr = gameObject.GetComponentInParent<MainUI>().ShowPanel<MissionInfoMgr>();
        InfoMgr.Init(MyMission, MyIsFinish);
    }

    private void SkipToMissionInfoSeries()
    {
        MissionInfoSeriesMgr InfoMgr = gameObject.GetComponentInParent<MainUI>().ShowPanel<MissionInfoSeriesMgr>();
        InfoMgr.Init(MyMission, MyIsFinish);
    }
}
