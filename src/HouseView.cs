/*
 * Runs a mission screen where the player furnishes a 3D house shown through a render texture. Init
 * takes the house from a scene root or downloads it as an asset bundle, and InitOnHouseReady then
 * finds the house's canvas overlay and FurnitureSlot children. It builds one Slot record per slot
 * index, linking the slot, its bubble and label, and its type-icon data. Choosing a slot and then
 * an item starts a per-slot coroutine that downloads and instantiates the furniture.
 * UpdateFurniturePlace, UpdateView and UpdateMissionProgress then place it, render it and score
 * it. The house camera stays disabled and is only rendered by hand in UpdateView, and OnDisable
 * tears all of this down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HouseView : MonoBehaviour
{
    /// <summary>
    /// Per-slot state, stored in m_slot under the FurnitureSlot's m_index. m_furnitureMeta is set
    /// as soon as a load starts, but m_furniture is set only once the bundle has been instantiated.
    /// So a meta with no object means the item is still loading.
    /// </summary>
    private class Slot
    {
        public HouseViewBubble m_bubble;
        public HouseViewLabel m_label;
        public FurnitureSlot m_slot;
        public GameObject m_furniture;
        public TypeIconMeta.TypeIconSlot m_slotMeta;
        public FurnitureMeta m_furnitureMeta;
        /// <summary>
        /// The download in flight for this slot; it is disposed and nulled when the load ends.
        /// </summary>
        public WWW m_www;
        /// <summary>
        /// The running loadBuddleCo for this slot. SelectFurniture stops it before starting
        /// another, so each slot has at most one load.
        /// </summary>
        public Coroutine m_coroutine;
        /// <summary>
        /// Set when the item was chosen while its available count was zero or less. It decides
        /// whether the slot's label is shown.
        /// </summary>
        public bool m_needPurchase;
    }

    /// <summary>
    /// Prefix that is joined with FurnitureMeta.Furniture3D to form the bundle URL. The asset
    /// inside the bundle is loaded under that same Furniture3D name.
    /// </summary>
    [SerializeField]
    public string m_FurnitureURL;
    [SerializeField]
    public string m_FurniturePicURL;
    [SerializeField]
    public string m_HouseURL;
    /// <summary>
    /// When greater than zero, Start opens this mission by itself, with no finish callback.
    /// </summary>
    [SerializeField]
    public int m_TestMissionId;
    /// <summary>
    /// Chooses between a cached download (LoadFromCacheOrDownload, version 0) and a plain uncached
    /// WWW for furniture bundles.
    /// </summary>
    [SerializeField]
    public bool m_FurnitureCache;
    /// <summary>
    /// When set, the house already exists in the scene and Init skips the download.
    /// </summary>
    [SerializeField]
    public Transform m_HouseRoot;
    [SerializeField]
    public RawImage m_HouseViewImage;
    [SerializeField]
    public Text m_MissionInfo;
    [SerializeField]
    public Text m_MissionProgress;
    [SerializeField]
    public GameObject m_ButtonFinish;
    [SerializeField]
    public GameObject m_FurnitureList;
    [SerializeField]
    public FurnitureList m_FurnitureListOwned;
    [SerializeField]
    public FurnitureList m_FurnitureListShop;
    [SerializeField]
    public TagList m_TagList;
    [SerializeField]
    public GameObject m_ButtonShow;
    [SerializeField]
    public GameObject m_DescProgress;
    [SerializeField]
    public LayoutElement m_DescProgressHead;
    [SerializeField]
    public LayoutElement m_DescProgressBottom;
    /// <summary>
    /// Index-aligned with the mission's conditions. Separator i-1 belongs in front of description
    /// i, so the first description has none.
    /// </summary>
    [SerializeField]
    public ConditionDesc[] m_ConditionDesc;
    [SerializeField]
    public GameObject[] m_ConditionSeparator;
    [SerializeField]
    public GameObject m_ButtonEnterBottom;

    private WWW m_houseWWW;
    private Coroutine m_houseCoroutine;
    /// <summary>
    /// The house instantiated from a downloaded bundle; InitOnHouseReady prefers it over
    /// m_HouseRoot.
    /// </summary>
    private GameObject m_houseObject;
    /// <summary>
    /// The container of the house's bubbles, moved under m_HouseViewImage so the bubbles lie over
    /// the rendered picture.
    /// </summary>
    private RectTransform m_houseUI;
    /// <summary>
    /// The active FurnitureSlot children of the house root, in child order; UpdateFurniturePlace
    /// walks this array.
    /// </summary>
    private FurnitureSlot[] m_furnitureSlot;
    /// <summary>
    /// Slots by m_index. Dictionary.Add throws on a repeated index, so each FurnitureSlot needs a
    /// distinct m_index.
    /// </summary>
    private Dictionary<int, Slot> m_slot;

    private MissionMeta m_missionMeta;
    private Coroutine m_loadFurnitureIconCo;
    public Camera m_camera { get; private set; }
    /// <summary>
    /// How many placed items match each condition, as last computed by UpdateMissionProgress and
    /// handed to MissionPlayDetail.
    /// </summary>
    private int[] m_conditionCount;
    private bool m_conditionFinish;
    private bool m_requireSlotFinish;
    /// <summary>
    /// For each id that SelectFurniture has recounted: player inventory minus the number of slots
    /// holding that id. This can be negative.
    /// </summary>
    private Dictionary<int, int> m_furnitureCount;
    /// <summary>
    /// Created once and kept across Init calls and OnDisable. Its size comes from the image's
    /// LayoutElement.
    /// </summary>
    private RenderTexture m_rt;

    void Start()
    {
        if (m_TestMissionId > 0)
        {
            Init(m_TestMissionId, null);
        }
    }
    /// <summary>
    /// Stops every coroutine on this component, including furniture loads, and disposes their
    /// downloads. It destroys the downloaded house and every instantiated item, then clears the
    /// slot tables so a later Init rebuilds them.
    /// </summary>
    void OnDisable()
    {
        this.StopAllCoroutines();
        m_houseCoroutine = null;
        if (m_houseWWW != null)
        {
            m_houseWWW.Dispose();
            m_houseWWW = null;
        }
        if (m_houseObject != null)
        {
            Destroy(m_houseObject);
            m_houseObject = null;
        }
        if (m_houseUI != null)
        {
            // The scene house keeps its overlay: it goes back under its canvas, shown as the scene
            // has it, for the next Init to find.
            if (m_HouseRoot != null)
            {
                // The true argument also searches inactive objects, which is needed because
                // InitOnHouseReady deactivated this canvas.
                var canvas = m_HouseRoot.GetComponentInChildren<Canvas>(true);
                m_houseUI.SetParent(canvas.transform);
                canvas.gameObject.SetActive(true);
            }
            else
                Destroy(m_houseUI.gameObject);
            m_houseUI = null;
        }
        m_furnitureSlot = null;
        if (m_slot != null)
        {
            foreach (var slot in m_slot.Values)
            {
                if (slot.m_furniture != null)
                {
                    Destroy(slot.m_furniture);
                }
                if (slot.m_www != null)
                {
                    slot.m_www.Dispose();
                }
            }
            m_slot = null;
        }
        m_missionMeta = null;
        m_loadFurnitureIconCo = null;
        m_HouseViewImage.texture = null;
    }
    /// <summary>
    /// Hides the lists, binds the mission and resets the counters. m_missionMeta must be set before
    /// loadHouseCo runs, because it reads MissionScene. finishCallback fires once the house is
    /// ready, either straight away or at the end of the download, and it fires even when the
    /// download yields no house.
    /// </summary>
    public void Init(int missionId, UnityEngine.Events.UnityAction finishCallback)
    {
        m_TagList.m_view = this;
        m_TagList.gameObject.SetActive(false);
        m_TagList.m_TagSelector.SetActive(false);
        m_FurnitureList.SetActive(false);

        m_missionMeta = MissionMeta.Get(missionId);
        // One matched count per mission condition, filled in by UpdateMissionProgress.
        m_conditionCount = new int[m_missionMeta.Condition.Length];
        m_furnitureCount = new Dictionary<int, int>();
        // Stops an earlier house load so two coroutines do not share m_houseWWW.
        if (m_houseCoroutine != null)
        {
            this.StopCoroutine(m_houseCoroutine);
        }
        if (m_HouseRoot == null)
        {
            m_houseCoroutine = this.StartCoroutine(loadHouseCo(finishCallback));
        }
        else
        {
            InitOnHouseReady();
            if (finishCallback != null)
            {
                finishCallback();
            }
        }
    }

    /// <summary>
    /// Scans only the direct children of the house root. The first Canvas child that holds a
    /// HouseViewBubble provides the overlay, and it is hidden. Active children with a FurnitureSlot
    /// become slots, and inactive children are skipped. If no bubble is found it returns before
    /// m_slot is built, leaving the camera and render texture untouched.
    /// </summary>
    void InitOnHouseReady()
    {
        var mainUI = GetComponentInParent<MainUI>();
        mainUI.ShowTabBar(false);

        Transform houseRoot = m_houseObject != null ? m_houseObject.transform : m_HouseRoot;
        if (houseRoot == null)
        {
            return;
        }
        m_MissionInfo.text = MissionContentMeta.Get(m_missionMeta.MissionBriefId).TextContent;

        m_houseUI = null;
        var slots = new List<FurnitureSlot>();
        for (int ix = 0, sz = houseRoot.childCount; ix < sz; ++ix)
        {
            var child = houseRoot.GetChild(ix);
            // A canvas without a bubble is also hidden, and the search continues. Once the overlay
            // is found, later canvases are treated like any other child.
            if (m_houseUI == null && child.GetComponent<Canvas>() != null)
            {
                var bubble = child.GetComponentInChildren<HouseViewBubble>();
                if (bubble != null)
                {
                    // The bubble's parent, not the canvas, is what gets moved; the canvas itself
                    // stays hidden in the house.
                    m_houseUI = bubble.transform.parent as RectTransform;
                }
                child.gameObject.SetActive(false);
            }
            else if (child.gameObject.activeSelf)
            {
                var slot = child.GetComponent<FurnitureSlot>();
                if (slot != null)
                {
                    slots.Add(slot);
                }
            }
        }
        if (m_houseUI == null)
        {
            return;
        }
        // Places the overlay at the image's origin and hands it to HouseViewImage.
        m_houseUI.SetParent(m_HouseViewImage.transform);
        m_houseUI.anchoredPosition = Vector2.zero;
        m_HouseViewImage.GetComponent<HouseViewImage>().m_HouseUI = m_houseUI;
        m_furnitureSlot = slots.ToArray();
        m_slot = new Dictionary<int, Slot>();

        var typeIconMeta = TypeIconMeta.Get(m_missionMeta.MissionId);

        foreach (var slot in m_furnitureSlot)
        {
            Slot s = new Slot();
            s.m_slot = slot;
            // Slot metadata is looked up by mission id and then by slot index, and it supplies
            // PremiseIconId and TypesId.
            s.m_slotMeta = typeIconMeta.GetSlot(slot.m_index);
            m_slot.Add(slot.m_index, s);
        }
        // Only bubbles and labels whose index matches a slot are attached. Others are left alone,
        // and bubbles are initialised only when matched.
        foreach (var bubble in m_houseUI.GetComponentsInChildren<HouseViewBubble>())
        {
            Slot s;
            if (m_slot.TryGetValue(bubble.m_index, out s))
            {
                s.m_bubble = bubble;
                bubble.Init(this, m_missionMeta.MissionId);
            }
        }
        foreach (var label in m_houseUI.GetComponentsInChildren<HouseViewLabel>())
        {
            Slot s;
            if (m_slot.TryGetValue(label.m_index, out s))
            {
                s.m_label = label;
            }
        }
        // The house's own camera is silenced and disabled so that it draws only when UpdateView
        // renders it into m_rt.
        m_camera = houseRoot.GetComponentInChildren<Camera>();
        var listener = m_camera.GetComponent<AudioListener>();
        if (listener != null)
        {
            listener.enabled = false;
        }
        m_camera.enabled = false;
        var le = m_HouseViewImage.GetComponent<LayoutElement>();
        if (m_rt == null)
        {
            // The preferred size is truncated to whole pixels, for example 750.6 becomes 750, and
            // the texture has a 24-bit depth buffer.
            m_rt = new RenderTexture((int)le.preferredWidth, (int)le.preferredHeight, 24);
        }
        m_HouseViewImage.texture = m_rt;
        m_camera.targetTexture = m_rt;

        UpdateView();
        UpdateMissionProgress();
    }
    /// <summary>
    /// Renders a single frame by enabling the camera, calling Render, and disabling it again. The
    /// bubble images are then refreshed.
    /// </summary>
    void UpdateView()
    {
        if (m_camera != null)
        {
            m_camera.enabled = true;
            m_camera.Render();
            m_camera.enabled = false;
        }
        UpdateBuddleImage();
    }

    /// <summary>
    /// Zero means no slot; CurrentFurnitureId and SelectFurniture act only when it is greater than
    /// zero.
    /// </summary>
    public int CurrentSlot { get; private set; }

    /// <summary>
    /// A known index opens both lists, filtered by the types of that slot's bubble. An unknown
    /// index closes them, but CurrentSlot keeps the value either way.
    /// </summary>
    public void SelectSlot(int index)
    {
        Slot slot = null;
        CurrentSlot = index;

        if (m_slot.TryGetValue(index, out slot))
        {
            m_FurnitureList.SetActive(true);
            m_TagList.gameObject.SetActive(true);
            m_TagList.SetTypes(slot.m_bubble.m_type);
            UpdateFurnitureList();
        }
        else
        {
            m_FurnitureList.SetActive(false);
            m_TagList.gameObject.SetActive(false);
            m_TagList.SetTypes(null);
        }
        UpdateBuddleImage();
        UpdateMissionProgress();
    }
    /// <summary>
    /// The owned list asks the tag list for (true, false) and the shop list for (false, true). Both
    /// highlight the current slot's item. Icon loading is then restarted so only one sequence runs.
    /// </summary>
    public void UpdateFurnitureList()
    {
        m_FurnitureListOwned.UpdateList(m_TagList.GetFurnitureMeta(true, false), this);
        m_FurnitureListOwned.UpdateSelected(CurrentFurnitureId);
        m_FurnitureListShop.UpdateList(m_TagList.GetFurnitureMeta(false, true), this);
        m_FurnitureListShop.UpdateSelected(CurrentFurnitureId);
        // 如果已经有加载的协程先取消？
        if (m_loadFurnitureIconCo != null)
        {
            this.StopCoroutine(m_loadFurnitureIconCo);
            m_loadFurnitureIconCo = null;
        }
        m_loadFurnitureIconCo = this.StartCoroutine(LoadFurnitureIcons());
    }
    /// <summary>
    /// Reports the item assigned to the current slot, including one that is still downloading, or 0
    /// if there is none.
    /// </summary>
    public int CurrentFurnitureId
    {
        get
        {
            Slot slot = null;
            if (CurrentSlot > 0 && m_slot.TryGetValue(CurrentSlot, out slot) && slot.m_furnitureMeta != null)
            {
                return slot.m_furnitureMeta.FurnitureId;
            }
            return 0;
        }
    }
    /// <summary>
    /// An id with no meta, such as 0, clears the slot, because loadBuddleCo receives a null meta.
    /// An item too big for the slot is refused before anything changes.
    /// </summary>
    public void SelectFurniture(int furnitureId)
    {
        if (CurrentSlot > 0)
        {
            var meta = FurnitureMeta.Get(furnitureId);
            if (meta != null && !CanFurniturePlaceIn(CurrentSlot, meta))
            {
                // 选中的物件无法放在当前位置
                return;
            }
            Slot slot = null;
            if (m_slot.TryGetValue(CurrentSlot, out slot))
            {
                if (slot.m_coroutine != null)
                {
                    this.StopCoroutine(slot.m_coroutine);
                    slot.m_coroutine = null;
                }
                int oldId = CurrentFurnitureId;
                if (furnitureId > 0)
                {
                    // For example, with an available count of 0 the item is marked as needing
                    // purchase.
                    slot.m_needPurchase = GetFurnitureCount(furnitureId) <= 0;
                }
                else if (slot.m_furnitureMeta != null && !slot.m_needPurchase)
                {
                    foreach (var s in m_slot.Values)
                    {
                        if (s.m_furnitureMeta != null && s.m_furnitureMeta.FurnitureId == slot.m_furnitureMeta.FurnitureId && s.m_needPurchase)
                        {
                            s.m_needPurchase = false;
                            break;
                        }
                    }
                }
                // StartCoroutine runs loadBuddleCo up to its first yield straight away, so
                // slot.m_furnitureMeta already holds the new meta when the recount below runs.
                slot.m_coroutine = this.StartCoroutine(loadBuddleCo(CurrentSlot, meta));

                // Both the item that came and the item that left are counted again.
                foreach (int id in new int[] { furnitureId, oldId })
                {
                    if (id > 0)
                    {
                        // For example, with 2 in inventory and the item in 3 slots, the count
                        // becomes -1. The owned list shows this adjusted count.
                        int count = PlayerData.Instance.GetInventory(id);
                        foreach (var s in m_slot.Values)
                        {
                            if (s.m_furnitureMeta != null && s.m_furnitureMeta.FurnitureId == id)
                            {
                                count -= 1;
                            }
                        }
                        m_furnitureCount[id] = count;
                        m_FurnitureListOwned.UpdateFurnitureCount(id, count);
                    }
                }
            }
        }
        m_FurnitureListOwned.UpdateSelected(furnitureId);
        m_FurnitureListShop.UpdateSelected(furnitureId);
    }
    /// <summary>
    /// Hiding the overlay also hides every placed item in the render, since UpdateFurniturePlace
    /// deactivates furniture while the overlay is inactive. The show button appears only while
    /// furniture is hidden.
    /// </summary>
    public void ShowFurniture(bool show)
    {
        if (show != m_houseUI.gameObject.activeSelf)
        {
            m_houseUI.gameObject.SetActive(show);
            m_ButtonShow.SetActive(!show);
            UpdateFurniturePlace();
            UpdateView();
        }
    }

    /// <summary>
    /// Downloads the house bundle m_HouseURL + MissionScene (cache version 0) and instantiates the
    /// asset of that same name. Any exception while reading the bundle is swallowed and leaves no
    /// house. The download is disposed and the callback called in every case.
    /// </summary>
    IEnumerator loadHouseCo(UnityEngine.Events.UnityAction finishCallback)
    {
        if (m_houseObject != null)
        {
            Destroy(m_houseObject);
            m_houseObject = null;
            m_HouseRoot = null;
        }
        if (m_houseWWW != null)
        {
            m_houseWWW.Dispose();
            m_houseWWW = null;
        }
        string url = m_HouseURL + m_missionMeta.MissionScene;
        // The WWW is kept in a field so OnDisable or a new Init can dispose it mid-download.
        m_houseWWW = WWW.LoadFromCacheOrDownload(url, 0);
        yield return m_houseWWW;
        if (m_houseWWW.isDone)
        {
            GameObject prefab = null;
            try
            {
                prefab = m_houseWWW.assetBundle.LoadAsset<GameObject>(m_missionMeta.MissionScene);
                // Unload(false) frees the bundle but keeps the loaded house prefab.
                m_houseWWW.assetBundle.Unload(false);
            }
            catch { }
            if (prefab != null)
            {
                m_houseObject = GameObject.Instantiate(prefab);

                // AssetBundle 打包的问题我们自己的 shader 丢了，需要根据名称再查找一次
                foreach (var renderer in m_houseObject.GetComponentsInChildren<Renderer>())
                {
                    foreach (var mtl in renderer.materials)
                    {
                        // Shader.Find looks the shader up by the same name among those available
                        // to the player.
                        mtl.shader = Shader.Find(mtl.shader.name);
                    }
                }
                InitOnHouseReady();
            }
        }
        m_houseWWW.Dispose();
        m_houseWWW = null;
        m_houseCoroutine = null;

        if (finishCallback != null)
        {
            finishCallback();
        }
    }

    // 加载并摆放物件
    IEnumerator loadBuddleCo(int slotIndex, FurnitureMeta meta)
    {
        Slot slot = null;
        if (!m_slot.TryGetValue(slotIndex, out slot))
        {
            yield break;
        }
        if (slot.m_furniture != null)
        {
            // Destroy takes effect later in the frame; deactivating first keeps the old item out
            // of the render made below.
            slot.m_furniture.SetActive(false);
            GameObject.Destroy(slot.m_furniture);
            slot.m_furniture = null;
        }
        slot.m_furnitureMeta = meta;

        if (meta == null)
        {
            UpdateFurniturePlace();
            UpdateView();
            UpdateMissionProgress();
            yield break;
        }

        if (slot.m_www != null)
        {
            slot.m_www.Dispose();
            slot.m_www = null;
        }
        if (m_FurnitureCache)
        {
            slot.m_www = WWW.LoadFromCacheOrDownload(m_FurnitureURL + meta.Furniture3D, 0);
        }
        else
        {
            slot.m_www = new WWW(m_FurnitureURL + meta.Furniture3D);
        }
        // Renders with the old item gone. UpdateBuddleImage then sees a meta without an object and
        // shows the bubble as loading.
        UpdateView();

        slot.m_bubble.gameObject.SetActive(true);
        yield return slot.m_www;
        if (slot.m_www.isDone)
        {
            GameObject prefab = null;
            try
            {
                prefab = slot.m_www.assetBundle.LoadAsset<GameObject>(meta.Furniture3D);
                // Unload(false) keeps the loaded furniture prefab after the bundle is released.
                slot.m_www.assetBundle.Unload(false);
            }
            catch { }
            if (prefab != null)
            {
                GameObject obj = Instantiate(prefab);
                slot.m_furniture = obj;
                obj.AddComponent<FurnitureObject>().init(slotIndex, meta.FurnitureId);
                UpdateFurniturePlace();
                UpdateView();
                UpdateMissionProgress();
            }
        }
        // Reached whether or not a prefab came out, so the download and coroutine handle are
        // always released.
        slot.m_www.Dispose();
        slot.m_www = null;
        slot.m_coroutine = null;
    }

    // 加载icon
    IEnumerator LoadFurnitureIcons()
    {
        var enumerator = m_FurnitureListOwned.LoadFurnitureIcons();
        while (enumerator.MoveNext())
        {
            yield return enumerator.Current;
        }

        var enumeratorShop = m_FurnitureListShop.LoadFurnitureIcons();
        while (enumeratorShop.MoveNext())
        {
            yield return enumeratorShop.Current;
        }

        m_loadFurnitureIconCo = null;
    }

    /// <summary>
    /// 判定某物件能否摆放在某个index位置（该位置是否足够容下该物件）
    /// </summary>
    public bool CanFurniturePlaceIn(int slotIndex, FurnitureMeta meta)
    {
        Slot slot = null;
        if (!m_slot.TryGetValue(slotIndex, out slot))
        {
            return false;
        }

        return meta.FurnitureSize.x <= slot.m_slot.m_width && meta.FurnitureSize.z <= slot.m_slot.m_length;
    }

    /// <summary>
    /// First moves each bubble and label of a stacked slot onto the top of the item beneath it. It
    /// then places each loaded item: on its premise item, at the slot origin for Center, or pushed
    /// to an edge or corner by box casts. Last, it sets bubble and label visibility.
    /// </summary>
    private void UpdateFurniturePlace()
    {
        for (int i = 0; i < m_furnitureSlot.Length; ++i)
        {
            int slotIndex = m_furnitureSlot[i].m_index;
            Slot slot = null;
            m_slot.TryGetValue(slotIndex, out slot);
            Slot parentSlot = null;
            // PremiseIconId names another slot index that this slot stands on.
            if (slot.m_slotMeta.PremiseIconId > 0)
            {
                m_slot.TryGetValue(slot.m_slotMeta.PremiseIconId, out parentSlot);
                if (parentSlot != null && parentSlot.m_furniture != null)
                {
                    // The top of the item beneath is its position raised by its height,
                    // FurnitureSize.y.
                    Vector3 furniturePos = parentSlot.m_furniture.transform.position
                            + new Vector3(0, parentSlot.m_furnitureMeta.FurnitureSize.y, 0);
                    slot.m_bubble.adjustBasePosition(m_furnitureSlot[i].transform.position, furniturePos, m_camera);
                    if (slot.m_label != null)
                    {
                        slot.m_label.adjustBasePosition(m_furnitureSlot[i].transform.position, furniturePos, m_camera);
                    }
                }
                else
                {
                    slot.m_bubble.resetBasePosition();
                    if (slot.m_label != null)
                    {
                        slot.m_label.resetBasePosition();
                    }
                }
            }

            if (slot.m_furniture == null)
            {
                continue;
            }
            slot.m_furniture.SetActive(true);

            Quaternion slotRotation = m_furnitureSlot[i].transform.rotation;
            Vector3 slotStart = m_furnitureSlot[i].transform.position;

            // A stacked item stays hidden while the slot beneath it is empty.
            if (parentSlot != null)
            {
                if (parentSlot.m_furniture != null)
                {
                    slot.m_furniture.transform.position = parentSlot.m_furniture.transform.position
                            + new Vector3(0, parentSlot.m_furnitureMeta.FurnitureSize.y, 0);
                    slot.m_furniture.SetActive(true);
                }
                else
                {
                    slot.m_furniture.SetActive(false);
                }
            }
            else if (m_furnitureSlot[i].m_align == FurnitureSlot.EAlignment.Center)
            {
                // Only Center placement copies the slot's rotation onto the item.
                slot.m_furniture.transform.position = slotStart;
                slot.m_furniture.transform.rotation = slotRotation;
            }
            else
            {
                // 计算边界限制

                Vector3 center = new Vector3(0.0f, slot.m_furnitureMeta.FurnitureSize.y * 0.5f, 0.0f);
                Vector3 box = slot.m_furnitureMeta.FurnitureSize * 0.5f;
                // For example, a half-height of 0.5 becomes 0.49; a half-height of 0.01 or less is
                // left as it is.
                if (box.y > 0.01f)
                {
                    box.y = box.y - 0.01f;
                }

                Vector3 rayStart = Vector3.zero;
                // The distance from the slot centre to where the item's centre touches the right
                // edge. For a width of 2 and an item 0.8 wide this is 1 - 0.4 = 0.6.
                var rightOffset = m_furnitureSlot[i].transform.right * (m_furnitureSlot[i].m_width * 0.5f - box.x);
                var forwardOffset = m_furnitureSlot[i].transform.forward * (m_furnitureSlot[i].m_length * 0.5f - box.z);
                // The alignment picks which edge or corner to aim at. Any other value leaves
                // rayStart at zero, and then the item is not moved.
                switch (m_furnitureSlot[i].m_align)
                {
                    case FurnitureSlot.EAlignment.Right:
                        rayStart = rightOffset;
                        break;
                    case FurnitureSlot.EAlignment.RightFront:
                        rayStart = rightOffset + forwardOffset;
                        break;
                    case FurnitureSlot.EAlignment.Front:
                        rayStart = forwardOffset;
                        break;
                    case FurnitureSlot.EAlignment.LeftFront:
                        rayStart = -rightOffset + forwardOffset;
                        break;
                    case FurnitureSlot.EAlignment.Left:
                        rayStart = -rightOffset;
                        break;
                    case FurnitureSlot.EAlignment.LeftBack:
                        rayStart = -rightOffset - forwardOffset;
                        break;
                    case FurnitureSlot.EAlignment.Back:
                        rayStart = -forwardOffset;
                        break;
                    case FurnitureSlot.EAlignment.RightBack:
                        rayStart = rightOffset - forwardOffset;
                        break;
                    default:
                        break;
                }

                float rayLength = rayStart.magnitude;
                if (rayLength > Mathf.Epsilon)
                {
                    var rayDirection = rayStart / rayLength;
                    RaycastHit hitInfo;
                    Vector3 boxCenter = slotStart + center;
                    // Casts the box backwards, away from the target edge, from the slot centre.
                    // The start point moves back by the free distance, or by the full offset if
                    // nothing is hit, and the cast length grows by the same amount. For an offset
                    // of 0.6 with nothing behind, the box moves back 0.6 and the length becomes
                    // 1.2.
                    if (Physics.BoxCast(boxCenter, box, -rayDirection, out hitInfo, slotRotation, rayLength))
                    {
                        boxCenter -= rayDirection * hitInfo.distance;
                        rayLength += hitInfo.distance;
                    }
                    else
                    {
                        boxCenter -= rayStart;
                        rayLength += rayLength;
                    }

                    // Sweeps from that start point toward the target edge and rests the item where
                    // the box first hits. Subtracting center turns the box centre back into a base
                    // position. If nothing is hit, the item sits at the flush position slotStart +
                    // rayStart.
                    if (Physics.BoxCast(boxCenter, box, rayDirection, out hitInfo, slotRotation, rayLength))
                    {
                        slot.m_furniture.transform.position = boxCenter + rayDirection * hitInfo.distance - center;
                    }
                    else
                    {
                        slot.m_furniture.transform.position = slotStart + rayStart;
                    }
                }
            }
        }
        foreach (var slot in m_slot.Values)
        {
            if (slot.m_bubble != null)
            {
                // A bubble shows while its slot is empty or its item is hidden. A label shows only
                // for a placed item that still needs purchase.
                slot.m_bubble.gameObject.SetActive(slot.m_furniture == null || !slot.m_furniture.activeSelf);
                if (slot.m_label != null)
                {
                    slot.m_label.gameObject.SetActive(slot.m_furniture != null && slot.m_needPurchase);
                }
            }
        }
        if (!m_houseUI.gameObject.activeSelf)
        {
            foreach (var slot in m_slot.Values)
            {
                if (slot.m_furniture != null)
                {
                    slot.m_furniture.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Each bubble is told whether it is selected, whether the slot it stands on holds an item, and
    /// whether its own item is still loading.
    /// </summary>
    private void UpdateBuddleImage()
    {
        foreach (var slot in m_slot.Values)
        {
            if (slot.m_bubble != null)
            {
                bool premisePlaced = false;
                if (slot.m_slotMeta.PremiseIconId > 0)
                {
                    Slot parentSlot = null;
                    m_slot.TryGetValue(slot.m_slotMeta.PremiseIconId, out parentSlot);
                    if (parentSlot != null && parentSlot.m_furniture != null)
                    {
                        premisePlaced = true;
                    }
                }
                slot.m_bubble.UpdateImage(slot.m_bubble.m_index == CurrentSlot, premisePlaced, slot.m_furnitureMeta != null && slot.m_furniture == null);
            }
            if (slot.m_label != null)
            {
                bool show = slot.m_furniture != null && slot.m_needPurchase;
                slot.m_label.gameObject.SetActive(show);
                if (show)
                {
                    slot.m_label.UpdateImage(slot.m_label.m_index == CurrentSlot);
                }
            }
        }
    }
    /// <summary>
    /// Counts the conditions in use, meaning those whose first id is above zero. Each condition is
    /// met when at least ConditionNum placed items match all its ids. The finish button also needs
    /// every non-optional slot filled. With three conditions, one unused and both others met, the
    /// text reads "2/2".
    /// </summary>
    private void UpdateMissionProgress()
    {
        if (m_missionMeta == null)
        {
            return;
        }

        int reachedConditionCount = 0;
        int requireConditionCount = 0;
        for (int i = 0; i < m_missionMeta.Condition.Length; ++i)
        {
            // Unused conditions, whose id list is the table's 0, do not count toward the required
            // total.
            if (m_missionMeta.Condition[i].ConditionId[0] > 0)
            {
                requireConditionCount++;
            }
        }

        for (int i = 0; i < m_ConditionDesc.Length; ++i)
        {
            // Descriptions beyond the mission's conditions, or for unused conditions, are hidden
            // together with the separator in front of them.
            if (i < m_missionMeta.Condition.Length && m_missionMeta.Condition[i].ConditionId[0] > 0)
            {
                m_ConditionDesc[i].gameObject.SetActive(true);
                if (i > 0 && i <= m_ConditionSeparator.Length)
                {
                    m_ConditionSeparator[i - 1].SetActive(true);
                }

                int count = 0;
                foreach (var slot in m_slot.Values)
                {
                    // Only items that have finished loading are counted; a meta still downloading
                    // does not match.
                    if (slot.m_furniture != null)
                    {
                        bool good = true;
                        // A placed item meets a condition only if every id matches its type or
                        // brand or appears in its colour, material or pattern lists.
                        for (int j = 0; j < m_missionMeta.Condition[i].ConditionId.Length; ++j)
                        {
                            int tagId = m_missionMeta.Condition[i].ConditionId[j];
                            if (slot.m_furnitureMeta.FurnitureTypeId == tagId
                                || slot.m_furnitureMeta.FurnitureBrandId == tagId
                                || System.Array.IndexOf(slot.m_furnitureMeta.FurnitureColorId, tagId) >= 0
                                || System.Array.IndexOf(slot.m_furnitureMeta.FurnitureMaterialId, tagId) >= 0
                                || System.Array.IndexOf(slot.m_furnitureMeta.FurniturePatternId, tagId) >= 0)
                            {
                                // ok
                            }
                            else
                            {
                                good = false;
                                break;
                            }
                        }
                        if (good)
                        {
                            count++;
                        }
                    }
                }
                m_ConditionDesc[i].UpdateCondition(m_missionMeta.Condition[i].ConditionId, count, m_missionMeta.Condition[i].ConditionNum);
                m_conditionCount[i] = count;
                if (count >= m_missionMeta.Condition[i].ConditionNum)
                {
                    reachedConditionCount++;
                }
            }
            else
            {
                m_ConditionDesc[i].gameObject.SetActive(false);
                if (i > 0 && i <= m_ConditionSeparator.Length)
                {
                    m_ConditionSeparator[i - 1].SetActive(false);
                }
            }
        }
        // With no conditions in use, 0 >= 0 makes this true.
        m_conditionFinish = reachedConditionCount >= requireConditionCount;

        m_requireSlotFinish = true;
        foreach (var slot in m_slot.Values)
        {
            // Whether a slot is optional is decided from its index alone.
            if (!TypeIconMeta.IsSlotOptinal(slot.m_slot.m_index) && slot.m_furniture == null)
            {
                m_requireSlotFinish = false;
                break;
            }
        }

        m_MissionProgress.text = string.Format("{0}/{1}", reachedConditionCount, requireConditionCount);
        m_ButtonFinish.SetActive(m_conditionFinish && m_requireSlotFinish);

        m_DescProgress.SetActive(requireConditionCount > 0);
        // Once every condition in use is met, the panel uses the shorter heights 95 and 60 instead
        // of 140 and 120, and the enter-bottom button appears.
        m_DescProgressHead.preferredHeight = reachedConditionCount >= requireConditionCount ? 95 : 140;
        m_DescProgressBottom.preferredHeight = reachedConditionCount >= requireConditionCount ? 60 : 120;
        m_ButtonEnterBottom.SetActive(reachedConditionCount >= requireConditionCount);
    }

    /// <summary>
    /// Sums PriceDiamond1 + PriceDollar1 over loaded items and passes the total, the mission and
    /// the live render texture to the completion panel.
    /// </summary>
    public void FinishMission()
    {
        // 算物件总价
        float price = 0f;
        foreach (var slot in m_slot.Values)
        {
            if (slot.m_furniture != null && slot.m_furnitureMeta != null)
            {
                price += slot.m_furnitureMeta.PriceDiamond1 + slot.m_furnitureMeta.PriceDollar1;
            }
        }

        var mainUI = GetComponentInParent<MainUI>();

        // 打开完成页面
        mainUI.ShowPopupPanel<DesignEnteredPanel>().Init(m_missionMeta.MissionId, m_rt, price);
    }

    /// <summary>
    /// Makes m_rt the active render target so ReadPixels copies the whole frame into a new texture.
    /// It restores the target to null and then encodes the pixels as JPEG bytes.
    /// </summary>
    public void SaveHouseImage()
    {
        RenderTexture.active = m_rt;
        var tex = new Texture2D(m_rt.width, m_rt.height);
        tex.ReadPixels(new Rect(0, 0, m_rt.width, m_rt.height), 0, 0);

        RenderTexture.active = null;

        var data = tex.EncodeToJPG();
    }

    /// <summary>
    /// An index outside the mission's conditions does nothing. The first id above 600 picks the
    /// lowest-index slot whose TypesId contains it; with no such id, the lowest-index slot is used.
    /// That slot is selected and the ids below 600 become class tags.
    /// </summary>
    public void SelectMissionCondition(int index)
    {
        if (m_missionMeta == null || index < 0 || index >= m_missionMeta.Condition.Length)
        {
            return;
        }
        var condition = m_missionMeta.Condition[index];

        int houseViewTag = 0;
        for (int j = 0; j < condition.ConditionId.Length; ++j)
        {
            if (condition.ConditionId[j] > 600)
            {
                houseViewTag = condition.ConditionId[j];
                break;
            }
        }
        Slot slot = null;

        foreach (var s in m_slot.Values)
        {
            // Only a slot that also passes the type test replaces the current choice, so the
            // result is the lowest index among matching slots. If none match, nothing is selected.
            if (slot == null || s.m_slot.m_index < slot.m_slot.m_index)
            {
                if (houseViewTag <= 0 || System.Array.IndexOf(s.m_slotMeta.TypesId, houseViewTag) >= 0)
                {
                    slot = s;
                }
            }
        }

        if (slot != null)
        {
            SelectSlot(slot.m_slot.m_index);
            m_TagList.ClearClassTag();
            for (int j = 0; j < condition.ConditionId.Length; ++j)
            {
                if (condition.ConditionId[j] < 600)
                {
                    m_TagList.AddClassTag(condition.ConditionId[j]);
                }
            }
        }
    }

    public void ShowMissionDetail()
    {
        bool dollorFlagNice = false;
        bool diamondFlagNice = false;

        // The counts and flags are those from the last UpdateMissionProgress. The two price flags
        // are passed as false.
        GetComponentInParent<MainUI>().ShowPopupPanel<MissionPlayDetail>().Init(this, m_missionMeta.MissionId, m_conditionCount, m_conditionFinish, m_requireSlotFinish, dollorFlagNice, diamondFlagNice);
    }

    /// <summary>
    /// Gives the adjusted count once SelectFurniture has recounted this id. Before that it gives
    /// plain inventory, which ignores items already placed.
    /// </summary>
    public int GetFurnitureCount(int id)
    {
        int count;
        if (m_furnitureCount.TryGetValue(id, out count))
        {
            return count;
        }
        return PlayerData.Instance.GetInventory(id);
    }
}
