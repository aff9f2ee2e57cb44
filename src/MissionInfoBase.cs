/*
 * Shared base for a mission detail panel. BaseInit clears the prize cells and fills the room type,
 * place, name and brief texts. It shows or hides the cost and reward counters, and creates one
 * cell per nonzero vote reward at the 4-star and 5-star levels. It also sets the action button to
 * go back or to enter the mission, depending on IsFinish, then starts LoadImage to fetch the
 * backdrop over later frames. Subclasses call BaseInit from their own Init and add their own
 * labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using FullSerializer;

/// <summary>
/// 下標資訊的共同區塊
/// </summary>
public class MissionInfoBase : MonoBehaviour
{
    [SerializeField] protected string BaseUrl;
    [SerializeField] protected GameObject PrizePrefab;
    [SerializeField] protected GameObject FurniturePrizePrefab;
    [SerializeField] protected RectTransform CellParent;
    [SerializeField] protected Image Backdrop;
    [SerializeField] protected Text RoomType;
    [SerializeField] protected Text Site;
    [SerializeField] protected Text Name;
    [SerializeField] protected Text Info;
    [SerializeField] protected Text KeyNumber;
    [SerializeField] protected Text MoneyNumber;
    [SerializeField] protected Text JewelNumber;
    [SerializeField] protected Text AddKeyNumber;
    [SerializeField] protected Button SkipBtn;
    [SerializeField] protected Text SkipBtnText;

    /// <summary>
    /// Copied from the mission in BaseInit and read by SkipToDesign at click time.
    /// </summary>
    private int MissionId;

    protected void BaseInit(MissionMeta Mission, bool IsFinish)
    {
        // CleanCell removes the previous mission's reward cells before new ones are added to the
        // same parent.
        CleanCell(CellParent);
        // Moves the prize row back to x 0 and keeps its y and z.
        CellParent.localPosition = new Vector3(0, CellParent.localPosition.y, CellParent.localPosition.z);
        MissionId = Mission.MissionId;

        RoomType.text = TextContentMeta.GetText(Mission.SceneTypeId);
        Site.text = TextContentMeta.GetText(Mission.MissionLocationId);
        Name.text = MissionContentMeta.Get(Mission.MissionNameId).TextContent;
        Info.text = MissionContentMeta.Get(Mission.MissionBriefId).TextContent;

        // The cost is shown negated; for example, a ConsumePower of 3 reads -3. A cost of zero
        // hides the counter.
        ShowPrizeIcon(KeyNumber, -Mission.ConsumePower);

        // Each reward amount of zero hides its counter through ShowPrizeIcon.
        MissionPrizeMeta MissionPrize = MissionPrizeMeta.Get(Mission.MissionPrizeId);
        ShowPrizeIcon(MoneyNumber, MissionPrize.CashNum);
        ShowPrizeIcon(JewelNumber, MissionPrize.DiamondNum);
        ShowPrizeIcon(AddKeyNumber, MissionPrize.PowerNum);

        VotePrizeMeta VotePrize = VotePrizeMeta.Get(Mission.VotePrizeId);

        // Cells are added under CellParent in call order: 4-star diamond, cash, power and
        // furniture, then the same four for 5 stars. Zero amounts and zero furniture ids are
        // skipped.
        CreatePrizeCell("Diamond", 4, VotePrize.Star4DiamondNum);
        CreatePrizeCell("Cash", 4, VotePrize.Star4CashNum);
        CreatePrizeCell("Power", 4, VotePrize.Star4PowerNum);
        CreateFurniturePrizeCell(Mission.Vote4StarId, 4);

        CreatePrizeCell("Diamond", 5, VotePrize.Star5DiamondNum);
        CreatePrizeCell("Cash", 5, VotePrize.Star5CashNum);
        CreatePrizeCell("Power", 5, VotePrize.Star5PowerNum);
        CreateFurniturePrizeCell(Mission.Vote5StarId, 5);
        
        SkipBtn.onClick.RemoveAllListeners();
        // IsFinish picks both the button caption (text entry 5052 or 5051) and its handler: going
        // back, or entering MissionId.
        if (IsFinish)
        {
            SkipBtnText.text = TextContentMeta.GetText(5052);
            SkipBtn.onClick.AddListener(SkipToBack);
        }
        else
        {
            SkipBtnText.text = TextContentMeta.GetText(5051);
            SkipBtn.onClick.AddListener(SkipToDesign);
        }

        // The background loads over later frames and needs this object active to run the
        // coroutine. A load still running for an earlier mission is stopped first, so its picture
        // cannot land over this one.
        StopAllCoroutines();
        StartCoroutine(LoadImage(Mission.MissionPic));
    }

    private void CreatePrizeCell(string PrizeType, int PrizeLv, int PrizeNumber)
    {
        // Only an amount of exactly zero is skipped; any other value makes a cell.
        if (PrizeNumber == 0) return;

        GameObject Prize = Instantiate(PrizePrefab, CellParent);
        MissionInfoPrizeCell PrizeCell = Prize.GetComponent<MissionInfoPrizeCell>();
        PrizeCell.Init(PrizeType, PrizeLv, PrizeNumber);
    }

    private void CreateFurniturePrizeCell(int FurnitureId, int PrizeLv)
    {
        // An id of 0 makes no cell.
        if (FurnitureId == 0) return;

        GameObject Prize = Instantiate(FurniturePrizePrefab, CellParent);
        MissionInfoFurniturePrizeCell PrizeCell = Prize.GetComponent<MissionInfoFurniturePrizeCell>();
        PrizeCell.Init(FurnitureId, PrizeLv);
    }

    private void ShowPrizeIcon(Text NumText, int Number)
    {
        if (Number != 0)
        {
            NumText.text = Number.ToString();
            // Shows or hides the text's parent object, so anything sharing that parent shows and
            // hides with it.
            NumText.rectTransform.parent.gameObject.SetActive(true);
        }
        else
        {
            NumText.rectTransform.parent.gameObject.SetActive(false);
        }
    }

    private void SkipToBack()
    {
        // Both button handlers find MainUI among the ancestors at click time.
        gameObject.GetComponentInParent<MainUI>().NavigationBack();
    }

    private void SkipToDesign()
    {
        gameObject.GetComponentInParent<MainUI>().EnterMission(MissionId);
    }

    /// <summary>
    /// Fetches SitePic/ plus the name plus .png from the cache, or from BaseUrl, the same way the
    /// history rows do.
    /// </summary>
    IEnumerator LoadImage(string PicStr)
    {
        string LocalPath = "SitePic/" + PicStr + ".png";
        string Url = BaseUrl + PicStr + ".png";

        WWW WWWPic = WWWFileCache.LoadFromCacheOrDownload(Url, LocalPath);
        if (!WWWPic.isDone) yield return WWWPic;

        if (WWWPic.isDone)
        {
            WWWFileCache.SaveCache(LocalPath, WWWPic);

            Texture2D texture = WWWPic.texture;
            Sprite sp = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // The earlier mission's backdrop and its texture are released before it is replaced.
            if (Backdrop.sprite != null)
            {
                Destroy(Backdrop.sprite.texture);
                Destroy(Backdrop.sprite);
            }
            Backdrop.sprite = sp;

            WWWPic.Dispose();
            WWWPic = null;
        }
    }

    protected void CleanCell(RectTransform ParentRt)
    {
        List<RectTransform> ChildRtList = new List<RectTransform>();
        foreach (RectTransform Child in ParentRt) ChildRtList.Add(Child);
        // Children are collected into a list first, and only then is each one destroyed. Destroy
        // is deferred to the end of the frame, so they stay in the hierarchy until then.
        for (int i = 0; i < ChildRtList.Count; i++) Destroy(ChildRtList[i].gameObject);
    }
}
