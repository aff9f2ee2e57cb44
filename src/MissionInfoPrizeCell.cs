/*
 * Fills one currency or power reward cell in the mission info panel. Init sets the level caption,
 * picks a name text and an icon from the prize type string, and shows the amount.
 * MissionInfoBase.CreatePrizeCell passes "Diamond", "Cash" or "Power" with level 4 or 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using FullSerializer;

/// <summary>
/// MissionInfo 獎勵的cell
/// </summary>
public class MissionInfoPrizeCell : MonoBehaviour
{
    [SerializeField] private string BaseUrl;
    [SerializeField] private Image PrizeImage;
    [SerializeField] private Text LevelText;
    [SerializeField] private Text NameText;
    [SerializeField] private Image PrizeIcon;
    [SerializeField] private Text PrizeNumText;
    [SerializeField] private Sprite DiamondIcon;
    [SerializeField] private Sprite CashIcon;
    [SerializeField] private Sprite PowerIcon;
    
    public void Init(string PrizeType, int PrizeLv, int PrizeNumber)
    {
        // Level 4 uses text entry 6068 and level 5 uses entry 6069; any other level leaves the
        // caption as it was.
        if (PrizeLv == 4)
            LevelText.text = TextContentMeta.GetText(6068);
        else if (PrizeLv == 5)
            LevelText.text = TextContentMeta.GetText(6069);

        // Matching is exact and case-sensitive. A string that matches none of the three keeps the
        // prefab's name and icon but still shows the amount.
        if (PrizeType == "Diamond")
        {
            NameText.text = TextContentMeta.GetText(6070);
            PrizeIcon.sprite = DiamondIcon;
        }
        else if (PrizeType == "Cash")
        {
            NameText.text = TextContentMeta.GetText(6071);
            PrizeIcon.sprite = CashIcon;
        }
        else if (PrizeType == "Power")
        {
            NameText.text = TextContentMeta.GetText(6072);
            PrizeIcon.sprite = PowerIcon;
        }

        PrizeNumText.text = PrizeNumber.ToString();
    }

    /// <summary>
    /// Caches under PrizePic/, builds its URL from this cell's BaseUrl, and puts the finished
    /// picture into PrizeImage.
    /// </summary>
    IEnumerator LoadImage(string MissionPic)
    {
        string LocalPath = "PrizePic/" + MissionPic + ".png";
        string Url = BaseUrl + MissionPic + ".png";

        WWW WWWPic = WWWFileCache.LoadFromCacheOrDownload(Url, LocalPath);
        if (!WWWPic.isDone) yield return WWWPic;

        if (WWWPic.isDone)
        {
            WWWFileCache.SaveCache(LocalPath, WWWPic);

            Texture2D texture = WWWPic.texture;
            Sprite sp = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            PrizeImage.sprite = sp;

            WWWPic.Dispose();
            WWWPic = null;
        }
    }
}
