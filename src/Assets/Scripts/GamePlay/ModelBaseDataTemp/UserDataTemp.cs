/*
 * Keeps the player's progress in memory and persists it through Unity PlayerPrefs. Plain counters
 * are stored as ints, and each dictionary is stored as a LitJson string under a key equal to its
 * field name. Load reads every value back with defaults for first runs, and Save writes them all
 * and then flushes. Dictionaries are keyed by strings, and Convert and ConvertInt produce
 * int-keyed copies for callers.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class UserDataTemp {

    /// <summary>
    /// Starts at 1, and Load also falls back to 1 when no value has been saved yet.
    /// </summary>
    public int levelWarehouse = 1;
    public int gameVersion;

    /// <summary>
    /// ConvertInt turns this and the other IntClass dictionaries into plain int-to-int maps of
    /// their val fields.
    /// </summary>
    public Dictionary<string, IntClass> levelField;
    public Dictionary<string, IntClass> levelWorker;
    public Dictionary<string, IntClass> statsFood;
    public Dictionary<string, IntClass> boughtProcessor;
    
	public Dictionary<string, AgriProductInfo> agriProductInfoList;
	public Dictionary<string, ProcessorProcessingInfo> processingInfoList;
	public Dictionary<string, ItemInfo> itemInfoList;
    public Dictionary<string, FoodInfo> foodInfos;
    public Dictionary<string, System.DateTime> nextLoginBonus;

    public Dictionary<string, IntClass> minigameFood;

    /// <summary>
    /// Saved with SetInt under their own names. Load defaults these to 0 when absent, except
    /// ticket, which starts at 50.
    /// </summary>
    public int point;
    public int pointStaf;
    public int ticket;
    public int missionCompletedTimes;
    public int unlockWallpaperFood;
    public int unlockWallpaperCharacter;
    public int unlockWallpaperProcessor;

    // Note
    public Dictionary<string, IntClass> newInNoteIndex;
    public Dictionary<string, IntClass> processorNewInNote;
    public Dictionary<string, IntClass> workerNewInNote;
    public Dictionary<string, IntClass> unlockedWorkers;


    public void Save() {
        // Neu dang chay tutorial thi K luu
        if (TutorialManager.Instance.IsRunningTutorial) {
            return;
        }

        // Config Variable
        PlayerPrefs.SetInt("gameVersion", gameVersion);
        PlayerPrefs.SetInt("levelWarehouse", levelWarehouse);

        PlayerPrefs.SetInt("point", point);
        PlayerPrefs.SetInt("pointStaf", pointStaf);
        PlayerPrefs.SetInt("ticket", ticket);
        PlayerPrefs.SetInt("missionCompletedTimes", missionCompletedTimes);
        PlayerPrefs.SetInt("unlockWallpaperFood", unlockWallpaperFood);
        PlayerPrefs.SetInt("unlockWallpaperCharacter", unlockWallpaperCharacter);
        PlayerPrefs.SetInt("unlockWallpaperProcessor", unlockWallpaperProcessor);

        //Save levelField, levelWorker
        PlayerPrefs.SetString("levelField", JsonMapper.ToJson(levelField));
        PlayerPrefs.SetString("levelWorker", JsonMapper.ToJson(levelWorker));
        PlayerPrefs.SetString("foodInfos", JsonMapper.ToJson(foodInfos));
        PlayerPrefs.SetString("statsFood", JsonMapper.ToJson(statsFood));
        PlayerPrefs.SetString("boughtProcessor", JsonMapper.ToJson(boughtProcessor));

        PlayerPrefs.SetString("agriProductInfoList", JsonMapper.ToJson(agriProductInfoList));
        PlayerPrefs.SetString("processingInfoList", JsonMapper.ToJson(processingInfoList));
        PlayerPrefs.SetString("itemInfoList", JsonMapper.ToJson(itemInfoList));
        PlayerPrefs.SetString("nextLoginBonus", JsonMapper.ToJson(nextLoginBonus));

        // Note
        PlayerPrefs.SetString("newInNoteIndex", JsonMapper.ToJson(newInNoteIndex));
        PlayerPrefs.SetString("unlockedWorkers", JsonMapper.ToJson(unlockedWorkers));
        PlayerPrefs.SetString("processorNewInNote", JsonMapper.ToJson(processorNewInNote));
        PlayerPrefs.SetString("workerNewInNote", JsonMapper.ToJson(workerNewInNote));

        // Minigame
        PlayerPrefs.SetString("minigameFood", JsonMapper.ToJson(minigameFood));


        // Flushes all the preceding Set calls to storage in one step.
        PlayerPrefs.Save();
    }

    public void Load() {
        gameVersion = PlayerPrefs.GetInt("gameVersion", 1);
        levelWarehouse = PlayerPrefs.GetInt("levelWarehouse", 1);
        point = PlayerPrefs.GetInt("point", 0);
        pointStaf = PlayerPrefs.GetInt("pointStaf", 0);
        ticket = PlayerPrefs.GetInt("ticket", 50);
        missionCompletedTimes = PlayerPrefs.GetInt("missionCompletedTimes", 0);
        unlockWallpaperFood = PlayerPrefs.GetInt("unlockWallpaperFood", 0);
        unlockWallpaperCharacter = PlayerPrefs.GetInt("unlockWallpaperCharacter", 0);
        unlockWallpaperProcessor = PlayerPrefs.GetInt("unlockWallpaperProcessor", 0);

        LoadObjectFromPlayerPref(ref levelField, "levelField");
        LoadObjectFromPlayerPref(ref levelWorker, "levelWorker");
        LoadObjectFromPlayerPref(ref foodInfos, "foodInfos");
        // Runs right after foodInfos is loaded, so any negative quantity read from storage is
        // already clamped before other code sees it.
        HackFoodInfos();
        LoadObjectFromPlayerPref(ref boughtProcessor, "boughtProcessor");
        LoadObjectFromPlayerPref(ref statsFood, "statsFood");

        // Load Note
        LoadObjectFromPlayerPref(ref newInNoteIndex, "newInNoteIndex");
        LoadObjectFromPlayerPref(ref processorNewInNote, "processorNewInNote");
        LoadObjectFromPlayerPref(ref workerNewInNote, "workerNewInNote");
        LoadObjectFromPlayerPref(ref unlockedWorkers, "unlockedWorkers");

        LoadObjectFromPlayerPref(ref agriProductInfoList, "agriProductInfoList");
        LoadObjectFromPlayerPref(ref processingInfoList, "processingInfoList");
        LoadObjectFromPlayerPref(ref itemInfoList, "itemInfoList");


        LoadObjectFromPlayerPref(ref nextLoginBonus, "nextLoginBonus");

        LoadObjectFromPlayerPref(ref minigameFood, "minigameFood");
    }


    /// <summary>
    /// Raises every negative quantity to 0, so -3 becomes 0 and 2 stays 2. Entries with an empty
    /// key or a null value are skipped. Only fields of the existing FoodInfo objects change, not
    /// the dictionary's entries.
    /// </summary>
    void HackFoodInfos() {
        if (foodInfos != null) {
            foreach (KeyValuePair<string, FoodInfo> entry in foodInfos) {
                if (!string.IsNullOrEmpty(entry.Key) && foodInfos[entry.Key] != null && foodInfos[entry.Key].quantity < 0) {
                    foodInfos[entry.Key].quantity = 0;
                }
            }
        }
    }


    /// <summary>
    /// A missing or empty stored string gives a new empty dictionary, so fields are not null after
    /// a first run. Otherwise the stored JSON is parsed, and the result replaces the field through
    /// the ref parameter.
    /// </summary>
    void LoadObjectFromPlayerPref<T>(ref Dictionary<string, T> obj, string key) {
        string jsonInfo = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(jsonInfo)) {
            obj = new Dictionary<string, T>();
        } else {
            obj = JsonMapper.ToObject<Dictionary<string, T>>(jsonInfo);
        }
    }



    /// <summary>
    /// Parses each key as an int and unwraps IntClass.val, so {"3": val 5} becomes {3: 5}. A
    /// non-numeric key makes int.Parse throw. Two keys that parse to the same number, such as "1"
    /// and "01", make Add throw. A null dict throws at the foreach.
    /// </summary>
    public Dictionary<int, int> ConvertInt(Dictionary<string, IntClass> dict) {
        Dictionary<int, int> result = new Dictionary<int, int>();
        foreach (KeyValuePair<string, IntClass> entry in dict) {
            result.Add(int.Parse(entry.Key), entry.Value.val);
        }
        return result;
    }


    /// <summary>
    /// Converts keys exactly as ConvertInt does and fails in the same cases, but passes each value
    /// through unchanged.
    /// </summary>
    public Dictionary<int, T> Convert<T>(Dictionary<string, T> dict) {
        Dictionary<int, T> result = new Dictionary<int, T>();
        foreach (KeyValuePair<string, T> entry in dict) {
            result.Add(int.Parse(entry.Key), entry.Value);
        }
        return result;
    }
}
