/*
 * Fills a history row for a mission that can still be voted on. Like the past-mission row, it
 * picks an icon, colour and label from the mission type and its finish state. The caller can also
 * start LoadSiteImage to fetch the mission's site picture. That coroutine reads MyMission, so Init
 * must run before it starts. The button is wired to SkipToVote.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using FullSerializer;

/// <summary>
/// 歷史 - 可投票下標的 Cell
/// </summary>
public class MissionHistoryVotingCell : MissionHistoryCellBase
{
    #region Basic
    [SerializeField] private Image SiteImage;
    [SerializeField] private Image IconImage;
    [SerializeField] private Image TypeImage;
    [SerializeField] private Text TypeText;
    [SerializeField] private Button SkipBtn;

    [SerializeField] private Sprite IconDaily;
    [SerializeField] private Sprite IconDailyFinish;
    [SerializeField] private Sprite IconNormal;
    [SerializeField] private Sprite IconNormalFinish;
    #endregion

    private MissionMeta MyMission;

    public void Init(MissionMeta Mission)
    {
        MyMission = Mission;
        BaseInit(MyMission);

        // Unknown type ids only log, so the icon and label keep their earlier values.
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

        SkipBtn.onClick.RemoveAllListeners();
        SkipBtn.onClick.AddListener(SkipToVote);
    }

    private void VotingInit(Sprite Icon, Color TypeColor, string TypeName)
    {
        IconImage.sprite = Icon;
        TypeImage.color = TypeColor;
        TypeText.text = TypeName;
    }

    /// <summary>
    /// Both the cache path and the URL come from MissionPic. For example, a MissionPic of a1 gives
    /// SitePic/a1.png locally and the inherited BaseUrl followed by a1.png remotely.
    /// </summary>
    public IEnumerator LoadSiteImage()
    {
        string LocalPath = "SitePic/" + MyMission.MissionPic + ".png";
        string Url = BaseUrl + MyMission.MissionPic + ".png";

        WWW WWWSitePic = WWWFileCache.LoadFromCacheOrDownload(Url, LocalPath);
        // The coroutine waits on the request only when it is not already done, so a request that
        // finishes at once sets the sprite without waiting a frame.
        if (!WWWSitePic.isDone) yield return WWWSitePic;

        if (WWWSitePic.isDone)
        {
            // The finished request is written back through WWWFileCache before its texture is
            // read.
            WWWFileCache.SaveCache(LocalPath, WWWSitePic);

            Texture2D texture = WWWSitePic.texture;
            // The sprite covers the whole texture, and its pivot sits at the centre.
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            SiteImage.sprite = sp;

            // The request is released once its texture has been turned into a sprite.
            WWWSitePic.Dispose();
            WWWSitePic = null;
        }
    }

    private void SkipToVote()
    {
    }

    #region Test Function
    #endregion
}
