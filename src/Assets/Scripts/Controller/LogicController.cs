/*
 * Runs the farm scene: it fills three field grids with animals, handles taps on grown animals, and
 * animates the harvested products to a truck or a house and then on to the warehouse button. Start
 * calls GameInit, which either builds all three fields at level 1 or rebuilds saved animals, and
 * CreateFullField keeps each grid at the level's total_material count. OnTouch checks an animal,
 * applies item and event bonuses, stores the food through DataLogic.AddFood, refills the field and
 * sends the object flying. The m_Agri list is the shared record of live products; it feeds the
 * tutorial checks, instant growth and GetAgriInfoList. meatCount and lastMeat track truck-bound
 * harvests until they arrive, and every finished object goes back through
 * DestroyMeAndAnimThenCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Scene-wide controller reached through the static Instance; it also serves as the ITouch receiver
/// for tapped products.
/// </summary>
public class LogicController : MonoBehaviour, ITouch {
    #region constants
    /// <summary>
    /// Length of the path tween to the warehouse button; GetFoodTruck and GetFoodHouse fire
    /// TIME_FOOD_FLY - TIME_FOOD_FLY_DELTA = 1.3 seconds after it starts, before the path ends.
    /// </summary>
    private const float	TIME_FOOD_FLY		= 2.3f;
    private const float	TIME_FOOD_FLY_FROM_TRUCK = 2.3f;
    private const float TIME_FOOD_FLY_DELTA = 1.0f;
	#endregion

    #region variables
    public static int[] m_FoodsFlyToHouse = { 4,5 };

    /// <summary>
    /// Food ids whose harvest loads onto the truck; OnTouch and CheckGetAllMeat scan it linearly,
    /// and any other id flies to the house.
    /// </summary>
    public static int[] m_FoodsFlyToTruck = { 1,2,3 };

    [HideInInspector]
    public bool IsLoadDone = false;

    [SerializeField]
    private Transform			m_FlyingContainer;			// this is a cached container

    [SerializeField]
    private CacheManager		m_CacheCtrl;

    [SerializeField]
    private EffectController	m_EffectMatCtrl;

    [SerializeField]
    private EffectController    m_EffectCtrl;

    [SerializeField]
    private Camera              m_Camera;

    [SerializeField]
    private UIPanel				m_Panel;

    [SerializeField]
    private GameObject          m_PlusCoinPrefab;

    [SerializeField]
    private Transform			m_BasketContainer;          //cache

    /// <summary>
    /// The truck route uses entries 0 and 1, and the house route uses entries 2 and 1.
    /// </summary>
    [SerializeField]
    private Transform[]         m_Point;                    //point p0,p1,p2

    [SerializeField]
    private Transform           m_WarehousePoint;

    [SerializeField]
    private Transform[]			m_FieldLimitPoints;			// limit positions for MOB

    /// <summary>
    /// Indexed by fieldId-1, so field ids 1..3 map to 0..2; both remain-time methods loop over
    /// exactly three grids.
    /// </summary>
    [SerializeField]
    private GridAuto[]			m_Grids;

    [SerializeField]
    private LevelDesignController[]	m_LevelDesign;			// 3 field level design, 1a, 1b, 1c

    /// <summary>
    /// Live products: they are added in both Create*AgriProduct methods and removed on harvest and
    /// in DestroyMeAndAnimThenCache.
    /// </summary>
    [SerializeField]
    private List<AgriProduct>	m_Agri;						// food and material

    [SerializeField]
    private SpecialItemView[] specItemsView;

    [SerializeField]
    private BonusController bonusController;

    [SerializeField]
    private NewsController newsController;                    // news header label

    [SerializeField]
    private List<Material> materialList;

    /// <summary>
    /// Assigned in Awake, so the most recent instance to wake replaces any earlier one.
    /// </summary>
    private static LogicController	_instance = null;

    private float           m_Time;

    /// <summary>
    /// Holds the truck-bound object harvested when no adult truck-bound animal was left;
    /// GetMatTruck advances the truck's state once when this object arrives.
    /// </summary>
    private GameObject lastMeat = null;

    /// <summary>
    /// Goes up by one for each truck-bound harvest and down by one in GetFoodTruck, and is reset in
    /// GameInit and OnFinishHidePanel; a positive value when the panel hides shows the warehouse
    /// notice.
    /// </summary>
    private int meatCount = 0;

    #endregion

    public static LogicController Instance {
        get {
            return _instance;
        }
    }

    #region MonoBehaviour functions

    void Awake() {
        // Set in Awake rather than Start so that other objects' Start code can already reach
        // Instance.
        _instance = this;

        if (m_CacheCtrl == null) {
            m_CacheCtrl = Global.gameCacheCtrl;
        }
    }

    /// <summary>
    /// Counts OnFinishShowPanel calls; the first one is skipped because WorkerInit has already
    /// initialised the workers.
    /// </summary>
    private int nShow = 0;

    #endregion

    #region public functions

    // Use this for initialization
    IEnumerator Start () {
        // Raises the shield before any field is built; this check tolerates a missing
        // TutorialManager, whereas CheckTutorial assumes one exists.
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsRunningTutorial) {
            SSSceneTopManager.Instance.ShieldOn();
        }
        // Fields must exist before CheckTutorial can start a tutorial step that refers to them.
        GameInit();
        CheckTutorial();
        yield return null;
	}

    private void CheckTutorial() {
        // The tutorial step starts only if GamePanelController has already finished loading.
        if (TutorialManager.Instance.IsRunningTutorial) {
            IsLoadDone = true;
            SSSceneTopManager.Instance.ShieldOn();
            GamePanelController gp = GamePanelController.Instance;
            if (gp != null && gp.IsLoadDone) {
                StartCoroutine(PlayTutorial());
            }
        }
    }


    IEnumerator PlayTutorial() {
        // Waits one frame so that NextState runs after the rest of this frame's start-up code.
        yield return null;
        TutorialManager.Instance.NextState();
    }

    private void GameInit() {
        meatCount = 0;
        Dictionary<int, AgriProductInfo> infoList = DataLogic.GetAgriInfoList();

        // An empty saved list means a fresh game, so each of the three fields is built at level 1;
        // otherwise the saved animals are recreated and this path adds no new animals.
        if (infoList.Count == 0) {
            FieldLevelUp(1, 1);
            FieldLevelUp(2, 1);
            FieldLevelUp(3, 1);
        } else {
            // CreateSavedAnimal drops any entry once its field has reached the level's limit.
            foreach (KeyValuePair<int, AgriProductInfo> entry in infoList) {
                AgriProductInfo entryInfo = entry.Value;
                CreateSavedAnimal(entryInfo.fieldId, entryInfo);
            }
        }

        CheckSpecialItems();

        // Worker setup runs one frame later, through a coroutine.
        StartCoroutine(WorkerInit());

        TruckController.Instance.Init();
    }

    public void Refresh() {
    }

    IEnumerator WorkerInit() {
        yield return null;
        WorkerController.Instance.Init();
    }

    int MaxMaterial(int fieldId) {
        // The per-level cap on animals in a field, read from the field's current level data.
        return DataLogic.GetCurrentLevelField(fieldId).total_material;
    }

    /// <summary>
    /// Brings a grid to exactly MaxMaterial animals: with 2 present and a cap of 5 it creates 3;
    /// with 6 present and a cap of 4 it destroys the living products at indices 4 and 5 of the
    /// filtered list.
    /// </summary>
    public void CreateFullField(int fieldId, AgriProduct oldAgri=null) {
        //max materials
        int curNumber = m_Grids[fieldId - 1].CountMaterials();
        int maxMaterial = MaxMaterial(fieldId);
        if (curNumber < maxMaterial) {
            for (int i = curNumber; i < maxMaterial; i++) {
                CreateAnimal(fieldId);
            }
        } else if (curNumber > maxMaterial) {
            //Destroy extra animals
            List<AgriProduct> fieldAgri = m_Grids[fieldId - 1].GetComponentInProducts<AgriProduct>().FindAll(a => a.isLiving);
            for (int i = maxMaterial; i < curNumber; i++) {
                DestroyMeAndAnimThenCache(fieldAgri[i].gameObject);
            }
        }
    }

    AgriProduct CreateAgriProduct(string prefabName, int fieldId) {
        // The instance comes from the cache manager rather than from a fresh Instantiate.
        GameObject	inst = m_CacheCtrl.GetInstanceObject(prefabName);

        DFood m_Food;
        DMaterial m_Mat;
        // DataLogic chooses the next food and material for this field and returns them through out
        // parameters.
        DataLogic.CreateNextFood(fieldId, out m_Food, out m_Mat);

		AgriProduct	agri	= inst.GetComponent<AgriProduct>();

        m_Agri.Add(agri);

		agri.dataFood		= m_Food;
		agri.dataMaterial	= m_Mat;
        // The starting yield comes from the material's quantity; item effects and event bonuses
        // may change it later, at harvest.
        agri.foodQuantity = m_Mat.quantity;

        DLevelWorker currentWorker = DataLogic.GetCurrentLevelWoker(fieldId);
        agri.SetSpeed(currentWorker.grow_speedup_rate);
		// Attaches the young-stage visuals and their tap forwarding to this product.
		GetAnimFromMaterial(m_Mat, ref agri);

		return agri;
	}

    /// <summary>
    /// Rebuilds a product from saved ids through the food and material tables; its caller restores
    /// the quantity, timers and speed.
    /// </summary>
    AgriProduct CreateSavedAgriProduct(string prefabName, int fieldId, AgriProductInfo info) {
        GameObject inst = m_CacheCtrl.GetInstanceObject(prefabName);

        DFood m_Food = DFoodTable.GetFood(info.foodId);
        DMaterial m_Mat = DMaterialTable.GetMaterial(info.materialId);

        AgriProduct agri = inst.GetComponent<AgriProduct>();

        m_Agri.Add(agri);

        agri.dataFood = m_Food;
        agri.dataMaterial = m_Mat;

        GetAnimFromMaterial(m_Mat, ref agri);

        return agri;
    }

	AgriProduct CreateAnimal(int fieldId) {
		AgriProduct agri = CreateAgriProduct("Animal", fieldId);

		// Parents the product under its field's grid and resets its transform there.
		TransUtil.ResetTransform(agri.transform, m_Grids[fieldId - 1].transform);

		((Animal)agri).Init(new Vector3[] { m_FieldLimitPoints [(fieldId - 1)*2].localPosition, m_FieldLimitPoints [(fieldId - 1)*2+1].localPosition });
		// Runs after Animal.Init has received the field bounds.
		agri.Init();
        agri.SetPanel(m_Panel);
        DLevelWorker currentWorker = DataLogic.GetCurrentLevelWoker(fieldId);
        agri.SetSpeed(currentWorker.grow_speedup_rate);

        return agri;
    }

    AgriProduct CreateSavedAnimal(int fieldId, AgriProductInfo info) {
        int maxMat = MaxMaterial(fieldId);
        // Guards against a save that holds more animals than the current level allows; the null
        // return is ignored by GameInit.
        if (m_Grids[fieldId-1].CountMaterials() >= maxMat) {
            return null;
        }

        AgriProduct agri = CreateSavedAgriProduct("Animal", fieldId, info);

        TransUtil.ResetTransform(agri.transform, m_Grids[fieldId - 1].transform);

        ((Animal)agri).Init(new Vector3[] { m_FieldLimitPoints [(fieldId - 1) * 2].localPosition, m_FieldLimitPoints [(fieldId - 1) * 2 + 1].localPosition });

        agri.foodQuantity = info.foodQuantity;
        // Resumes growth from the saved total, start and init times instead of starting it fresh.
        agri.InitContinue(info.originTotalTime, info.startTime, info.initTime);
        DLevelWorker currentWorker = DataLogic.GetCurrentLevelWoker(fieldId);
        agri.SetSpeed(currentWorker.grow_speedup_rate);

        agri.SetPanel(m_Panel);

        return agri;
    }

    /// <summary>
    /// Returns the first entry in materialList whose name matches exactly, or null when none does.
    /// </summary>
    private Material GetMaterialFromName(string name) {
        foreach (Material mat in materialList) {
            if (mat.name == name) {
                return mat;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the anim from material.
    /// This functions sets MOB and MOB_Shadow
    /// </summary>
    /// <param name="mat">Mat.</param>
    void GetAnimFromMaterial(DMaterial mat, ref AgriProduct agri) {
        // The first character of the material id selects the young prefab: id 312, for example,
        // gives the prefab name "301" and the 0.45 scale branch.
        string id = mat.id.ToString();

        string young = id[0] + "01";
        string youngShadow = string.Empty;

        // The shadow prefab name is built from the material's young field plus the suffix "young".
        youngShadow = mat.young + "young";

        GameObject	youngShadowInst	= m_CacheCtrl.GetInstanceObject(youngShadow);
        Animation	youngShadowAnim = youngShadowInst.GetComponent<Animation>();

        GameObject	youngInst	= m_CacheCtrl.GetInstanceObject(young);
        Animation	youngAnim	= youngInst.GetComponent<Animation>();

        // Only the first scale argument passed to SetAnimation varies: 1 for ids starting with 4
        // or 5, 0.45 for ids starting with 3, and 0.6 for all others.
        if ((id[0] == '4') || (id[0] == '5')) {
            agri.SetAnimation(youngShadowAnim, youngAnim, 1f, 1f);
        } else if (id[0] == '3') {
            agri.SetAnimation(youngShadowAnim, youngAnim, 0.45f, 1f);
        } else {
            agri.SetAnimation(youngShadowAnim, youngAnim, 0.6f, 1f);
        }

        agri.SetMainGameObject(youngShadowInst, youngInst);

        // Reg delegate
        UserTriggerDelegate.RegUserTrigger(youngShadowInst, agri.gameObject, "UserTrigger");
        UserTriggerDelegate.RegUserTrigger(youngInst, agri.gameObject, "UserTrigger");

    }

    private void TutorialCheckFullFarm() {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsRunningTutorial) {
            // Counts adults across every live product; once none remain, the current tutorial step
            // is finished and the next one starts.
            int adultCount = 0;
            foreach (AgriProduct a in m_Agri) {
                if (a.isAdult()) {
                    adultCount++;
                }
            }
            if (adultCount == 0) {
                TutorialManager.Instance.SetFinishCurrentAndNextState();
            }
        }
    }

    /// <summary>
    /// Checks whether all grown meat animals have been harvested
    /// </summary>
    /// <returns></returns>
    private bool CheckGetAllMeat() {
        // Returns true when no adult truck-bound animal is left; OnTouch calls it after removing
        // the harvested product, so that product is not counted.
        int adultCount = 0;
        foreach (AgriProduct a in m_Agri) {

            bool isMat = false;
            for (int j =0;j<m_FoodsFlyToTruck.Length;j++) {
                if (a.dataFood.id == m_FoodsFlyToTruck[j]) {
                    isMat = true;
                    break;
                }
            }

            // neu a la 1,2,3
            if (isMat && a.isAdult()) {
                adultCount++;
            }
        }
        if (adultCount == 0) {
            return true;
        }
        return false;
    }
    #endregion

    #region action

    //Interface ITouch
    public void OnTouch(GameObject go, Vector3 delta) {
        // Only objects that have a GrowUp component respond to a tap.
        GrowUp growUp = go.GetComponent<GrowUp>();

        if (growUp == null) {
            return;
        }

        // A growth state below 3 means the animal is not ready yet, so only a message is shown.
        if (growUp.curState < 3) {
            GameUIController.Instance.ShowNoTruckMessage(Localization.instance.Get("wait_grow_animal_touch"));
            return;
        }

        // kiem tra dieu kien
        AgriProduct info = go.GetComponent<AgriProduct>();

        // neu la (1 - 3) 
        bool isMat = false;
        for (int j = 0; j < m_FoodsFlyToTruck.Length; j++) {
            if (info.dataFood.id == m_FoodsFlyToTruck[j]) {
                isMat = true;
                break;
            }
        }

        // The truck-capacity check applies only to truck-bound foods.
        if (isMat) {
            if (!TruckController.Instance.IsCanAddMaterial()) {
                GameUIController.Instance.ShowNoTruckMessage(Localization.instance.Get("wait_truck_animal_touch"));
                return;
            }
        }

        // Keeps the base quantity so it can be restored if the warehouse refuses the food, and so
        // the event bonus can tell whether an item effect raised it.
        int quantity = info.foodQuantity;

        MakeItemEfffet(ref info);

        // With a base of 4, a quantity raised by an item to 8 becomes 12 (three times the base),
        // while an unchanged 4 becomes 8 (twice the base).
        if (EventData.Instance.IsInEvent() && (EventData.Instance.GetEventDoubleFoodId() == info.dataFood.id)) {
            if (info.foodQuantity > quantity) {
                info.foodQuantity = quantity * 3;
            } else {
                info.foodQuantity = quantity * 2;
            }
        }

        int itemId = DataLogic.AddFood(info.dataFood.id, info.foodQuantity);

        // A return of -1 means the warehouse refused the food; the animal keeps its base quantity
        // and stays in the field.
        if (itemId == -1) {
            info.foodQuantity = quantity;
            GamePopup.ShowFullWareHouse();
            return;
        }

        // The growth state is reset only after the food has been stored.
        growUp.curState = 0;

        // Removal comes before the tutorial and meat checks so that they count only the animals
        // that remain.
        m_Agri.Remove(info);

        TutorialCheckFullFarm();         // Check if player has grown and harvest all animals in his farm

        // neu la 1, 2, 3 thi bay vao xe tai
        if (isMat) {
            // This count is balanced by the decrement in GetFoodTruck.
            meatCount++;
        }

        if (isMat && CheckGetAllMeat()) {
            lastMeat = go;
        }


        // The field to refill is taken from the material data.
        int currentLevel = info.dataMaterial.field_id;

        // set is living

        info.isLiving = false;

        if (SoundManager.Instance != null)
        SoundManager.Instance.SE("se_f" + info.dataMaterial.young);
        // Refills the field at once, so a new animal appears while the harvested one is still
        // flying.
        CreateFullField(currentLevel, info);

        // Turning off the collider prevents a second tap during the flight.
        info.EnableCollider(false);

        info.SetMaxDepth();

        info.OnGetFood();

        info.StopAllAnimation();

        // Plays the material effect keyed by the material's young field at the product's position.
        m_EffectMatCtrl.PlayMaterial(info.dataMaterial.young, info.transform);

        //Fly to truck or shaper
        if (isMat) {
            // The truck receives the item's info before the flight, whereas the house receives it
            // only on arrival, in OnFlyToHouseFinish.
            TruckController.Instance.AddMaterial(info.GetInfo());
            FlyToTruck(go);
        } else {
            FlyToHouse(go);
        }


    }

    /// <summary>
    /// Applies every owned item's effect in turn; the product is passed by ref so that each effect
    /// can change it.
    /// </summary>
    public void MakeItemEfffet(ref AgriProduct agriProduct) {
        List<ItemInfo> items = DataLogic.GetItems();

        foreach (ItemInfo i in items) {
            ItemEffect.Apply(i, ref agriProduct);
        }
    }

    private void OnGoWareHouseClick( ) {
        // Does nothing when no SSSceneManager is present.
        if (SSSceneManager.Instance != null) {
            // use scene manager
            SSSceneManager.Instance.ShowSceneLevel0("WareHousePanel",gameObject,"bgm4",null);
        }
    }


    /// <summary>
    /// Retrieves the total materials.
    /// </summary>
    /// <returns>The total materials.</returns>
    /// <param name="fieldId">Field identifier.</param>
    public int GetTotalMaterials(int fieldId) {
        return m_Grids[fieldId - 1].CountMaterials();
    }

    public int GetTotalFoods(int fieldId) {
        return m_Grids[fieldId - 1].CountFoods();
    }

    /// <summary>
    /// Level up field, change materials & level, refresh 3d bg of this grid
    /// </summary>
    /// <param name="fieldId"></param>
    /// <param name="level"></param>
    private void FieldLevelUp(int fieldId, int level) {
        // Rebuilds the field's animals first; the level visuals change 0.3 seconds later through
        // IEChangeLevelDesign.
        CreateFullField(fieldId); // tao lai cac item

        StartCoroutine(IEChangeLevelDesign(fieldId, level));
    }

    /// <summary>
    /// khi nhan icon tang level tai fram
    /// </summary>
    /// <param name="fieldId"></param>
    /// <param name="level"></param>
    public void OnBuyFieldLevel(int fieldId, int level) {
        FieldLevelUp(fieldId, level);
    }

    void CheckSpecialItems() {
        foreach (SpecialItemView view in specItemsView) {
            // Refreshes every special item view by calling its Update method directly.
            view.Update();
        }
    }

    public void OnBuySpecialItem(int itemId) {
        // The itemId argument is not read; every view is refreshed.
        CheckSpecialItems();
    }

    IEnumerator IEChangeLevelDesign(int fieldId, int level) {
        yield return new WaitForSeconds(0.3f); // wait for animation of grid
        ChangeLevelDesign(fieldId, level);
    }

    private void ChangeLevelDesign(int fieldId, int level) {
        LevelDesignController _levelDesign = m_LevelDesign[fieldId - 1];
        _levelDesign.SetLevel(level);
    }

    /// <summary>
    /// Workers level up.
    /// Change speed of grow up by row
    /// </summary>
    /// <param name="workerId">Field identifier.</param>
    public void WorkerLevelUp(int workerId) {
        // The worker id is used directly as the field id.
        GrowUpCurrentObjectInField(workerId);
    }

    /// <summary>
    /// Grows up current grid
    /// </summary>
    /// <param name="fieldId">Field identifier.</param>
    private void GrowUpCurrentObjectInField(int fieldId) {
        // Applies the current worker level's speed to every GrowUp component in that field's grid.
        float speed = DataLogic.GetCurrentLevelWoker(fieldId).grow_speedup_rate;

        List<GrowUp> list = m_Grids[fieldId - 1].GetComponentInProducts<GrowUp>();
        foreach (GrowUp g in list) {
            g.SetSpeed(speed);
        }
    }


    public void GrowUpInstantly() {
        SoundManager.Instance.SE("se6");

        foreach (AgriProduct p in m_Agri) {
            p.GrowUpInstantly();
            // Each live product grows at once and gets a GrowUp effect offset by -200 on z.
            m_EffectCtrl.Play("GrowUp", p.transform, 1, new Vector3(0, 0, -200));
        }
        if (!TutorialManager.Instance.IsRunningTutorial) {
            // The analytics event is sent only outside the tutorial.
            GoogleAnalytics.SendEvent("Farm", "Instant grow", "", 0);
        }
    }

    /// <summary>
    /// fly from truck to warehouse
    /// </summary>
    /// <param name="go"></param>
    public void FlyToWarehouseButtonFromTruck(GameObject go) {
        // Five waypoints; entries 0 and 4 stay at Vector3.zero, and the path runs from the object
        // through m_Point[0] to m_Point[1].
        Vector3[] waypoint = new Vector3[5];
        waypoint[1] = go.transform.localPosition;
        waypoint[2] = m_Point[0].localPosition;
        waypoint[3] = m_Point[1].localPosition;

        go.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        TweenPositionPath.Begin(go, TIME_FOOD_FLY, UITweener.Method.EaseOutCubic, true, "OnStop", waypoint);
        // The path lasts 2.3 seconds, and the scale tween grows the object from 0.3 to 1 over 1.3
        // seconds.
        TweenScale2.Begin(go, TIME_FOOD_FLY - TIME_FOOD_FLY_DELTA, UITweener.Method.EaseOut,new Vector3(0.3f,0.3f,0.3f),Vector3.one);
        // The arrival coroutine fires at 1.3 seconds, before the path has ended.
        StartCoroutine(GetFoodTruck(go));
    }

    /// <summary>
    /// fly from house to warehouse
    /// </summary>
    /// <param name="go"></param>
    public void FlyToWarehouseButtonFromHouse(GameObject go) {
        Vector3[] waypoint = new Vector3[5];
        waypoint[1] = go.transform.localPosition;
        waypoint[2] = m_Point[2].localPosition;
        waypoint[3] = m_Point[1].localPosition;

        go.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        TweenPositionPath.Begin(go, TIME_FOOD_FLY, UITweener.Method.EaseOutCubic, true, "OnStop", waypoint);
        // The house route's scale tween lasts 2.3 - 1.0 + 0.5 = 1.8 seconds, longer than the truck
        // route's.
        TweenScale2.Begin(go, TIME_FOOD_FLY - TIME_FOOD_FLY_DELTA+ 0.5f,UITweener.Method.EaseOut, new Vector3(0.3f, 0.3f, 0.3f), Vector3.one);
        StartCoroutine(GetFoodHouse(go));
    }


    /// <summary>
    /// Fly to truck
    /// </summary>
    /// <param name="go"></param>
    void FlyToTruck(GameObject go) {
        // Reparenting into the flying container detaches the flight from the grid's transform.
        go.transform.parent = GetFlyingContainer();

        float totalTime = 2.25f;
        AgriProduct info = go.GetComponent<AgriProduct>();
        int foodId = info.dataFood.id;
        if (foodId == DFood.FOOD_ID_BEEF) {
            // Beef takes 4.5 seconds instead of 2.25.
            totalTime *= 2;
        }

        // The finish callback receives the flown object as the first element of the argument
        // array.
        TweenSimple.BeginBySpeed(go, TruckController.Instance.Truck.transform.position, totalTime, TweenSimple.EaseType.OutQuad, OnFlyToTruckFinish, new GameObject[] { go });
        // Shrinks the object from full size to 0.3 while it flies.
        TweenScale2.Begin(go, totalTime, UITweener.Method.EaseOut, Vector3.one, new Vector3(0.3f, 0.3f, 0.3f));
    }

    /// <summary>
    /// Fly to house
    /// </summary>
    /// <param name="go"></param>
    void FlyToHouse(GameObject go) {
        float totalTime = 2.5f;
        go.transform.parent = GetFlyingContainer();
        TweenSimple.BeginBySpeed(go, HouseController.Instance.House.transform.position, totalTime, TweenSimple.EaseType.OutQuad, OnFlyToHouseFinish, new GameObject[] { go });
        TweenScale2.Begin(go, totalTime, UITweener.Method.EaseOut, Vector3.one, new Vector3(0.3f, 0.3f, 0.3f));
    }

    void OnFlyToTruckFinish(object[] objs) {
        GetMatTruck((GameObject)objs[0]);
    }

    void OnFlyToHouseFinish(object[] objs) {
        GameObject objMat = (GameObject)objs[0];
        AgriProduct matInfo = objMat.GetComponent<AgriProduct>();
        // Without an AgriProduct component, the house receives nothing and the object is left as
        // it is.
        if (matInfo == null) {
            return;
        }
        HouseController.Instance.AddMaterial(matInfo.GetInfo());
        GetMatHouse((GameObject)objs[0]);
    }



    // materials to be loaded
    /// <summary>
    /// Gets the mat truck
    /// </summary>
    /// <param name="go"></param>
    void GetMatTruck(GameObject go) {
        if (SoundManager.Instance != null)
        SoundManager.Instance.SE("se_get");
        // Matching lastMeat advances the truck's state exactly once, because the field is cleared
        // first.
        if (lastMeat == go) {
            lastMeat = null;
            TruckController.Instance.SetFinishCurrentAndNextState();
        }

        iTween.ShakeScale(TruckController.Instance.Truck.gameObject, new Vector3(0.2f, 0.2f, 0), 0.3f);
        
        // Returns the object and its animations to the cache and drops it from m_Agri if it is
        // still listed.
        DestroyMeAndAnimThenCache(go);
    }

    // materials to be loaded
    /// <summary>
    /// Gets the mat house
    /// </summary>
    /// <param name="go"></param>
    void GetMatHouse(GameObject go) {
        if (SoundManager.Instance != null)
        SoundManager.Instance.SE("se_get");

        iTween.ShakeScale(HouseController.Instance.House2d.gameObject, new Vector3(0.2f, 0.2f, 0), 0.3f);
        
        DestroyMeAndAnimThenCache(go);
    }



    /// <summary>
    /// Gets the food truck.
    /// </summary>
    /// <returns>The food truck.</returns>
    /// <param name="go">Go.</param>
    IEnumerator GetFoodTruck(GameObject go) {
        yield return new WaitForSeconds(TIME_FOOD_FLY - TIME_FOOD_FLY_DELTA);
        if (SoundManager.Instance != null)
        SoundManager.Instance.SE("se_get");

        // Balances the increment made in OnTouch once the item reaches the warehouse button.
        meatCount--;

        m_EffectCtrl.Play("GetSmokeEffect", m_WarehousePoint);

        //shake Button
        if (AppController.Instance != null)
        iTween.ShakeScale(AppController.Instance.GamePanel.m_WareHouse.gameObject, new Vector3(0.2f, 0.2f, 0), 0.3f);

        AgriProduct agri = go.GetComponent<AgriProduct>();
        // The x2 or x3 bonus indicator appears, with the flag true only for x3.
        if ((agri.foodEffect == FoodEffect.Effect_x2) || (agri.foodEffect == FoodEffect.Effect_x3)) {
            GamePanelController.Instance.CreateX2((agri.foodEffect == FoodEffect.Effect_x3));
        }

        DestroyMeAndAnimThenCache(go);
    }

    /// <summary>
    /// Gets the food house.
    /// </summary>
    /// <returns>The food house.</returns>
    /// <param name="go">Go.</param>
    IEnumerator GetFoodHouse(GameObject go) {
        yield return new WaitForSeconds(TIME_FOOD_FLY - TIME_FOOD_FLY_DELTA);
        if (SoundManager.Instance != null)
        SoundManager.Instance.SE("se_get");

        // show effect
        m_EffectCtrl.Play("GetSmokeEffect", m_WarehousePoint);

	    if (AppController.Instance != null)
		    iTween.ShakeScale(AppController.Instance.GamePanel.m_WareHouse.gameObject, new Vector3(0.2f, 0.2f, 0), 0.3f);

        AgriProduct agri = go.GetComponent<AgriProduct>();
        if ((agri.foodEffect == FoodEffect.Effect_x2) || (agri.foodEffect == FoodEffect.Effect_x3)) {
            GamePanelController.Instance.CreateX2((agri.foodEffect == FoodEffect.Effect_x3));
        }
        DestroyMeAndAnimThenCache(go);
    }


    /// <summary>
    /// destroy go
    /// </summary>
    /// <param name="go"></param>
    void DestroyAndCache(GameObject go) {
        // check null
        if (go == null) {
            return;
        }

        // The object goes back through the cache manager instead of Object.Destroy.
        m_CacheCtrl.Destroy(go);
    }

    // destroy Meat + anim
    public void DestroyMeAndAnimThenCache(GameObject go) {
        // The animations are released first, while GrowUp still holds references to them; then the
        // object itself is released, and finally it is removed from the live list.
        DestroyAnimAndCache(go);

        DestroyAndCache(go);

        AgriProduct agri = go.GetComponent<AgriProduct>();
        if (agri != null && m_Agri.Contains(agri)) {
            m_Agri.Remove(agri);
        }
    }

    void DestroyAnimAndCache(GameObject go) {

        // check null
        if (go == null) {
            return;
        }

        GrowUp growUp = go.GetComponent<GrowUp>();
        if (growUp != null) {
            // Clearing each reference after release means a repeated call does not hand the same
            // animation to the cache a second time.
            if ((growUp.smallAnim != null) && (growUp.smallAnim.gameObject != null)) {
                m_CacheCtrl.Destroy(growUp.smallAnim.gameObject);
                growUp.smallAnim = null;
            }

            if ((growUp.bigAnim != null) && (growUp.bigAnim.gameObject != null)) {
                m_CacheCtrl.Destroy(growUp.bigAnim.gameObject);
                growUp.bigAnim = null;
            }
        }
    }

    #endregion

    #region mono+
    public void OnFinishHidePanel() {
        // A positive count means truck-bound harvests left before their warehouse arrival was
        // counted, so the player is notified.
        if (meatCount > 0) {
            GamePanelController.Instance.ShowWarehouseNotif();
        }
        meatCount = 0;
        HouseController.Instance.RefreshToFirstState();
        TruckController.Instance.RefreshToSecondState();

        //destroy cache object
        Transform [] baskets = m_BasketContainer.GetComponentsInChildren<Transform>();
        foreach (Transform t in baskets) {
            if (t.name.Contains("P1") || t.name.Contains("P2") ||
                t.parent != m_BasketContainer) {
                continue;
            }
            DestroyMeAndAnimThenCache(t.gameObject);
        }

        // hide effect fire
        m_EffectCtrl.ClearEffect();
        m_EffectMatCtrl.ClearEffect();

        // hide effect in field 1, 2, 3
        foreach (LevelDesignController _fieldDesign in m_LevelDesign) {
            _fieldDesign.ClearEffect();
        }
    }


    public void OnFinishShowPanel() {
        nShow++;
        if (nShow > 1) {
            // Workers are reinitialised only from the second time the panel is shown onward.
            WorkerController.Instance.Init();
        }
    }

    public Dictionary<int, AgriProductInfo> GetAgriInfoList() {
        // Keys run from 0 to n-1 in m_Agri order, and each value is a fresh GetInfo snapshot.
        Dictionary<int, AgriProductInfo> list = new Dictionary<int, AgriProductInfo>();

        int i = 0;
        foreach (AgriProduct a in m_Agri) {
            list.Add(i, a.GetInfo());
            i++;
        }
        return list;
    }

    /// <summary>
    /// Gets the longest remain time of all fields. GrowUp timers
    /// </summary>
    /// <returns>The longest remain time of all fields.</returns>
    public float GetTotalRemainTimeOfAllFields() {
        float time = 0;
        for (int i = 0; i < 3; ++i) {
            float fieldTime = m_Grids[i].GetTotalRemainTime();
            // Returns the largest remaining time across the three grids, or 0 if every grid
            // reports 0 or less.
            if (time <= fieldTime) {
                time = fieldTime;
            }
        }
        return time;
    }

    public float GetMinRemainTimeOfAllFields(out int fieldId) {
        // Returns the smallest remaining time and its field as 1..3; fieldId stays 0 only if no
        // grid reports less than float.MaxValue.
        float time = float.MaxValue;
        fieldId = 0;
        for (int i = 0; i < 3; i++) {
            float fieldTime = m_Grids[i].GetMinRemainTime();
            if (time > fieldTime) {
                time = fieldTime;
                fieldId = i + 1;
            }
        }

        return time;
    }


    private void OnTimeButtonClick() {
        float t = GetTotalRemainTimeOfAllFields();
        // With growth still pending the player is offered item 1; during the tutorial the offer
        // appears even when nothing is growing.
        if (t > 0) {
            TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
            ShowConfirmItem(1, "character_7", DoGrowUpInstantly);
        } else {
            if (TutorialManager.Instance.IsRunningTutorial) {
                TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
                ShowConfirmItem(1, "character_7", DoGrowUpInstantly);
            } else {
                SSPopup.ShowPopup(Localization.instance.Get("notification_full_farm"));
            }
        }
    }

    private void DoGrowUpInstantly(object obj) {
        TutorialManager.Instance.SetFinishCurrentAndNextState();

        // Reads progress before the purchase so that a crossing to 100 caused by this growth can
        // be detected.
        int workerProgress = DataLogic.WorkerCollectedProgress();

        // When BuyItem fails, the not-enough-ticket popup shows item 1's cash price.
        if (DataLogic.BuyItem(1)) {
            GrowUpInstantly();
            if (workerProgress < 100 &&
                DataLogic.WorkerCollectedProgress() == 100) {
                GamePopup.ShowCompletedPopup(Global.NoteTab.Worker, "character");
            }
        } else {
            DItemShop itemConf = DItemShopTable.GetItemShop(1);
            // show popup not enough ticket
            GamePopup.ShowNotEnoughtTicketPopup(itemConf.price_buy_cash);
        }
    }

    private void ShowConfirmItem(int itemId, string person, Action<object> OkAction) {
        // open popup comfirm
        DItemShop itemConf = DItemShopTable.GetItemShop(itemId);
        // If the item's shop config is missing, no popup appears at all.
        if (itemConf != null) {

            // The localized message's {0} placeholder is filled with a line break.
            string msg = string.Format(Localization.instance.Get("buy_item" + itemId + "_confirm"), "\n");
            string npc = person;
            string title = Localization.instance.Get("growup_install_at_farm");

            GamePopup.ShowConfirm(
                msg,
                title,
                npc,
                "icon_ticket",
                itemConf.price_buy_cash,
                OkAction,
                itemId,
                OnFinishShowFarmTimePopup
            );
        }
    }

    private void OnFinishShowFarmTimePopup() {
        // The tutorial advances once the confirm popup has finished showing.
        TutorialManager.Instance.NextState();
    }

    private void OnShopButtonClick() {
        TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
        OpenShop();
    }

    private void OpenShop() {
        if (SSSceneManager.Instance != null) {
            SSSceneManager.Instance.ShowPopup("LevelupPanel",gameObject,this);
        }
    }

    public string GetTag() {
        // The tag that ITouch handling uses for the products this controller receives.
        return "AgriProduct";
    }

    public CacheManager GetCache() {
        return m_CacheCtrl;
    }

    public Transform GetBasket() {
        return m_BasketContainer;
    }

    public Camera GetCamera() {
        return m_Camera;
    }

    /// <summary>
    /// Gets the flying container.
    /// This is my container of flying particles
    /// </summary>
    /// <returns>The flying container.</returns>
    public Transform GetFlyingContainer() {
        return m_FlyingContainer;
    }

    #endregion
}
