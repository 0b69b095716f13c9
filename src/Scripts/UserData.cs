/*
 * Holds a player's saved progress in memory and the rules for changing it: food stock and lifetime
 * food counts, points, tickets, processor, field and worker levels, shop items, note and wallpaper
 * flags, and food parked from the mini-game. The constructor runs Load, which assigns every
 * dictionary field from a UserDataTemp through CopyFrom, and only then adds starter food, so the
 * dictionaries exist before anything else touches them. Save turns the state back into a
 * UserDataTemp with CopyTo, changing int keys to strings and wrapping int values in IntClass, and
 * does nothing until a Load has finished. Spending methods compare the price with points or
 * tickets, then deduct and update the matching dictionary in the same call. When a food's
 * warehouse stock runs out or the warehouse is upgraded, part of the mini-game food moves into
 * stock and the static isUpdateBonusMinigame flag is raised for other code to read.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserData
{
    private int gameVersion;
    /// <summary>
    /// Maps field id to its unlocked level. A field with no entry counts as level 1, and
    /// GetCurrentLevelField inserts that 1 the first time it is asked.
    /// </summary>
    private Dictionary<int, int> levelField;
    /// <summary>
    /// Maps worker id to its unlocked level, with the same default of 1 as levelField; upgrades
    /// here are paid in tickets.
    /// </summary>
    private Dictionary<int, int> levelWorker;
    /// <summary>
    /// Lifetime amount of each food received. Only positive additions in AddFood raise it, so
    /// removals never lower it, and its keys are what GetAllFoods and GetFoodsStats return.
    /// </summary>
    private Dictionary<int, int> statsFood;
    /// <summary>
    /// Processor id to state: -1 locked, 0 unlocked but not bought, and 1 to 4 bought, where the
    /// stored value minus one is the level (0 to 3).
    /// </summary>
    private Dictionary<int, int> boughtProcessor;
    /// <summary>
    /// Current warehouse stock per food, plus the per-food "new" flags used by the note, warehouse
    /// and processor screens.
    /// </summary>
    private Dictionary<int, FoodInfo> foodInfos;
    private Dictionary<int, AgriProductInfo> agriProductInfoList; //luu cay giong khi thoat game

    private Dictionary<int, ProcessorProcessingInfo> processingInfoList; //luu trang thai cua cac may

    /// <summary>
    /// Item id to its ItemInfo. Expired entries are not removed here; readers compare endTime with
    /// the clock.
    /// </summary>
    private Dictionary<int, ItemInfo> itemInfoList;

    /// <summary>
    /// Only key 1 is ever used; it holds the time the next login bonus becomes due.
    /// </summary>
    private Dictionary<int, System.DateTime> nextLoginBonus;

    /// <summary>
    /// Note tab (as int) to 1 for "new" or 0 for "seen".
    /// </summary>
    private Dictionary<int, int> newInNoteIndex;
    private Dictionary<int, int> processorNewInNote;
    private Dictionary<int, int> workerNewInNote;

    /// <summary>
    /// Only the presence of a worker id matters; the stored value is always 1.
    /// </summary>
    private Dictionary<int, int> unlockedWorkers;

    /// <summary>
    /// Counts wait here until CheckWareHouseToAddMiniGameBonus moves them into foodInfos.
    /// </summary>
    private Dictionary<int, int> minigameFood; //food luu tren minigame

    private int point;
    private int pointStaf;
    /// <summary>
    /// The starting values for levelWarehouse and ticket never survive construction, because the
    /// constructor's Load replaces both through CopyFrom.
    /// </summary>
    private int levelWarehouse = 1;
    private int ticket = 50;
    private int missionCompletedTimes;

    /// <summary>
    /// These three hold 1 when the wallpaper for the matching note tab has been unlocked and 0
    /// otherwise; they are public and are saved by CopyTo.
    /// </summary>
    public int unlockWallpaperFood;
    public int unlockWallpaperCharacter;
    public int unlockWallpaperProcessor;

    public UserData()
    {
        // Load must come first: it assigns foodInfos and statsFood, which AddFood in
        // AddDefaultFood writes to.
        Load();
        AddDefaultFood();
    }

    #region INIT
    /// <summary>
    /// Set by Load; Save returns early while it is false, so defaults are never written over saved
    /// data before a load has happened.
    /// </summary>
    private bool isLoaded = false;
    /// <summary>
    /// Static, so it is shared by every UserData instance and is not part of the saved data. It is
    /// reset to false at the start of each warehouse check and set to true only when mini-game food
    /// was moved.
    /// </summary>
    public static bool isUpdateBonusMinigame = false;
    #endregion

    #region INFO
    public int MissionCompletedTimes
    {
        get
        {
            return missionCompletedTimes;
        }
    }

    public int UserPoint
    {
        get { return point; }
    }

    public int UserPointStaf
    {
        set { pointStaf = value; }
        get { return pointStaf; }
    }

    public int UserTicket
    {
        get { return ticket; }
    }

    public int LevelWarehouse
    {
        get { return levelWarehouse; }
    }
    #endregion

    #region food
    void AddDefaultFood()
    {
        // Starter food is given only when PlayerPrefs has no "foodInfos" key: ids 1 to 5 get 8
        // each, and because AddFood is used they also count 8 each in statsFood.
        if (!PlayerPrefs.HasKey("foodInfos"))
        {
            for (int i = 1; i < 6; i++)
            {
                this.AddFood(i, 8);
            }
        }
        else
        {
            //do nothing. 
        }
    }

    public bool IsEnoughFood(int foodId, int requiredQuantity)
    {
        // A food never seen is not enough; otherwise stock must be at least the required amount,
        // e.g. stock 5 passes for 5 and fails for 6.
        if (!foodInfos.ContainsKey(foodId))
        {
            return false;
        }
        else
        {
            int currentQuantity = foodInfos[foodId].quantity;
            if (currentQuantity < requiredQuantity)
            {
                return false;
            }
        }
        return true;
    }


    public int[] GetAllFoods()
    {
        // Keys come from statsFood, not foodInfos, so a food that was received and then used up is
        // still listed, while one that only has a note flag is not.
        int[] foods = new int[statsFood.Keys.Count];
        statsFood.Keys.CopyTo(foods, 0);
        return foods;
    }

    public int ClampFoodAdd(int quantity)
    {
        // Quantities beyond ±1000 become 0 rather than being cut to the limit: 1000 passes as
        // 1000, but 1001 or -1500 return 0.
        if (quantity > 1000 || quantity < -1000) return 0;
        return quantity;
    }

    public int RemoveFood(int foodId, int quantity)
    {
        quantity = ClampFoodAdd(quantity);
        // The food must already exist in foodInfos, or the dictionary indexer throws
        // KeyNotFoundException.
        int currentQuantity = foodInfos[foodId].quantity;
        int newQuantity = currentQuantity - quantity;
        // Stock is floored at zero: with 5 in stock, removing 8 leaves 0.
        if (newQuantity < 0) newQuantity = 0;
        foodInfos[foodId].quantity = newQuantity;

        // Runs after the new quantity is stored, so a food that just reached zero can pull in
        // mini-game food at once.
        CheckWareHouseToAddMiniGameBonus(foodId);
        return newQuantity;
    }

    public int AddFood(int foodId, int quantity)
    {
        // A negative quantity lowers stock here and is not floored at zero; the returned value is
        // the stock after the change.
        quantity = ClampFoodAdd(quantity);
        if (foodInfos.ContainsKey(foodId))
        {
            foodInfos[foodId].quantity += quantity;
        }
        else
        {
            // An unseen food gets a new FoodInfo whose quantity is set to the amount added.
            FoodInfo foodInfo = new FoodInfo(foodId);
            foodInfo.quantity = quantity;
            foodInfos.Add(foodId, foodInfo);
        }
        //quantity > 0 moi dc tinh vao stats
        if (quantity > 0)
        {
            if (statsFood.ContainsKey(foodId))
            {
                statsFood[foodId] += quantity;
            }
            else
            {
                statsFood.Add(foodId, quantity);
            }
        }
        return foodInfos[foodId].quantity;
    }

    public bool ForceRemoveFood(int foodId, int quantity)
    {
        quantity = ClampFoodAdd(quantity);
        // All or nothing: stock drops only when it covers the whole quantity; otherwise nothing
        // changes and false is returned.
        if (foodInfos[foodId].quantity >= quantity)
        {
            foodInfos[foodId].quantity -= quantity;

            CheckWareHouseToAddMiniGameBonus(foodId);
            return true;
        }
        return false;
    }
    #endregion

    #region  others
    /** point */
    public int AddPoint(int addPoint)
    {
        // The sum is done in long so it cannot wrap around; when it reaches int.MaxValue, points
        // stop there. Example: 2,147,483,000 plus 1,000 gives 2,147,484,000, so point becomes
        // 2,147,483,647.
        long tempLongCalculation = (long)point + (long)addPoint;
        if (tempLongCalculation < int.MaxValue)
        {
            point += addPoint;
        }
        else
        {
            point = int.MaxValue;
        }

        return point;
    }
    public void SetPoint(int point)
    {
        // Replaces the balance directly, with none of the checks in AddPoint.
        this.point = point;
    }

    public int AddPointStaf(int addPoint)
    {
        // Same overflow guard as AddPoint, applied to pointStaf.
        long tempLongCalculation = (long)pointStaf + (long)addPoint;
        if (tempLongCalculation < int.MaxValue)
        {
            pointStaf += addPoint;
        }
        else
        {
            pointStaf = int.MaxValue;
        }

        return pointStaf;
    }

    public void SetPointStaf(int point)
    {
        this.pointStaf = point;
    }

    /** add ticket */
    public int AddTicket(int addTicket)
    {
        ticket += addTicket;
        return ticket;
    }
    public void SetTicket(int ticket)
    {
        this.ticket = ticket;
    }

    public int GetFoodQuantity(int foodId)
    {
        // Foods with no entry report 0 stock.
        if (foodInfos.ContainsKey(foodId))
        {
            return foodInfos[foodId].quantity;
        }
        else
        {
            return 0;
        }
    }

    /**
     *tra ve so luong thuc an da dua cho nguoi choi trong game
     */
    public int GetFoodStats(int foodId)
    {
        // Returns -1 for a food never received, so callers can tell "never had" apart from 0.
        if (statsFood.ContainsKey(foodId))
        {
            return statsFood[foodId];
        }
        else
        {
            return -1;
        }
    }

    public FoodInfo GetFoodInfo(int foodId)
    {
        if (foodInfos.ContainsKey(foodId))
        {
            // Returns the stored object itself, so changes made to it by the caller change the
            // saved state.
            return foodInfos[foodId];
        }
        else
        {
            return null;
        }
    }

    public List<int> GetFoodsStats()
    {
        // Returns the food ids that appear in statsFood, not their amounts.
        int[] foods = new int[statsFood.Count];
        statsFood.Keys.CopyTo(foods, 0);
        return new List<int>(foods);
    }
    #endregion

    #region PROCESSOR
    public int GetProcessorState(int id)
    {
        // Missing ids are filled in lazily and stay in boughtProcessor: id 1 starts bought (1), id
        // 2 starts unlocked (0), and any higher id gets 0 only if the previous id's state is
        // exactly 1, otherwise -1.
        if (boughtProcessor.ContainsKey(id))
        {
            return boughtProcessor[id];
        }
        else
        {
            if (id == 1)
            {
                boughtProcessor.Add(id, 1);
            }
            else if (id == 2)
            {
                boughtProcessor.Add(id, 0);
            }
            else
            {
                // Recursion walks down to id 2 and records every lower id on the way. Example with
                // an empty dictionary and id 4: id 2 gets 0, so id 3 gets -1, so id 4 gets -1.
                int temp = GetProcessorState(id - 1);
                if (temp == 1)
                {
                    boughtProcessor.Add(id, 0);
                }
                else
                {
                    boughtProcessor.Add(id, -1);
                }
            }
            return boughtProcessor[id];
        }
    }

    public bool BuyProcessor(int id, int price)
    {
        // The points check comes first; on any failure nothing is deducted.
        if (point >= price)
        {
            if (boughtProcessor.ContainsKey(id))
            {
                // Only a state of 0 can be bought; buying sets level 0 (value 1) and makes the
                // next id purchasable.
                if (boughtProcessor[id] == 0)
                {
                    boughtProcessor[id] = 1;//active procesor
                    UnlockProcessor(id + 1);
                }
                else
                {
                    Debug.LogWarning("Lock or Bought already Processor " + id); //bug
                    return false;
                }
            }
            else
            {
                // An id with no entry is recorded as bought straight away, and unlike the branch
                // above the next id is not unlocked.
                boughtProcessor.Add(id, 1);//add first value
                if (Global.IsDebug)
                {
                    Debug.Log("boughtProcessor: " + boughtProcessor.Count);
                }
            }
            // Reached by both successful branches, so the price is taken only when a purchase
            // happened.
            point -= price;
            return true;
        }
        return false;
    }

    private void UnlockProcessor(int id)
    {
        // Raises a locked (-1) processor to 0 and adds a missing one as 0; a processor that is
        // already 0 or bought is left as it is.
        if (boughtProcessor.ContainsKey(id))
        {
            if (boughtProcessor[id] == -1)
            {
                boughtProcessor[id] = 0;
            }
        }
        else
        {
            boughtProcessor.Add(id, 0);// not boutgh
        }
    }

    public bool IsBoughtProcessor(int id)
    {
        // True for any bought level, from value 1 up to 4.
        if (boughtProcessor.ContainsKey(id) && boughtProcessor[id] >= 1)
        {
            return true;
        }
        return false;
    }

    public int GetLevelProcessor(int id)
    {
        if (boughtProcessor.ContainsKey(id))
        {
            // Bought values 1 to 4 map to levels 0 to 3; an unbought state of 0 gives -1, a locked
            // -1 gives -2, and a missing id gives -1.
            return boughtProcessor[id] - 1;
        }
        return -1;
    }

    public DLevelProcessor GetNextLevelProcessor(int id)
    {
        int currentLevel = this.GetLevelProcessor(id);
        // Looks up the table row one level above the current one; for a processor at max level
        // that is level 4.
        return DLevelProcessorTable.GetLevelProcessor(id, currentLevel + 1);
    }

    public DLevelProcessor GetCurrentLevelProcessor(int id)
    {
        int currentLevel = this.GetLevelProcessor(id);
        return DLevelProcessorTable.GetLevelProcessor(id, currentLevel);
    }

    public bool IsLevelMaxProcessor(int id)
    {
        // Value 4 is level 3, the highest LevelupProcessor allows.
        if (boughtProcessor.ContainsKey(id) && boughtProcessor[id] == 4)
        {
            return true;
        }
        return false;
    }

    public bool LevelupProcessor(int id, int price)
    {
        if (point >= price)
        {
            if (boughtProcessor.ContainsKey(id))
            {
                int currentLevel = boughtProcessor[id];
                // Only bought processors below max can rise, so values 1, 2 and 3 move to 2, 3 and
                // 4, and the price is paid only then.
                if (currentLevel > 0 && currentLevel < 4)
                {
                    boughtProcessor[id]++;
                    point -= price;
                    return true;
                }
                else
                {
                    if (Global.IsDebug)
                    {
                        Debug.Log("Locked or Not bought or Got MAX");
                    }
                }
                return false;
            }
            if (Global.IsDebug)
            {
                Debug.LogWarning("Bug: Still Not Bought Processor " + id); //bug
            }
            return false;
        }
        if (Global.IsDebug)
        {
            Debug.Log("Not Enought Money");
        }
        return false;
    }

    #endregion

    #region LEVEL
    public bool UnlockLevelWarehouse(int level, int price_buy_cash)
    {
        // The level is set to whatever is passed, with no check that it follows the current one;
        // the price is paid in tickets.
        if (ticket >= price_buy_cash)
        {
            levelWarehouse = level;
            ticket -= price_buy_cash;

            // An upgrade always tries to move part of the mini-game food into stock, whatever the
            // current stock is.
            CheckWareHouseToAddMiniGameBonus();
            return true;
        }
        return false;
    }

    public bool UnlockLevelField(int fieldId, int level)
    {
        // The price is the table's price_buy_gold for the target level, paid in points.
        DLevelField curTable = DLevelFieldTable.GetLevelField(fieldId, level);
        int price = curTable.price_buy_gold;

        if (point < price)
            return false;

        // A field with no entry counts as level 1, so the only accepted target is 2; otherwise the
        // target must be exactly one above the stored level, e.g. stored 3 accepts 4 but not 5.
        if (!levelField.ContainsKey(fieldId))
        {
            if (level == 2)
            {
                levelField.Add(fieldId, level);
                point -= price;
                return true;
            }
        }
        else if (levelField[fieldId] == level - 1)
        {
            levelField[fieldId] = level;
            point -= price;
            return true;
        }

        return false;
    }

    public DLevelField GetCurrentLevelField(int fieldId)
    {
        if (!levelField.ContainsKey(fieldId))
        {
            levelField.Add(fieldId, 1);
        }
        int curLevel = levelField[fieldId];
        return DLevelFieldTable.GetLevelField(fieldId, curLevel);
    }

    public bool UnlockLevelWorker(int workerId, int level)
    {
        // Same steps as UnlockLevelField, but the table's price_buy_gold value is compared with
        // and taken from tickets instead of points.
        DLevelWorker curTable = DLevelWorkerTable.GetLevelWorker(workerId, level);
        int price = curTable.price_buy_gold;

        if (ticket < price)
            return false;

        if (!levelWorker.ContainsKey(workerId))
        {
            if (level == 2)
            {
                levelWorker.Add(workerId, level);
                ticket -= price;
                return true;
            }
        }
        else if (levelWorker[workerId] == level - 1)
        {
            levelWorker[workerId] = level;
            ticket -= price;
            return true;
        }

        return false;
    }

    public DLevelWorker GetCurrentLevelWorker(int workerId)
    {
        if (!levelWorker.ContainsKey(workerId))
        {
            // Stores the default level 1 so later unlocks can check against it.
            levelWorker.Add(workerId, 1);
        }
        int curLevel = levelWorker[workerId];
        return DLevelWorkerTable.GetLevelWorker(workerId, curLevel);
    }
    #endregion
    #region Save/Load

    public void CopyFrom(UserDataTemp temp)
    {
        // Reverses CopyTo field by field; a new saved field has to be added to both methods or it
        // will not survive a save and load.
        this.gameVersion = temp.gameVersion;

        this.levelWarehouse = temp.levelWarehouse;
        this.point = temp.point;
        this.ticket = temp.ticket;
        this.pointStaf = temp.pointStaf;
        this.missionCompletedTimes = temp.missionCompletedTimes;

        this.unlockWallpaperFood = temp.unlockWallpaperFood;
        this.unlockWallpaperCharacter = temp.unlockWallpaperCharacter;
        this.unlockWallpaperProcessor = temp.unlockWallpaperProcessor;

        // The ConvertInt and Convert methods of UserDataTemp rebuild int-keyed dictionaries from
        // the string-keyed ones written by CopyTo.
        this.levelField = temp.ConvertInt(temp.levelField);
        this.levelWorker = temp.ConvertInt(temp.levelWorker);
        this.statsFood = temp.ConvertInt(temp.statsFood);
        this.boughtProcessor = temp.ConvertInt(temp.boughtProcessor);
        this.newInNoteIndex = temp.ConvertInt(temp.newInNoteIndex);
        this.processorNewInNote = temp.ConvertInt(temp.processorNewInNote);
        this.workerNewInNote = temp.ConvertInt(temp.workerNewInNote);
        this.unlockedWorkers = temp.ConvertInt(temp.unlockedWorkers);

        this.foodInfos = temp.Convert(temp.foodInfos);
        this.agriProductInfoList = temp.Convert(temp.agriProductInfoList);
        this.processingInfoList = temp.Convert(temp.processingInfoList);
        this.itemInfoList = temp.Convert(temp.itemInfoList);
        this.nextLoginBonus = temp.Convert(temp.nextLoginBonus);

        this.minigameFood = temp.ConvertInt(temp.minigameFood);
    }

    public UserDataTemp CopyTo()
    {
        // Only state written here is saved; isLoaded and the static isUpdateBonusMinigame are not.
        UserDataTemp temp = new UserDataTemp();
        temp.gameVersion = this.gameVersion;

        temp.levelWarehouse = this.levelWarehouse;
        temp.point = this.point;
        temp.pointStaf = this.pointStaf;
        temp.ticket = this.ticket;
        temp.missionCompletedTimes = this.missionCompletedTimes;

        temp.unlockWallpaperFood = this.unlockWallpaperFood;
        temp.unlockWallpaperCharacter = this.unlockWallpaperCharacter;
        temp.unlockWallpaperProcessor = this.unlockWallpaperProcessor;

        temp.statsFood = this.ConvertString(this.statsFood);
        temp.levelField = this.ConvertString(this.levelField);
        temp.levelWorker = this.ConvertString(this.levelWorker);
        temp.boughtProcessor = this.ConvertString(this.boughtProcessor);
        temp.newInNoteIndex = this.ConvertString(this.newInNoteIndex);
        temp.processorNewInNote = this.ConvertString(this.processorNewInNote);
        temp.workerNewInNote = this.ConvertString(this.workerNewInNote);
        temp.unlockedWorkers = this.ConvertString(this.unlockedWorkers);

        temp.foodInfos = this.Convert(this.foodInfos);
        temp.agriProductInfoList = this.Convert(this.agriProductInfoList);
        temp.processingInfoList = this.Convert(this.processingInfoList);
        temp.itemInfoList = this.Convert(this.itemInfoList);
        temp.nextLoginBonus = this.Convert(this.nextLoginBonus);
        temp.minigameFood = this.ConvertString(this.minigameFood);
        return temp;
    }

    /// <summary>
    /// Example: {3: 7} becomes {"3": IntClass with val 7}; int values are wrapped in IntClass for
    /// the string-keyed form.
    /// </summary>
    public Dictionary<string, IntClass> ConvertString(Dictionary<int, int> dict)
    {
        Dictionary<string, IntClass> temp = new Dictionary<string, IntClass>();

        foreach (KeyValuePair<int, int> entry in dict)
        {
            IntClass val = new IntClass();
            val.val = entry.Value;
            temp.Add(entry.Key.ToString(), val);
        }
        return temp;
    }

    /// <summary>
    /// Only the keys are converted to strings; values are added as they are, so reference-type
    /// values such as FoodInfo are the same objects in both dictionaries.
    /// </summary>
    public Dictionary<string, T> Convert<T>(Dictionary<int, T> dict)
    {
        Dictionary<string, T> temp = new Dictionary<string, T>();

        foreach (KeyValuePair<int, T> entry in dict)
        {
            temp.Add(entry.Key.ToString(), entry.Value);
        }
        return temp;
    }
    public void Save()
    {
        // Skipped before Load has run, so unloaded defaults cannot overwrite the stored data.
        if (!isLoaded)
            return;

        UserDataTemp temp = this.CopyTo();
        temp.Save();
        if (Global.IsDebug)
        {
            Debug.Log("Saved");
        }

    }
    public void Load()
    {
        // A new UserDataTemp reads the stored data, and CopyFrom then replaces every saved field
        // of this object.
        UserDataTemp temp = new UserDataTemp();
        temp.Load();

        this.CopyFrom(temp);
        this.isLoaded = true;

        if (Global.IsDebug)
        {
            Debug.Log("Loaded");
        }
    }
    #endregion

    public void SetAgriInfoList(Dictionary<int, AgriProductInfo> infos)
    {
        // Stores the caller's dictionary itself, so the caller's later changes to it are what gets
        // saved.
        this.agriProductInfoList = infos;
    }

    public void SetProcessingInfoList(Dictionary<int, ProcessorProcessingInfo> processingInfos)
    {
        this.processingInfoList = processingInfos;
    }

    public Dictionary<int, AgriProductInfo> GetAgriInfoList()
    {
        return this.agriProductInfoList;
    }

    public ProcessorProcessingInfo GetSavedProcessingInfo(int processorId, int slot)
    {
        // Processor and slot share one key: processor 3, slot 2 gives 32. Keys stay distinct only
        // while slot is 0 to 9.
        int counter = processorId * 10 + slot;
        if (this.processingInfoList.ContainsKey(counter))
        {
            return this.processingInfoList[counter];
        }
        return null;
    }

    public ProcessorProcessingInfo[] GetSavedProcessingInfos()
    {
        ProcessorProcessingInfo[] infos = new ProcessorProcessingInfo[this.processingInfoList.Count];
        // The array follows the dictionary's enumeration order, not processor or slot order.
        this.processingInfoList.Values.CopyTo(infos, 0);
        return infos;
    }

    #region BoughtProcessor
    public List<int> GetBoughtProcessors()
    {
        // An empty dictionary is seeded with processor 1 as bought, so at least one id is returned
        // and the seed stays in the data.
        if (boughtProcessor.Count == 0) { boughtProcessor.Add(1, 1); }
        List<int> boughts = new List<int>();
        foreach (KeyValuePair<int, int> entry in boughtProcessor)
        {
            if (entry.Value >= 1)
            {
                boughts.Add(entry.Key);
            }
        }
        return boughts;
    }
    #endregion
    #region Mission
    public int ReportCompleteMission(int missionId)
    {
        // The mission id is not used; each report adds one to the total and returns the new total.
        return ++missionCompletedTimes;
    }

    public void LevelMissionUp()
    {
    }
    #endregion

    #region OTHER
    /**
     * add food item to shop and deduct 
     * ticket 
     * */
    public bool BuyItem(DItemShop item)
    {
        // check money again
        if (ticket >= item.price_buy_cash)
        {
            // The ticket price is taken before the tutorial check, so during a tutorial the
            // purchase is paid for and returns true, but no item is recorded.
            ticket -= item.price_buy_cash;

            if (!TutorialManager.Instance.IsRunningTutorial)
            {

                ItemInfo itemInfo = new ItemInfo();
                itemInfo.id = item.id;
                // Duration is in minutes: 30 gives an end time 30 minutes from now, and a negative
                // duration gives DateTime.MaxValue, which never expires.
                if (item.duration >= 0)
                {
                    //khong phai maxTime
                    itemInfo.endTime = System.DateTime.Now.AddMinutes(item.duration);
                }
                else
                {
                    itemInfo.endTime = System.DateTime.MaxValue;
                }

                // Buying an item already held replaces its entry, so the timer restarts from the
                // moment of purchase.
                if (itemInfoList.ContainsKey(itemInfo.id))
                {
                    itemInfoList[itemInfo.id] = itemInfo;
                }
                else
                {
                    itemInfoList.Add(itemInfo.id, itemInfo);
                }

                // Runs after the new item is stored, so it only removes other ids and never the
                // item just bought.
                RemoveWeakerItems(itemInfo);
            }

            return true;
        }
        return false;
    }

    void RemoveWeakerItem(ItemInfo itemInfo, int bigger, int smaller)
    {
        // The weaker item is dropped only when the bought item is the stronger one of the pair.
        if (itemInfo.id == bigger && itemInfoList.ContainsKey(smaller))
        {
            itemInfoList.Remove(smaller);
        }
    }

    void RemoveWeakerItems(ItemInfo itemInfo)
    {
        // Pairs are stronger-weaker: 8 removes 4, 9 removes 3, 10 removes 2. GetUnlockList uses
        // the same pairs, so holding either item of a pair unlocks the person tied to it.
        RemoveWeakerItem(itemInfo, 8, 4);
        RemoveWeakerItem(itemInfo, 9, 3);
        RemoveWeakerItem(itemInfo, 10, 2);
    }
    /**
     * Hack item, ignore price and time duration
     * 
     * 
     * */
    public bool HackItem(int id)
    {
        // Adds the item only when it is absent and no tutorial runs. Its end time is now, so
        // HasItem and GetItem report it as not held, but its presence in itemInfoList still counts
        // for IsUnlockedPerson. The result is always true.
        if (!TutorialManager.Instance.IsRunningTutorial && !itemInfoList.ContainsKey(id))
        {
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.id = id;
            itemInfo.endTime = System.DateTime.Now; //HACK to expire
            itemInfoList.Add(itemInfo.id, itemInfo);
        }
        return true;
    }

    public bool HasItem(int id)
    {
        bool hasItem = false;
        if (itemInfoList.ContainsKey(id))
        {
            System.DateTime endTime = itemInfoList[id].endTime;
            // Uses DateTime.Now and a strict comparison, so at the exact end time the item no
            // longer counts.
            hasItem = System.DateTime.Now < endTime;
        }
        return hasItem;
    }

    public int GetLevelMission()
    {
        // The number of bought processors is kept between 1 and the table's max level. Example: 5
        // bought with a max of 4 gives 4. GetBoughtProcessors may seed processor 1 as a side
        // effect.
        int levelMission = GetBoughtProcessors().Count;
        if (levelMission <= 0) levelMission = 1;
        int maxLevel = DExchangeTable.GetMaxLevel();
        if (levelMission > maxLevel) levelMission = maxLevel;
        return levelMission;
    }

    public int GetLevelMissionForSpecial()
    {
        // Same rule as GetLevelMission, capped by DExchangeSpecialTable instead.
        int levelMission = GetBoughtProcessors().Count;
        if (levelMission <= 0) levelMission = 1;
        int maxLevel = DExchangeSpecialTable.GetMaxLevel();
        if (levelMission > maxLevel) levelMission = maxLevel;
        return levelMission;
    }

    public ItemInfo GetItem(int id)
    {
        if (itemInfoList.ContainsKey(id))
        {
            ItemInfo itemInfo = itemInfoList[id];
            // Expired items return null, the same as unknown ids.
            if (System.DateTime.Now < itemInfo.endTime)
            {
                return itemInfo;
            }
        }
        return null;
    }

    public List<ItemInfo> GetItems()
    {
        List<ItemInfo> items = new List<ItemInfo>();
        foreach (KeyValuePair<int, ItemInfo> entry in itemInfoList)
        {
            // Unlike HasItem and GetItem, this compares with GameTime.Now and still includes an
            // item at the exact end time.
            if (GameTime.Now <= entry.Value.endTime)
            {
                items.Add(entry.Value);
            }
        }
        return items;
    }
        
    /**
     * Processor 1 is open
     * */
    public bool IsUnlockedProcessor(int processorId)
    {
        // Processor 1 always counts as unlocked, even with no entry; other ids need a bought value
        // of 1 or more.
        if (processorId == 1) return true;
        if (boughtProcessor.ContainsKey(processorId) && boughtProcessor[processorId] >= 1)
        {
            return true;
        }
        return false;
    }

    public bool IsUnlockedPerson(int id)
    {
        // An unknown person is not unlocked, and id_for_unlock of -1 unlocks at once. Otherwise
        // the type decides: 1 is always unlocked, 2 needs one of its items, 3 needs an entry in
        // unlockedWorkers, and any other type is locked.
        DPerson person = DPersonTable.GetPerson(id);
        if (person == null)
        {
            return false;
        }

        if (person.id_for_unlock == -1)
        {
            return true;
        }

        switch (person.type)
        {
            //food
            case 1:
                {
                    return true;
                }
            //skill
            case 2:
                {
                    //id_for_unlock la item id.
                    int[] unlockList = GetUnlockList(person);
                    // Any recorded entry counts, expired or not, so an item added by HackItem or
                    // an expired purchase still unlocks the person.
                    foreach (int itemId in unlockList)
                    {
                        if (itemInfoList.ContainsKey(itemId))
                        {
                            return true;
                        }
                    }
                    // Leaving the switch means no listed item was found, and the method returns
                    // false.
                    break;
                }
            //worker.
            case 3:
                {
                    return this.unlockedWorkers.ContainsKey(id);
                }
            default:
                {
                    return false;
                }
        }
        return false;
    }

    int[] GetUnlockList(DPerson person)
    {
        // Ids 2, 3 and 4 also accept their stronger pair item (10, 9 and 8); any other id needs
        // only itself.
        if (person.id_for_unlock == 2)
        {
            return new int[] { 2, 10 };
        }
        else if (person.id_for_unlock == 3)
        {
            return new int[] { 3, 9 };
        }
        else if (person.id_for_unlock == 4)
        {
            return new int[] { 4, 8 };
        }
        return new int[] { person.id_for_unlock };
    }
    #endregion
    #region Note Indexs
    public void SetNewInNote(int foodId, bool isNew)
    {
        // A food seen for the first time gets a FoodInfo so the flag has somewhere to live; it is
        // not added to statsFood, so GetAllFoods does not list it.
        if (!foodInfos.ContainsKey(foodId))
        {
            FoodInfo foodInfo = new FoodInfo(foodId);
            foodInfos.Add(foodId, foodInfo);
        }
        foodInfos[foodId].isNewInNote = isNew;
    }
    public void SetNewInWareHouse(int foodId, bool isNew)
    {
        // Same lazy creation as SetNewInNote, for the warehouse flag.
        if (!foodInfos.ContainsKey(foodId))
        {
            FoodInfo foodInfo = new FoodInfo(foodId);
            foodInfos.Add(foodId, foodInfo);
        }
        foodInfos[foodId].isNewInWare = isNew;
    }

    public void SetNewInProcessor(int foodId, bool isNew)
    {
        // Same lazy creation, for the processor flag.
        if (!foodInfos.ContainsKey(foodId))
        {
            FoodInfo foodInfo = new FoodInfo(foodId);
            foodInfos.Add(foodId, foodInfo);
        }
        foodInfos[foodId].isNewInProc = isNew;
    }

    public System.DateTime NextLoginBonus
    {
        get
        {
            // A stored time is returned as it is. The first read stores a due time
            // LOGIN_BONUS_DELAY minutes after GameTime.Now, so reading this property can change
            // the saved data.
            if (nextLoginBonus != null)
            {
                if (nextLoginBonus.ContainsKey(1))
                {
                    return nextLoginBonus[1];
                }
                else
                {
                    // With key 1 missing, control falls through to the code below, which replaces
                    // the whole dictionary; the time computed there is the one stored and
                    // returned.
                    System.DateTime val = GameTime.Now.AddMinutes(Global.LOGIN_BONUS_DELAY);
                    nextLoginBonus.Add(1, val);
                }
            }

            nextLoginBonus = new Dictionary<int, System.DateTime>();
            System.DateTime next = GameTime.Now.AddMinutes(Global.LOGIN_BONUS_DELAY);

            nextLoginBonus.Add(1, next);
            return next;
        }

        set
        {
            if (Global.IsDebug)
            {
                Debug.Log("save next bonus login: " + value);
            }
            // Creates the dictionary when needed and then stores the value under key 1.
            if (nextLoginBonus == null)
            {
                nextLoginBonus = new Dictionary<int, System.DateTime>();
            }

            if (nextLoginBonus.ContainsKey(1))
            {
                nextLoginBonus[1] = value;
            }
            else
            {
                nextLoginBonus.Add(1, value);
            }
        }
    }

    public bool IsNewInNoteIndex(Global.NoteTab type)
    {
        int t = (int)type;

        // A stored value of 1 means new. With nothing stored, the Food tab starts as not new and
        // every other tab starts as new.
        if (newInNoteIndex.ContainsKey(t))
        {
            return newInNoteIndex[t] == 1;
        }

        //Truong hop lan dau tien vao:
        if (type == Global.NoteTab.Food)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    public void SetNewInNoteIndex(Global.NoteTab type, bool isNew)
    {
        int t = (int)type;

        // The flag is stored as 1 or 0 and created on first use.
        int val = isNew ? 1 : 0;

        if (newInNoteIndex.ContainsKey(t))
        {
            newInNoteIndex[t] = val;
        }
        else
        {
            newInNoteIndex.Add(t, val);
        }
    }


    public bool IsNewInNote(Global.NoteTab type, int id)
    {
        // Food flags live in each FoodInfo; an unknown food is not new.
        if (type == Global.NoteTab.Food)
        {
            FoodInfo foodInfo = this.GetFoodInfo(id);
            if (foodInfo != null)
            {
                return foodInfo.isNewInNote;
            }
            else
            {
                return false;
            }
        }

        // Every tab other than Processor, including ones that are neither food nor worker, reads
        // the worker dictionary.
        Dictionary<int, int> dic = (type == Global.NoteTab.Processor) ? processorNewInNote : workerNewInNote;

        if (dic.ContainsKey(id))
        {
            return dic[id] == 1;
        }
        else
        {
            //neu chua co value bao gio:
            if (type == Global.NoteTab.Processor)
            {
                //may tron bat dau
                return id == 1;
            }
            else
            {
                // Workers 1, 2, 3 and 10 start as new until a value is stored for them.
                return id == 1 || id == 2 || id == 3 || id == 10;
            }
        }

    }

    public void SetNewInNote(Global.NoteTab type, int id, bool isNew)
    {
        if (type == Global.NoteTab.Food)
        {
            // Food flags go through the FoodInfo path, which creates the entry if needed.
            this.SetNewInNote(id, isNew);
        }
        else
        {
            int val = isNew ? 1 : 0;

            // Uses the same tab-to-dictionary choice as IsNewInNote, so a flag read back comes
            // from the dictionary it was written to.
            Dictionary<int, int> dic = (type == Global.NoteTab.Processor) ? processorNewInNote : workerNewInNote;

            if (dic.ContainsKey(id))
            {
                dic[id] = val;
            }
            else
            {
                dic.Add(id, val);
            }
        }
    }

    public void SetUnlockedWorker(int workerId)
    {
        Dictionary<int, int> dics = this.unlockedWorkers;
        // Unlocking is one-way and repeat calls change nothing; IsUnlockedPerson only checks that
        // the key exists.
        if (!dics.ContainsKey(workerId))
        {
            dics.Add(workerId, 1);
        }
    }
    #endregion

    #region Wallpapers
    public bool IsUnlockWallpaperBefore(Global.NoteTab type)
    {
        switch (type)
        {
            case Global.NoteTab.Food:
                {
                    // Only a stored 1 means unlocked; tabs without a case are never unlocked.
                    return this.unlockWallpaperFood == 1;
                }

            case Global.NoteTab.Worker:
                {
                    return this.unlockWallpaperCharacter == 1;
                }

            case Global.NoteTab.Processor:
                {
                    return this.unlockWallpaperProcessor == 1;
                }
            default:
                return false;
        }
    }

    public void SetUnlockWallpaper(Global.NoteTab type, bool isUnlock)
    {
        if (Global.IsDebug)
        {
            Debug.Log("SetUnlockWallpaper: " + type + " " + isUnlock);
        }

        // Tabs without a case are ignored and nothing is stored for them.
        int wallState = isUnlock ? 1 : 0;
        switch (type)
        {
            case Global.NoteTab.Food:
                {
                    this.unlockWallpaperFood = wallState;
                    break;
                }

            case Global.NoteTab.Worker:
                {
                    this.unlockWallpaperCharacter = wallState;
                    break;
                }

            case Global.NoteTab.Processor:
                {
                    this.unlockWallpaperProcessor = wallState;
                    break;
                }
        }
    }

    public int GameVersion { get { return this.gameVersion; } set { this.gameVersion = value; } }

    #endregion
    #region MINIGAME FOOD
    /**
     * save food and return total number of that food being saved
     */
    public int MiniGameSaveFood(int foodId, int quantity)
    {
        // Only positive amounts are kept, and amounts over 1000 are turned into 0 by ClampFoodAdd
        // first. The return value is the total now held for that food, or 0 if none.
        quantity = ClampFoodAdd(quantity);
        if (quantity > 0)
        {
            if (minigameFood.ContainsKey(foodId))
            {
                minigameFood[foodId] += quantity;
            }
            else
            {
                minigameFood.Add(foodId, quantity);
            }
        }

        return minigameFood.ContainsKey(foodId) ? minigameFood[foodId] : 0;
    }

    private void CheckWareHouseToAddMiniGameBonus(int foodId)
    {
        // The flag is cleared on every call, so it shows only the result of the latest check.
        isUpdateBonusMinigame = false;
        if (foodInfos[foodId].quantity <= 0 && minigameFood.Keys.Count > 0)
        {
            int[] foods = new int[minigameFood.Keys.Count];
            minigameFood.Keys.CopyTo(foods, 0);
            // The food moved is the first key in dictionary order, which need not be the food that
            // just ran out.
            int addFoodId = foods[0];
            AddMiniGameFoodPart(addFoodId);

            isUpdateBonusMinigame = true;
        }
    }

    // Kept mini-game food goes to the warehouse at most 1000 at a time.
    private void AddMiniGameFoodPart(int addFoodId)
    {
        // Moving at most 1000 keeps the amount inside ClampFoodAdd's limit, so AddFood does not
        // turn it into 0. Example: 2500 stored moves 1000 and leaves 1500, while 300 stored moves
        // all 300 and removes the entry. The moved amount also counts in statsFood.
        int addQuantity = Mathf.Min(minigameFood[addFoodId], 1000);
        AddFood(addFoodId, addQuantity);
        minigameFood[addFoodId] -= addQuantity;
        if (minigameFood[addFoodId] <= 0) minigameFood.Remove(addFoodId);
    }

    private void CheckWareHouseToAddMiniGameBonus()
    {
        // Unlike the overload taking a food id, this one ignores stock levels and moves food
        // whenever any mini-game food is held.
        isUpdateBonusMinigame = false;
        if (minigameFood.Keys.Count > 0)
        {
            int[] foods = new int[minigameFood.Keys.Count];
            minigameFood.Keys.CopyTo(foods, 0);
            int addFoodId = foods[0];
            AddMiniGameFoodPart(addFoodId);

            isUpdateBonusMinigame = true;
        }
    }
    #endregion
}
