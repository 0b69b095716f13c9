/*
 * A static facade over one in-memory UserData record, created in the static constructor, that the
 * game calls to read and change player state. Each method joins userData with static master tables
 * (DFoodTable, DMissionTable, DExchange data and others), then may refresh the point display, show
 * popups, mark notes as new or call Save. Warehouse space is counted in boxes: each food kind
 * needs its quantity divided by the box size, rounded up, and the limit is warehouse level times
 * boxes per page. Missions and exchanges first trial their costs and rewards on copied lists, and
 * change real holdings only when both checks pass. Only some mutators call Save; the others
 * persist only at a later Save.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Every member except ReportCompleteMission is static, so callers reach the shared userData
/// through the class name.
/// </summary>
public class DataLogic
{
    /// <summary>
    /// The single player record every member reads and changes. The static constructor creates it
    /// before any member runs, and nothing here reassigns it.
    /// </summary>
    private static UserData userData;

    #region property

    /// <summary>
    /// Read-only here. Points change through AddPoint, AddPointInvisible, SetPoint and
    /// SellInvisible, all of which go to userData.
    /// </summary>
    public static int UserPoint
    {
        get
        {
            return userData.UserPoint;
        }
    }

    /// <summary>
    /// Writable directly, unlike UserPoint. AddPointStaf and SetPointStaf also change it, and none
    /// of these refreshes the display or saves.
    /// </summary>
    public static int UserPointStaf
    {
        get
        {
            return userData.UserPointStaf;
        }
        set
        {
            userData.UserPointStaf = value;
        }
    }

    /// <summary>
    /// Read-only ticket balance. Spending goes through AddTicket with a negative amount, and
    /// AddTicket saves at once.
    /// </summary>
    public static int UserTicket
    {
        get
        {
            return userData.UserTicket;
        }
    }

    #endregion
    static DataLogic()
    {
        userData = new UserData();
    }

    #region process

    /// <summary>
    /// Walks the recipe lists in parallel, so list_process_food_id[i] pairs with
    /// list_process_food_quantity[i]. Returns false at the first ingredient the player lacks, and
    /// an empty recipe gives true. Example: ids [3,7] with quantities [2,1], holding 2 of id 3 and
    /// none of id 7, fails at i=1.
    /// </summary>
    public static bool IsCanProcess(int foodId)
    {
        DFood food = DFoodTable.GetFood(foodId);
        for (int i = 0; i < food.list_process_food_id.Count; ++i)
        {
            int item_id = food.list_process_food_id[i];
            int quantity = food.list_process_food_quantity[i];
            if (!userData.IsEnoughFood(item_id, quantity))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks the whole recipe first, so a shortage of any ingredient removes nothing. Only then
    /// does it remove each ingredient. Does not Save.
    /// </summary>
    public static bool StartProcess(int foodId)
    {
        bool result = IsCanProcess(foodId);
        if (!result)
        {
            return false;
        }

        DFood food = DFoodTable.GetFood(foodId);
        for (int i = 0; i < food.list_process_food_id.Count; ++i)
        {
            int item_id = food.list_process_food_id[i];
            int quantity = food.list_process_food_quantity[i];

            userData.RemoveFood(item_id, quantity);
        }
        return true;
    }
    #endregion

    #region sell

    /// <summary>
    /// Sells with no display refresh, unlike AddPoint. price receives the unit price and the return
    /// is userData.AddPoint's result. Example: price_sell_gold 15 and quantity 4 remove 4, add 60
    /// points and set price to 15. On a shortage nothing changes, price stays 0 and 0 is returned.
    /// </summary>
    public static int SellInvisible(int foodId, int quantity, out int price)
    {
        price = 0;

        bool result = userData.IsEnoughFood(foodId, quantity);
        if (!result)
        {
            return 0;
        }

        DFood food = DFoodTable.GetFood(foodId);
        userData.RemoveFood(foodId, quantity);

        int money = food.price_sell_gold * quantity;
        price = food.price_sell_gold;

        return userData.AddPoint(money);
    }

    #endregion

    #region add food to wareHouse

    /// <summary>
    /// Capacity is checked in boxes, not items: it compares the box count the whole warehouse would
    /// need after the add with MaxBoxInWareHouse.
    /// </summary>
    public static bool CanAddToWareHouse(int foodId, int quantity)
    {
        int totalNumberBoxNeedToAdd = TotalNumberBoxNeedToAdd(foodId, quantity);
        return totalNumberBoxNeedToAdd <= MaxBoxInWareHouse();
    }

    /// <summary>
    /// Example: warehouse level 3 with WAREHOUSE_MAX_BOX_IN_PAGE of 10 allows 30 boxes.
    /// </summary>
    public static int MaxBoxInWareHouse()
    {
        return userData.LevelWarehouse * Global.WAREHOUSE_MAX_BOX_IN_PAGE;
    }

    /// <summary>
    /// Builds fresh lists from userData, so the overload below can append to them without touching
    /// stored data.
    /// </summary>
    private static int TotalNumberBoxNeedToAdd(int foodId, int quantity)
    {
        List<int> curFoods = GetAllFoods();
        List<int> curQuantitys = GetFoodsQuantity(curFoods);

        return TotalNumberBoxNeedToAdd(curFoods, curQuantitys, foodId, quantity);
    }

    /// <summary>
    /// Changes the lists passed in: it appends foodId or adds to its entry, after clamping the
    /// amount with userData.ClampFoodAdd. DoMission and DoExchange pass lists already reduced by
    /// the required foods, so space freed by paying counts. Repeated calls on the same lists add
    /// up.
    /// </summary>
    private static int TotalNumberBoxNeedToAdd(List<int> curFoods, List<int> curQuantitys, int foodId, int quantity)
    {
        quantity = userData.ClampFoodAdd(quantity);
        if (!curFoods.Contains(foodId))
        {
            curFoods.Add(foodId);
            curQuantitys.Add(quantity);
        }
        else
        {
            int indexOfFood = curFoods.IndexOf(foodId);
            curQuantitys[indexOfFood] += quantity;
        }

        // Each food with a positive quantity needs quantity / FOOD_PER_BOX boxes, rounded up; zero
        // or negative entries need none. Example: box size 20 and quantities 45 and 20 give 2+1
        // and 1, so 4 boxes.
        int totalNumberBox = 0;
        int FOOD_PER_BOX = Global.WAREHOUSE_MAX_FOOD_IN_BOX;
        for (int i = 0; i < curFoods.Count; ++i)
        {
            int quantityOfFood = curQuantitys[i];
            if (quantityOfFood > 0)
            {
                // Integer division counts only full boxes; the partial box is added just below.
                totalNumberBox += (quantityOfFood / FOOD_PER_BOX);
                // remainder > 0 => add 1 more box
                if ((quantityOfFood % FOOD_PER_BOX) > 0)
                {
                    ++totalNumberBox;
                }
            }
        }
        return totalNumberBox;
    }

    #endregion

    #region add food

    // -1 not enough slot in wareHouse, -2 added a new food
    public static int AddFood(int foodId, int quantity)
    {
        // Newness is read before the add, because after it IsGettedFood would already be true.
        // result stays -1 and userData is untouched when the boxes do not fit.
        bool shouldShowBonusForNewFood = !IsGettedFood(foodId);
        int result = -1;

        if(CanAddToWareHouse(foodId, quantity))
        {
            result = userData.AddFood(foodId, quantity);
        }

        // A first-time food returns -2 whatever userData.AddFood gave. Foods in FOODS_NOT_BONUS
        // skip the points, note mark and popup here, but still run the collection check.
        if (shouldShowBonusForNewFood && result != -1)
        {
            if (!Global.FOODS_NOT_BONUS.Contains(foodId))
            {
                int firstBonus = DFoodTable.GetFood(foodId).first_bonus;
                AddPoint(firstBonus);
                SetNewInNote(Global.NoteTab.Food, foodId, true);

                // Computed after userData.AddFood has run, then shown in the new-food popup.
                int foodRemain = RemainFoodToFull();
                GamePopup.ShowBonusNewFood(foodId, foodRemain);
            }
            CheckFoodColectionProgress();

            return -2;
        }

        return result;
    }
    // -1 not enough slot in wareHouse, -2 added a new food
    public static int AddFoodNoShowBonus(int foodId, int quantity)
    {
        // Same flow as AddFood but with no popup and no collection check. Here the note is marked
        // new even for foods in FOODS_NOT_BONUS, unlike in AddFood.
        bool shouldShowBonusForNewFood = !IsGettedFood(foodId);
        int result = -1;

        if (CanAddToWareHouse(foodId, quantity))
        {
            result = userData.AddFood(foodId, quantity);
        }

        if (shouldShowBonusForNewFood && result != -1)
        {
            if (!Global.FOODS_NOT_BONUS.Contains(foodId))
            {
                int firstBonus = DFoodTable.GetFood(foodId).first_bonus;
                AddPoint(firstBonus);
            }
            SetNewInNote(Global.NoteTab.Food, foodId, true);
            return -2;
        }
        return result;
    }

    /// <summary>
    /// Reports the first-time points through bonus, which is 0 otherwise. A food in FOODS_NOT_BONUS
    /// is not treated as new here, so it returns userData.AddFood's result instead of -2. No popup
    /// or collection check runs.
    /// </summary>
    public static int AddFood(int foodId, int quantity, out int bonus)
    {
        bonus = 0;
        bool shouldShowBonusForNewFood = !IsGettedFood(foodId);

        int result = -1;
        if (CanAddToWareHouse(foodId, quantity))
        {
            result = userData.AddFood(foodId, quantity);
        }
        if (shouldShowBonusForNewFood && result != -1 && !Global.FOODS_NOT_BONUS.Contains(foodId))
        {
            bonus = DFoodTable.GetFood(foodId).first_bonus;
            AddPoint(bonus);
            SetNewInNote(Global.NoteTab.Food, foodId, true);
            return -2;
        }

        return result;
    }

    /// <summary>
    /// When the warehouse has no room (-1), the food goes to userData.MiniGameSaveFood. Other
    /// results pass through unchanged, including -2 with its popup.
    /// </summary>
    public static int MiniGameAddFood(int foodId, int quantity)
    {
        int result = AddFood(foodId, quantity);
        if(result == -1)
        {
            userData.MiniGameSaveFood(foodId, quantity);
        }
        return result;
    }

    /// <summary>
    /// Skips the capacity check, first-time bonus and notes, and returns userData.AddFood's result
    /// directly.
    /// </summary>
    public static int DebugAddFood(int foodId, int quantity)
    {
        return userData.AddFood(foodId, quantity);
    }
    #endregion

    /// <summary>
    /// The popup shows only when FoodCollectedProgress floors to exactly 100, meaning every food in
    /// DFoodTable has stats.
    /// </summary>
    public static void CheckFoodColectionProgress()
    {
        if(FoodCollectedProgress() == 100)
        {
            GamePopup.ShowCompletedPopup(Global.NoteTab.Food, "food");
        }
    }

    #region new food in WareHouse, Note

    /// <summary>
    /// A food counts as obtained once its stats are not -1, even if its current quantity is 0.
    /// </summary>
    public static bool IsGettedFood(int foodId)
    {
        return GetFoodStats(foodId) != -1;
    }

    /// <summary>
    /// A food with no FoodInfo record reports as new; IsNewInWareHouse does the same.
    /// </summary>
    public static bool IsNewInProcessor(int foodId)
    {
        FoodInfo foodInfo = userData.GetFoodInfo(foodId);
        if(foodInfo != null)
        {
            return foodInfo.isNewInProc;
        }
        return true;
    }

    public static bool IsNewInWareHouse(int foodId)
    {
        FoodInfo foodInfo = userData.GetFoodInfo(foodId);
        if (foodInfo != null)
        {
            return foodInfo.isNewInWare;
        }
        return true;
    }

    public static bool IsNewInNoteIndex(Global.NoteTab tab)
    {
        return userData.IsNewInNoteIndex(tab);
    }

    /// <summary>
    /// Clears the warehouse flag only for ids that GetAllFoods returns. Foods with no record still
    /// report new through IsNewInWareHouse.
    /// </summary>
    public static void SetNotNewInWareHouseWithAllCurrentFoods()
    {
        int[] foods = userData.GetAllFoods();
        foreach(int foodId in foods)
        {
            userData.SetNewInWareHouse(foodId, false);
        }
    }

    public static void SetNewInProcessor(int foodId, bool isNew)
    {
        userData.SetNewInProcessor(foodId, isNew);
    }

    public static void SetNewInWareHouse(int foodId, bool isNew)
    {
        userData.SetNewInWareHouse(foodId, isNew);
    }

    /// <summary>
    /// Marking an entry new also raises the tab's index flag. Marking it not new leaves the index
    /// flag alone, so SetNewInNoteIndex must clear it. Returns isNew as given.
    /// </summary>
    public static bool SetNewInNote(Global.NoteTab type, int id, bool isNew)
    {
        userData.SetNewInNote(type, id, isNew);
        if (isNew)
        {
            userData.SetNewInNoteIndex(type, true);
        }

        return isNew;
    }

    public static void SetNewInNoteIndex(Global.NoteTab type, bool isNew)
    {
        userData.SetNewInNoteIndex(type, isNew);
    }

    public static bool IsNewInNote(Global.NoteTab type, int id)
    {
        return userData.IsNewInNote(type, id);
    }
    #endregion

    /// <summary>
    /// Copies into a new list, so TotalNumberBoxNeedToAdd, DoMission and DoExchange can change it
    /// without touching userData.
    /// </summary>
    public static List<int> GetAllFoods()
    {
        return new List<int>(userData.GetAllFoods());
    }

    /// <summary>
    /// The result lines up with foods: quantitys[i] belongs to foods[i], and the box and mission
    /// math rely on that pairing.
    /// </summary>
    public static List<int> GetFoodsQuantity(List<int> foods)
    {
        List<int> quantitys = new List<int>();
        for (int i = 0; i < foods.Count; i++)
        {
            quantitys.Add(userData.GetFoodQuantity(foods[i]));
        }
        return quantitys;
    }

    public static int GetFoodQuantity(int id)
    {
        return userData.GetFoodQuantity(id);
    }

    /// <summary>
    /// -1 : not unlocked, 0 :unlocked and has no food, > 0 : has food
    /// </summary>
    public static int GetFoodStats(int foodId)
    {
        return userData.GetFoodStats(foodId);
    }

    /// <summary>
    /// FoodCollectedProgress and RemainFoodToFull take this list's Count as the number of collected
    /// foods.
    /// </summary>
    public static List<int> GetFoodsStats()
    {
        return userData.GetFoodsStats();
    }

    #region processor    
    public static int GetProcessorState(int id)
    {
        return userData.GetProcessorState(id);
    }

    /// <summary>
    /// On success it refreshes the point display, saves and sends an analytics event. On failure
    /// none of these run.
    /// </summary>
    public static bool BuyProcessor(int id, int price)
    {
        bool result = userData.BuyProcessor(id, price);
        if(result)
        {
            GamePanelController.Instance.RefreshPoint();
            Save();
            GoogleAnalytics.SendEvent("Processor", "Buy processor " + id, string.Empty, 0);
        }
        return result;
    }

    /// <summary>
    /// The level in the event is read after the level-up, so it is the new level.
    /// </summary>
    public static bool LevelupProcessor(int id, int price)
    {
        bool result = userData.LevelupProcessor(id, price);
        if (result)
        {
            GamePanelController.Instance.RefreshPoint();
            Save();

            int level = GetLevelProcessor(id);
            GoogleAnalytics.SendEvent("Processor", "Level up processor " + id + " to level " + level,
                string.Empty, 0);
        }
        return result;
    }

    /// <summary>
    /// Same refresh-and-save steps as BuyProcessor, without analytics.
    /// </summary>
    public static bool UnlockLevelField(int fieldId, int level)
    {
        bool result = userData.UnlockLevelField(fieldId, level);
        if (result)
        {
            GamePanelController.Instance.RefreshPoint();
            Save();
        }
        return result;
    }

    /// <summary>
    /// Compares points with price_buy_gold, and an unknown field/level pair gives false. Does not
    /// check that level follows the current one.
    /// </summary>
    public static bool IsCanUnlockLevelField(int fieldId, int level)
    {
        DLevelField levelField = DLevelFieldTable.GetLevelField(fieldId, level);
        if(levelField != null)
        {
            return userData.UserPoint >= levelField.price_buy_gold;
        }
        return false;
    }

    /// <summary>
    /// Compares the ticket balance, not points, with the level's price_buy_gold. Missing level data
    /// gives false.
    /// </summary>
    public static bool IsCanUnlockLevelWolker(int workerId, int level)
    {
        DLevelWorker levelWorker = DLevelWorkerTable.GetLevelWorker(workerId, level);
        
        if (levelWorker != null)
        {
            return userData.UserTicket >= levelWorker.price_buy_gold;
        }
        return false;
    }

    /// <summary>
    /// Saves on success but does not refresh the point display, unlike UnlockLevelField.
    /// </summary>
    public static bool UnlockLevelWorker(int workerId, int level)
    {
        bool result = userData.UnlockLevelWorker(workerId, level);
        if (result)
        {
            Save();
        }
        return result;
    }

    public static DLevelField GetCurrentLevelField(int fieldId)
    {
        return userData.GetCurrentLevelField(fieldId);
    }

    public static DLevelWorker GetCurrentLevelWoker(int workerId)
    {
        return userData.GetCurrentLevelWorker(workerId);
    }

    /// <summary>
    /// Weighted pick of a material for the field's current level. random runs 1..100 (Range's int
    /// max is exclusive), and rates are summed until the running sum reaches random. Example: rates
    /// [50,30,20] with random 65 give sums 50 then 80, so index 1. If the rates sum below random,
    /// the first material is used and a warning is logged.
    /// </summary>
    public static void CreateNextFood(int fieldId, out DFood food, out DMaterial matetial)
    {
        DLevelField myField = GetCurrentLevelField(fieldId);
        List<int> materialIdRate = myField.list_material_id;
        List<int> materialRateData = myField.list_quantity_rate;

        int random = UnityEngine.Random.Range(1, 101);
        int currentRate = 0;
        for (int i = 0; i < materialRateData.Count; i++)
        {
            currentRate += materialRateData[i];
            if (random <= currentRate)
            {
                matetial = DMaterialTable.GetMaterial(materialIdRate[i]);
                food = DFoodTable.GetFood(matetial.food_id);
                return;
            }
        }
        matetial = DMaterialTable.GetMaterial(materialIdRate[0]);
        food = DFoodTable.GetFood(matetial.food_id);

        Debug.LogWarning("Master data has problem, we get id 0");
    }


    #endregion


    #region wareHouse  
    public static int GetCurrentWareHourseLevel()
    {
        return userData.LevelWarehouse;
    }

    /// <summary>
    /// Only the level after the current one may be unlocked, never past DWareHouseTable.MaxLevel();
    /// example: at level 2 only 3 is accepted. The cost is price_buy_cash taken from tickets.
    /// HackItem(6) then records item 6 and may unlock its worker before saving.
    /// </summary>
    public static bool UnlockLevelWareHouse(int level)
    {
        if (level == (userData.LevelWarehouse + 1) && level <= DWareHouseTable.MaxLevel())
        {
            DWareHouse wareHouse = DWareHouseTable.GetWareHouse(level);
            if (userData.UserTicket >= wareHouse.price_buy_cash)
            {
                userData.UnlockLevelWarehouse(level, wareHouse.price_buy_cash);
                HackItem(6);

                Save();
                return true;
            }
        }

        return false;
    }

    #endregion

    #region Processor manager

    public static List<int> GetBoughtProcessors()
    {
        return userData.GetBoughtProcessors();
    }

    public static bool IsBoughtProcessor(int id)
    {
        return userData.IsBoughtProcessor(id);
    }

    public static int GetLevelProcessor(int id)
    {
        return userData.GetLevelProcessor(id);
    }

    public static DLevelProcessor GetNextLevelProcessor(int id)
    {
        return userData.GetNextLevelProcessor(id);
    }

    public static DLevelProcessor GetLevelProcessorNow(int id)
    {
        return userData.GetCurrentLevelProcessor(id);
    }

    public static bool IsLevelMaxProcessor(int id)
    {
        return userData.IsLevelMaxProcessor(id);
    }


    #endregion

    #region Save

    /// <summary>
    /// Persists through userData.Save. AddPoint, AddFood, StartProcess and SellInvisible do not
    /// call it, so their changes persist only at a later Save.
    /// </summary>
    public static void Save()
    {
        userData.Save();
    }

    public static ProcessorProcessingInfo GetSavedProcessingInfo(int processorId, int slot)
    {
        return userData.GetSavedProcessingInfo(processorId, slot);
    }
    public static ProcessorProcessingInfo[] GetSavedProcessingInfos()
    {
        return userData.GetSavedProcessingInfos();
    }
    public static void SetAgriInfoList(Dictionary<int, AgriProductInfo> infos)
    {
        userData.SetAgriInfoList(infos);
    }

    /// <summary>
    /// Flattens each processor's non-null slots into one dictionary keyed by Id * 10 + slot;
    /// example: processor 3, slot 1 gives key 31. Keys stay distinct only while
    /// PROCESSOR_MAX_PROCESSING is at most 10, since Dictionary.Add throws on a duplicate key.
    /// </summary>
    public static void SetProcessingInfoToSave(ProcessorController processorController)
    {
        Dictionary<int, ProcessorProcessingInfo> procInfos = new Dictionary<int, ProcessorProcessingInfo>();

        foreach (ProcessorProcessorInfo pro in processorController.Processors)
        {
            for (int i = 0; i < Global.PROCESSOR_MAX_PROCESSING; ++i)
            {
                if (pro.ProcessingInfos[i] != null)
                {
                    int key = pro.Id * 10 + i;
                    procInfos.Add(key, pro.ProcessingInfos[i]);
                }
            }
        }

        userData.SetProcessingInfoList(procInfos);
    }
    public static Dictionary<int, AgriProductInfo> GetAgriInfoList()
    {
        return userData.GetAgriInfoList();
    }
    #endregion


    #region mission

    /// <summary>
    /// An instance method, so callers need a DataLogic object even though it acts on the shared
    /// userData.
    /// </summary>
    public void ReportCompleteMission(int missionId)
    {
        userData.ReportCompleteMission(missionId);
    }

    public static void LevelMissionUp()
    {
        userData.LevelMissionUp();
    }

    public static int GetCurrentLevelMission()
    {
        return userData.GetLevelMission();
    }

    public static int GetCurrentLevelMissionForSpecial()
    {
        return userData.GetLevelMissionForSpecial();
    }

    // -1 => not enough foods, 0 => overload, 1 => exchange done
    public static int DoMission(int id)
    {
        // Works on copies of the holdings: required foods are subtracted from the copy, then
        // rewards are added to it to count boxes. Returns -1 at the first missing or short food,
        // before anything changes. Real foods move only if every reward fits, through
        // ForceRemoveFood and AddFood, whose results are ignored.
        DMission myMission = DMissionTable.GetMission(id);

        List<int> currentListFood = GetAllFoods();
        List<int> currentListQuantity = GetFoodsQuantity(currentListFood);

        List<int> requireIdList = myMission.list_require_food_id;
        List<int> requireQuantity = myMission.list_require_food_quantity;
        for (int i = 0; i < requireIdList.Count; i++)
        {
            // A food the player has never held is absent from the list, which also counts as not
            // enough.
            int indexInUseData = currentListFood.IndexOf(requireIdList[i]);
            if (indexInUseData != -1)
            {
                if (currentListQuantity[indexInUseData] >= requireQuantity[i])
                {
                    currentListQuantity[indexInUseData] -= requireQuantity[i];
                }
                else
                {
                    return -1;//not enough
                }
            }
            else
            {
                return -1; //not enough
            }
        }

        bool isEnoughBoxForGetFood = true;
        // TotalNumberBoxNeedToAdd appends to the same lists, so each reward counts on top of
        // earlier ones, and the loop stops at the first that does not fit. Example: with a 10-box
        // limit, 9 boxes after reward 1 and 11 after reward 2 make the result 0.
        for (int i = 0; i < myMission.list_get_food_id.Count && isEnoughBoxForGetFood; i++)
        {
            int totalNumberBoxNeedToAdd = TotalNumberBoxNeedToAdd(currentListFood, currentListQuantity,
                myMission.list_get_food_id[i], myMission.list_get_food_quantity[i]);

            isEnoughBoxForGetFood = isEnoughBoxForGetFood && (totalNumberBoxNeedToAdd <= MaxBoxInWareHouse());
        }

        if (isEnoughBoxForGetFood)
        {
            for (int i = 0; i < myMission.list_require_food_id.Count; i++)
            {
                // Quantities were already checked on the copy, so removal goes through
                // ForceRemoveFood.
                ForceRemoveFood(myMission.list_require_food_id[i], myMission.list_require_food_quantity[i]);
            }

            for (int i = 0; i < myMission.list_get_food_id.Count; i++)
            {
                // Each AddFood checks capacity again against the real warehouse after the
                // removals, and may grant first-time bonuses and popups.
                AddFood(myMission.list_get_food_id[i], myMission.list_get_food_quantity[i]);
            }
        }

        return isEnoughBoxForGetFood == true ? 1 : 0;
    }
    #endregion

    #region exchange


    /// <summary>
    /// Checks each required food against the live warehouse, and an empty requirement list gives
    /// true. Warehouse space is not checked.
    /// </summary>
    public static bool CanDoExchange(DExchange exchangeData)
    {
        List<int> requireFoods = exchangeData.require_food_list;
        List<int> requireFoodQuantitys = exchangeData.require_food_list_quantity;
        for (int i = 0; i < requireFoods.Count; i++)
        {
            if (GetFoodQuantity(requireFoods[i]) < requireFoodQuantitys[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// -1 => not enough foods to exchange
    /// -2 => not have empty box in warehouse to contain the get exchanged food
    ///  1 => enough foods, and have empty box for get exchanged food
    /// </summary>
    public static int CanDoExchangeEx(DExchange exchangeData)
    {
        // The space check here uses current holdings without first subtracting the required foods,
        // while DoExchange subtracts them before counting boxes.
        List<int> requireFoods = exchangeData.require_food_list;
        List<int> requireFoodQuantitys = exchangeData.require_food_list_quantity;
        for (int i = 0; i < requireFoods.Count; i++)
        {
            if (GetFoodQuantity(requireFoods[i]) < requireFoodQuantitys[i])
            {
                return -1;
            }
        }
        if (CanAddToWareHouse(exchangeData.get_food_id, exchangeData.get_food_quantity))
        {
            return 1;
        }
        return -2;
    }

    // -1 => not enough foods to exchange
    // 0 => not have empty box in warehouse to contain the get exchanged food, nothing exchanged
    // 1 => exchange success
    // -2 => exchange success, and the get exchanged food is new
    public static int DoExchange(DExchange exchangeData, out int bonus, bool isSpecialExchange)
    {
        // Same two-phase pattern as DoMission, for a single reward food. Nothing changes when the
        // result is -1 or 0.
        bonus = 0;
        List<int> currentListFood = GetAllFoods();
        List<int> currentListQuantity = GetFoodsQuantity(currentListFood);

        // step 1: check if enough food
        List<int> requireIdList = exchangeData.require_food_list;
        List<int> requireQuantity = exchangeData.require_food_list_quantity;
        for (int i = 0; i < requireIdList.Count; i++)
        {
            int indexInUseData = currentListFood.IndexOf(requireIdList[i]);
            if (indexInUseData != -1)
            {
                if (currentListQuantity[indexInUseData] >= requireQuantity[i])
                {
                    currentListQuantity[indexInUseData] -= requireQuantity[i];
                }
                else
                {
                    return -1;//not enough
                }
            }
            else
            {
                return -1;
            }
        }

        bool isEnoughBoxForGetFood = true;
        int totalNumberBoxNeedToAdd = TotalNumberBoxNeedToAdd(currentListFood, currentListQuantity,
            exchangeData.get_food_id, exchangeData.get_food_quantity);
        isEnoughBoxForGetFood = isEnoughBoxForGetFood && (totalNumberBoxNeedToAdd <= MaxBoxInWareHouse());

        if(isEnoughBoxForGetFood)
        {
            for (int i = 0; i < exchangeData.require_food_list.Count; i++)
            {
                ForceRemoveFood(exchangeData.require_food_list[i], exchangeData.require_food_list_quantity[i]);
            }

            // Uses the out-bonus overload, so no popup or collection check runs, and bonus holds
            // the first-time points or 0.
            int addedResult = AddFood(exchangeData.get_food_id, exchangeData.get_food_quantity, out bonus);

            // The special worker unlock runs for any addedResult except 0, including -1 and -2.
            if(isSpecialExchange && (addedResult != 0))
            {
                UnlockSpecialWorker(DPerson.PERSON_ID_ONICHAN);
            }

            // -2 passes through so the caller knows the food is new; any other result becomes 1
            // below.
            if (addedResult == -2)
            {
                return -2;
            }
        }

        if (isEnoughBoxForGetFood)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Pays with tickets instead of foods. Returns -1 when tickets are short, 0 when the food would
    /// not fit, and otherwise AddFoodNoShowBonus's result. Tickets are spent through AddTicket,
    /// which saves, before the food is added; then HackItem(7) or the special worker unlock runs.
    /// </summary>
    public static int DoExchangeByTicket(DExchange exchangeData, bool isSpecialExchange)
    {
        if (userData.UserTicket >= exchangeData.require_ticket)
        {
            if(CanAddToWareHouse(exchangeData.get_food_id, exchangeData.get_food_quantity))
            {
                AddTicket(-exchangeData.require_ticket);
                int result = AddFoodNoShowBonus(exchangeData.get_food_id, exchangeData.get_food_quantity);
                if (!isSpecialExchange)
                {
                    HackItem(7);
                }
                else
                {
                    UnlockSpecialWorker(DPerson.PERSON_ID_ONICHAN);
                }
                return result;
            }
            return 0;
        }
        
        return -1;
    }

    /// <summary>
    /// Called only after DoMission and DoExchange have checked quantities on their copies.
    /// </summary>
    private static bool ForceRemoveFood(int foodId, int quantity)
    {
        return userData.ForceRemoveFood(foodId, quantity);
    }

    #endregion

    #region item

    /// <summary>
    /// Item 5 is refused here; FinishProcessingNow records it through HackItem(5). The
    /// worker-unlock state is read before buying, so the unlock and its notice run only when the
    /// linked worker was still locked.
    /// </summary>
    public static bool BuyItem(int id)
    {
        if (id == 5)
        {
            Debug.LogWarning("hack for item 5 => can not buy by this functtion. call 'FinishProcessingNow()' function.");
            return false;
        }

        bool result = false;
        DItemShop itemShop = DItemShopTable.GetItemShop(id);
        if (itemShop != null)
        {
            bool unlockedPerson = IsUnlockedPersonByItem(id);

            result = userData.BuyItem(itemShop);
            if (result)
            {
                Save();
                if (!unlockedPerson)
                {
                    UnlockWorkerByItem(itemShop.id);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Does nothing while a tutorial runs. It returns -1 on every path, and its callers ignore the
    /// value.
    /// </summary>
    private static int UnlockWorkerByItem(int itemId)
    {
        if (TutorialManager.Instance.IsRunningTutorial)
        {
            return -1;
        }

        DPerson worker = DPersonTable.GetPersonByUnlockItem(itemId);
        if (worker != null)
        {
            SetNewInNote(Global.NoteTab.Worker, worker.id, true);
            userData.SetUnlockedWorker(worker.id);
            // The localized text goes to string.Format with the worker's name as its only
            // argument.
            string noti = Localization.instance.Get("new_worker_unlock");
            noti = string.Format(noti, worker.name);
            SSPopup.ShowPopup(noti);
        }

        return -1;
    }

    /// <summary>
    /// Same notice as UnlockWorkerByItem, but finds the worker by id and ignores the tutorial
    /// state.
    /// </summary>
    private static void UnlockWorkerByWorkerId(int workerId)
    {
        DPerson worker = DPersonTable.GetPerson(workerId);
        if (worker != null)
        {
            SetNewInNote(Global.NoteTab.Worker, worker.id, true);
            userData.SetUnlockedWorker(workerId);
            string noti = Localization.instance.Get("new_worker_unlock");
            noti = string.Format(noti, worker.name);
            SSPopup.ShowPopup(noti);
        }
    }

    public static bool HasItem(int id)
    {
        return userData.HasItem(id);
    }

    public static ItemInfo GetItem(int id)
    {
        return userData.GetItem(id);
    }

    public static List<ItemInfo> GetItems()
    {
        return userData.GetItems();
    }
    #endregion

    #region point

    /// <summary>
    /// Negative amounts spend tickets. Every call saves at once, unlike AddPoint.
    /// </summary>
    public static int AddTicket(int addTicket)
    {
        int result = userData.AddTicket(addTicket);
        Save();
        return result;
    }

    public static int AddPointStaf(int addPoint)
    {
        return userData.AddPointStaf(addPoint);
    }
    public static void SetPointStaf(int point)
    {
        userData.SetPointStaf(point);
    }
    /// <summary>
    /// Refreshes the display only when the panel exists, so it can be called before the game panel
    /// is created.
    /// </summary>
    public static int AddPoint(int addPoint)
    {
        int result = userData.AddPoint(addPoint);
        if (GamePanelController.Instance != null)
        {
            GamePanelController.Instance.RefreshPoint();
        }
        return result;
    }

    /// <summary>
    /// Replaces the balance and refreshes the display when the panel exists. Does not Save.
    /// </summary>
    public static void SetPoint(int point)
    {
        userData.SetPoint(point);
        if (GamePanelController.Instance != null)
        {
            GamePanelController.Instance.RefreshPoint();
        }
    }

    public static void SetTicket(int ticket)
    {
        userData.SetTicket(ticket);
    }

    /// <summary>
    /// Same as AddPoint but without the display refresh.
    /// </summary>
    public static int AddPointInvisible(int addPoint)
    {
        return userData.AddPoint(addPoint);
    }
    #endregion

    #region hack item , unit => time finish and warehouse


    /// <summary>
    /// Charges the food's instant_done_ticket and records item 5 through HackItem. It touches no
    /// processing state. A missing food or a short balance returns false with no change.
    /// </summary>
    public static bool FinishProcessingNow(int foodId)
    {
        DFood food = DFoodTable.GetFood(foodId);
        if (food == null)
        {
            return false;
        }

        int ticket = food.instant_done_ticket;
        if (userData.UserTicket >= ticket)
        {
            AddTicket(-ticket);
            HackItem(5);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The unlock state is read before userData.HackItem, and worker progress before
    /// UnlockWorkerByItem. So the completion popup fires only on the call that moves progress to
    /// 100; example: 9 of 10 workers (90) before, 10 of 10 after.
    /// </summary>
    private static bool HackItem(int id)
    {
        bool hadIt = IsUnlockedPersonByItem(id);
        bool result = userData.HackItem(id);

        int countWorkerUnlocked = WorkerCollectedProgress();
        if (!hadIt)
        {
            UnlockWorkerByItem(id);
            if(countWorkerUnlocked < 100 && WorkerCollectedProgress() == 100)
            {
                GamePopup.ShowCompletedPopup(Global.NoteTab.Worker, "character");
            }
        }

        return result;
    }
    /// <summary>
    /// Same before-and-after progress check as HackItem, for a worker given by id.
    /// </summary>
    public static void UnlockSpecialWorker(int workerId)
    {
        bool hadIt = IsUnlockedPerson(workerId);
        int countWorkerUnlocked = WorkerCollectedProgress();
        if (!hadIt)
        {
            UnlockWorkerByWorkerId(workerId);
            if (countWorkerUnlocked < 100 && WorkerCollectedProgress() == 100)
            {
                GamePopup.ShowCompletedPopup(Global.NoteTab.Worker, "character");
            }
        }
    }

    #endregion

    #region cancel mission

    /// <summary>
    /// Only charges the level's ticket_comeback; this method does not remove the mission itself.
    /// </summary>
    public static bool DeleteMissionByTicket(int id)
    {
        DMission mission = DMissionTable.GetMission(id);
        DLevelMission level = DLevelMissionTable.GetLevelMission(mission.level_for_random);

        int requireTicket = level.ticket_comeback;

        if (userData.UserTicket >= requireTicket)
        {
            AddTicket(-requireTicket);
            return true;
        }
        return false;
    }

    #endregion

    #region tutorial

    /// <summary>
    /// Same test as IsGettedFood: any stats other than -1.
    /// </summary>
    public static bool IsCollectedFood(int foodId)
    {
        int stats = GetFoodStats(foodId);
        return stats != -1;
    }


    public static bool IsUnlockedProcessor(int processorId)
    {
        return userData.IsUnlockedProcessor(processorId);
    }

    /// <summary>
    /// An item with no linked person reports false, so BuyItem and HackItem still call
    /// UnlockWorkerByItem, which then finds no worker.
    /// </summary>
    public static bool IsUnlockedPersonByItem(int itemId)
    {
        DPerson person = DPersonTable.GetPersonByUnlockItem(itemId);
        if (person != null)
        {
            return IsUnlockedPerson(person.id);
        }
        return false;
    }

    public static bool IsUnlockedPerson(int id)
    {
        return userData.IsUnlockedPerson(id);
    }

    #endregion

    #region collected progress

    /// <summary>
    /// A floored percentage, so 100 appears only when every food is collected. Example: 37 of 40
    /// gives 92.5, floored to 92.
    /// </summary>
    public static int FoodCollectedProgress()
    {
        int collectedFoodNumber = GetFoodsStats().Count;
        int totalFood = DFoodTable.Count();

        float percent = (float)collectedFoodNumber / (float)totalFood * 100f;
        return Mathf.FloorToInt(percent);
    }

    public static int ProcessorCollectedProgress()
    {
        int collected = GetBoughtProcessors().Count;
        int total = DProcessorTable.Count();

        float percent = (float)collected / (float)total * 100f;
        return Mathf.FloorToInt(percent);
    }

    /// <summary>
    /// Counts every person in DPersonTable that userData marks unlocked. HackItem and
    /// UnlockSpecialWorker compare its value before and after an unlock.
    /// </summary>
    public static int WorkerCollectedProgress()
    {
        List<int> allWorkers = DPersonTable.GetAll();
        int unlockedWorkerCounter = 0;
        foreach (int id in allWorkers)
        {
            if (userData.IsUnlockedPerson(id))
            {
                ++unlockedWorkerCounter;
            }
        }

        int total = allWorkers.Count;

        float percent = (float)unlockedWorkerCounter / (float)total * 100f;
        return Mathf.FloorToInt(percent);
    }


    public static List<int> UnlockedWorkers()
    {
        List<int> allWorkers = DPersonTable.GetAll();
        List<int> unlockedWorkers = new List<int>();
        foreach (int id in allWorkers)
        {
            if (userData.IsUnlockedPerson(id))
            {
                unlockedWorkers.Add(id);
            }
        }
        return unlockedWorkers;
    }

    #endregion

    #region login Bonus

    /// <summary>
    /// Uses the number of bought processors as the treasure level, with a minimum of 1 when none
    /// are bought.
    /// </summary>
    public static int GetCurrentLevelProcessor()
    {
        int current = userData.GetBoughtProcessors().Count;
        if (current == 0)
        {
            current = 1;
        }

        return current;
    }

    public static DateTime NextLoginBonus()
    {
        return userData.NextLoginBonus;
    }

    /// <summary>
    /// Returns null while now is before NextLoginBonus. Otherwise it draws random 0..99 and takes
    /// the first treasure whose running rate sum exceeds it; example: rates [60,30,10] with random
    /// 75 give sums 60 then 90, so the second treasure. If the rates never exceed random, null is
    /// returned and NextLoginBonus stays unchanged.
    /// </summary>
    public static DTreasure LoginBonus()
    {
        DateTime now = GameTime.Now;
        TimeSpan diff = now.Subtract(userData.NextLoginBonus);
        if (diff.TotalSeconds >= 0)
        {
            int currentProcessorLevel = GetCurrentLevelProcessor();
            List<DTreasure> list = DTreasureTable.GetTreasures(currentProcessorLevel);
            int random = UnityEngine.Random.Range(0, 100);
            int sum = 0;
            foreach (var treasure in list)
            {
                sum += treasure.rate;
                if (sum > random)
                {
                    // change time to reset bonus
                    float timeToLogin = Global.LOGIN_BONUS_DELAY + UnityEngine.Random.Range(-Global.LOGIN_BONUS_DELTA, Global.LOGIN_BONUS_DELTA);
                    // The next bonus is LOGIN_BONUS_DELAY minutes plus a random offset between
                    // -LOGIN_BONUS_DELTA and LOGIN_BONUS_DELTA, counted from now rather than from
                    // the old due time.
                    userData.NextLoginBonus = GameTime.Now.AddMinutes(timeToLogin);

                    return treasure;
                }
            }
        }
        else
        {
            return null;
        }
        return null;

    }

    /// <summary>
    /// Foods in the table not yet in GetFoodsStats; AddFood shows this number in the new-food
    /// popup.
    /// </summary>
    public static int RemainFoodToFull()
    {
        int totalFood = DFoodTable.Count();
        int currentFoodLevel = userData.GetFoodsStats().Count;
        return totalFood - currentFoodLevel;
    }


    #endregion

    #region event

    /// <summary>
    /// Field 1 checks items 4 then 8, field 2 items 3 then 9, and any other field id items 2 then
    /// 10. Holding either item gives true.
    /// </summary>
    public static bool IsEffectX2(int fieldId)
    {
        int itemIdToCheck = (fieldId == 1) ? 4 : ((fieldId == 2) ? 3 : 2);
        bool result = HasItem(itemIdToCheck);
        if(result)
        {
            return true;
        }

        itemIdToCheck = (fieldId == 1) ? 8 : ((fieldId == 2) ? 9 : 10);
        result = HasItem(itemIdToCheck);
        return result;
    }

    /// <summary>
    /// True only during an active event whose double-food id equals foodId.
    /// </summary>
    public static bool IsInEvent(int foodId)
    {
        return EventData.Instance.IsInEvent() && (EventData.Instance.GetEventDoubleFoodId() == foodId);
    }

    #endregion

    #region wallpaper

    /// <summary>
    /// Passes through to userData and does not Save.
    /// </summary>
    public static int GameVersion
    {
        get
        {
            return userData.GameVersion;
        }
        set
        {
            userData.GameVersion = value;
        }
    }

    public static bool IsUnlockWallpaperBefore(Global.NoteTab type)
    {
        return userData.IsUnlockWallpaperBefore(type);
    }

    /// <summary>
    /// Passes through to userData without saving.
    /// </summary>
    public static void SetUnlockWallpaper(Global.NoteTab type, bool isUnlock)
    {
        userData.SetUnlockWallpaper(type, isUnlock);
    }
    #endregion
}

/// <summary>
/// A reference type holding one mutable int, so several holders can share and change the same
/// value.
/// </summary>
public class IntClass
{
    public int val;
}
