/*
 * Fills one furniture reward cell in the mission info panel. Init sets the level caption from the
 * prize level, the brand and name from furniture metadata, and a price. The price shows with the
 * cash icon, or with the diamond icon when there is no cash price. LoadImage fetches a picture
 * into PrizeImage through the same cache-or-download steps as the other cells.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using FullSerializer;

/// <summary>
/// MissionInfo Furniture獎勵的cell
/// </summary>
public class MissionInfoFurniturePrizeCell : MonoBehaviour
{
    [SerializeField] private string BaseUrl;
    [SerializeField] private Image PrizeImage;
    [SerializeField] private Text LevelText;
    [SerializeField] private Text BrandText;
    [SerializeField] private Text NameText;
    [SerializeField] private Image PrizeIcon;
    [SerializeField] private Text PrizeNumText;
    [SerializeField] private Sprite DiamondIcon;
    [SerializeField] private Sprite CashIcon;

    public void Init(int FurnitureId, int PrizeLv)
    {
        // Level 4 uses text entry 6068 and level 5 uses entry 6069; any other level leaves the
        // caption unchanged.
        if (PrizeLv == 4)
            LevelText.text = TextContentMeta.GetText(6068);
        else if (PrizeLv == 5)
            LevelText.text = TextContentMeta.GetText(6069);

        FurnitureMeta Furniture = FurnitureMeta.Get(FurnitureId);
        // Shows the brand record's BrandId as a number, found through the furniture's
        // FurnitureBrandId.
        BrandText.text = FurnitureBrandMeta.Get(Furniture.FurnitureBrandId).BrandId.ToString();
        NameText.text = FurnitureNameMeta.GetName(Furniture.FurnitureNameId);

        // The cash price wins when both prices are nonzero. For example, PriceDollar 0 and
        // PriceDiamond 50 shows the diamond icon with 50. When both are zero, the icon and number
        // keep their earlier values.
        if (Furniture.PriceDollar != 0)
        {
            PrizeIcon.sprite = CashIcon;
            PrizeNumText.text = Furniture.PriceDollar.ToString();
        }
        else if (Furniture.PriceDiamond != 0)
        {
            PrizeIcon.sprite = DiamondIcon;
            PrizeNumText.text = Furniture.PriceDiamond.ToString();
        }
    }

    /// <summary>
    /// Builds its cache path under FurniturePicPic/ and its URL from this cell's own BaseUrl,
    /// unlike the panel's backdrop loader.
    /// </summary>
    IEnumerator LoadImage(string MissionPic)
    {
        string LocalPath = "FurniturePicPic/" + MissionPic + ".png";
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
