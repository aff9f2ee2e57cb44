/*
 * Mission info panel for a votable mission: Init runs the shared BaseInit, then colours and names
 * the type label from the mission's type id.
 */
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using FullSerializer;

/// <summary>
/// 可以投票任務的下標資訊
/// </summary>
public class MissionInfoMgr : MissionInfoBase
{
    [SerializeField] private Image TypeImage;
    [SerializeField] private Text TypeText;

    public void Init(MissionMeta Mission, bool IsFinish)
    {
        BaseInit(Mission, IsFinish);

        // Type ids other than daily and normal only log, so the label keeps its earlier colour and
        // text.
        switch (Mission.MissionTypeId)
        {
            case (int)MissionType.MISSION_DAILY:
                InitLabel(MissionTypeTool.GetColor(MissionType.MISSION_DAILY), MissionTypeTool.GetText(MissionType.MISSION_DAILY));
                break;
            case (int)MissionType.MISSION_NORMAL:
                InitLabel(MissionTypeTool.GetColor(MissionType.MISSION_NORMAL), MissionTypeTool.GetText(MissionType.MISSION_NORMAL));
                break;
            default:
                Debug.Log("MissionTypeId Error!!!");
                break;
        }
    }

    private void InitLabel(Color TypeColor, string TypeName)
    {
        TypeImage.color = TypeColor;
        TypeText.text = TypeName;
    }
}
