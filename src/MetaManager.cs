/*
 * Holds one shared instance, created on first use, that loads the game's data tables from text
 * files under the Meta folder of the streaming assets. Init passes each file's resolved path to
 * the matching table's Reload, one table after another, and records that the load finished so
 * later calls skip it unless a reload is requested.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class MetaManager
{
    /// <summary>
    /// Stays null until Instance is first read; after that every read returns this same object.
    /// </summary>
    static MetaManager s_instance = null;
    /// <summary>
    /// Set only after every Reload call returns, so if one throws it stays false and the next Init
    /// repeats the whole load.
    /// </summary>
    bool m_inited = false;

    public static MetaManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new MetaManager();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// With reload false, returns at once after a completed load; with reload true, all twenty-one
    /// tables are read again.
    /// </summary>
    public void Init(bool reload = false)
    {
        if (m_inited == true && reload == false)
        {
            return;
        }

        // StreamingAssetsManager turns each name relative to the streaming assets folder into the
        // path handed to Reload.
        FaqContentMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/FaqContent.txt"));
        FaqTypeMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/FaqType.txt"));
        FurnitureBrandMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/FurnitureBrand.txt"));
        FurnitureClassMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/FurnitureClass.txt"));
        FurnitureMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/Furniture.txt"));
        FurnitureNameMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/FurnitureName.txt"));
        FurnitureTypeMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/FurnitureType.txt"));
        LevelPrizeMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/LevelPrize.txt"));
        MissionContentMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/MissionContent.txt"));
        MissionMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/Mission.txt"));
        MissionPrizeMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/MissionPrize.txt"));
        MissionSeriesMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/MissionSeries.txt"));
        MissionTargetMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/MissionTarget.txt"));
        MissionTypeMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/MissionType.txt"));
        NoticeSignMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/NoticeSign.txt"));
        ShopConvertMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/ShopConvert.txt"));
        ShopRechargeMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/ShopRecharge.txt"));
        TextContentMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/TextContent.txt"));
        TypeIconMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/TypeIcon.txt"));
        UtilsConfigMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/UtilsConfig.txt"));
        VotePrizeMeta.Reload(StreamingAssetsManager.GetAssetFilePath("Meta/VotePrize.txt"));

        m_inited = true;
    }
}
