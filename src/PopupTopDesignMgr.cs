/*
 * Fills a popup that describes one mission and lists its top design works. Init writes the name,
 * brief, room type and site texts and converts the type id to a MissionType. It colors the type
 * badge, the divider and the top text with MissionTypeTool's color, and binds both close and back
 * to HidePopup. InitCell rebuilds the work list the same way as the vote list: existing children
 * are reused by index, missing ones are created, each cell's image loads before the next cell
 * starts, and extra children are destroyed.
 */
using LitJson;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupTopDesignMgr : MonoBehaviour
{
    // **************************************************

    [SerializeField]
    private Text Name;
    [SerializeField]
    private Image TypeImage;
    [SerializeField]
    private Text TypeText;
    [SerializeField]
    private Text RoomType;
    [SerializeField]
    private Text Site;
    [SerializeField]
    private Text Info;
    [SerializeField]
    private Image Line;
    [SerializeField]
    private Text TopText;
    [SerializeField]
    private RectTransform WorksRt;
    [SerializeField]
    private Button CloseBtn;
    [SerializeField]
    private Button BackBtn;
    [SerializeField]
    private GameObject WorksPrefab;

    private MissionMeta MyMission = null;

    // **************************************************

    public void Init(MissionMeta Mission)
    {
        MyMission = Mission;

        Name.text = MissionContentMeta.Get(MyMission.MissionNameId).TextContent;
        Info.text = MissionContentMeta.Get(MyMission.MissionBriefId).TextContent;
        RoomType.text = TextContentMeta.GetText(MyMission.SceneTypeId);
        Site.text = TextContentMeta.GetText(MyMission.MissionLocationId);

        MissionType MyMissionType;
        // Unknown ids fall to MISSION_NONE, which MissionTypeTool turns into white and an empty
        // label, so such a mission logs twice.
        switch (MyMission.MissionTypeId)
        {
            case (int)MissionType.MISSION_DAILY:
                MyMissionType = MissionType.MISSION_DAILY;
                break;

            case (int)MissionType.MISSION_NORMAL:
                MyMissionType = MissionType.MISSION_NORMAL;
                break;

            case (int)MissionType.MISSION_SERIES:
                MyMissionType = MissionType.MISSION_SERIES;
                break;

            default:
                MyMissionType = MissionType.MISSION_NONE;
                Debug.Log("MissionTypeId Error!!!");
                break;
        }
        TypeInit(MissionTypeTool.GetColor(MyMissionType), MissionTypeTool.GetText(MyMissionType));

        CloseBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.RemoveAllListeners();
        CloseBtn.onClick.AddListener(HidePopup);
        BackBtn.onClick.AddListener(HidePopup);
    }

    /// <summary>
    /// Badge, divider and top text share one color, so all three match the mission type.
    /// </summary>
    private void TypeInit(Color TypeColor, string TypeName)
    {
        TypeImage.color = TypeColor;
        TypeText.text = TypeName;

        Line.color = TypeColor;
        TopText.color = TypeColor;
    }

    // **************************************************

    private void RequestTopWorks()
    {
        NetworkClient.Instance.NetworkRequest("UserId", "FaceName", "RequestJson", ReceiveDispose);
    }

    private void ReceiveDispose(int Tag, string ReceiveJson)
    {
        var TopWorksList = new List<DesignBean>();

        StartCoroutine(InitCell(TopWorksList));
    }

    private IEnumerator InitCell(List<DesignBean> TopWorksList)
    {
        // Read before any cell is created, so the cleanup range covers only children that already
        // existed. With an empty list, every existing child is destroyed.
        var ChildNum = WorksRt.childCount;
        var i = 0;

        for (i = 0; i < TopWorksList.Count; i++)
        {
            GameObject Cell;
            if (i < ChildNum)
            {
                Cell = WorksRt.GetChild(i).gameObject;
            }
            else
            {
                Cell = Instantiate(WorksPrefab, WorksRt);
            }
            var CellScript = Cell.GetComponent<PopupTopDesignWorksCell>();
            CellScript.Init(TopWorksList[i]);

            var LoadRoutine = CellScript.LoadImage();
            // Running the cell's LoadImage inside this coroutine loads the images one by one, in
            // list order.
            while (LoadRoutine.MoveNext())
            {
                yield return LoadRoutine.Current;
            }
        }

        var CellRtList = new List<GameObject>();
        while (i < ChildNum)
        {
            CellRtList.Add(WorksRt.GetChild(i).gameObject);
            i += 1;
        }
        for (int j = 0; j < CellRtList.Count; j++)
        {
            Destroy(CellRtList[j]);
        }
    }

    // **************************************************

    private void HidePopup()
    {
        // The MainUI above this popup hides it, with this object passed as the panel.
        gameObject.GetComponentInParent<MainUI>().HidePopupPanel(gameObject);
    }
}
