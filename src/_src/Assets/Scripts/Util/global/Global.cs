/*
 * Holds the constants and static fields that the rest of the game reads from one place: version
 * numbers, item codes, sound clip names, page sizes, analytics labels, key strings and store
 * product ids. APIManager builds every request path from API.PREFIX plus API_VERSION or
 * API_URAWAZA_VERSION, and it logs requests and responses only while IsDebug is true.
 * BonusListData compares bonus item ids against TICKET_CODE. The class has no setup step. Its
 * static lists and flags are mutable, so any change made by one caller is seen by every other
 * reader.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;


public class Global
{
    /// <summary>
    /// Inserted after API.PREFIX in every request path except API.TRICK. With 0, a path p becomes
    /// API.PREFIX + "0" + p.
    /// </summary>
    public const int   GAME_VERSION                   = 6;
    public const int   API_VERSION                    = 0;
	/// <summary>
	/// Used instead of API_VERSION only when the request path equals API.TRICK, which gives
	/// API.PREFIX + "1" + path.
	/// </summary>
	public const int   API_URAWAZA_VERSION            = 1; 

	public const int   PROCESSOR_MAX_CAN_ADD          = 3;
    public const int   PROCESSOR_MAX_PROCESSING       = 6;

    public const string PR_ENABLE_KEY                  = "pr_enable_key";
    public const string INVITE_CODE_KEY                = "invite_code_key";
    public const string INVITED_COUNT_KEY              = "invited_count_key";
    public const string USED_INVITATION_KEY            = "used_invitation_key";

    /// <summary>
    /// BonusListData.GetInfo matches this item id against BonusData.itemId to total ticket
    /// quantities. POINT_CODE is a separate id.
    /// </summary>
    public const int   TICKET_CODE                     = 1001; 
    public const int   POINT_CODE                      = 1002; 
    public const string    SCREEN_SHOT                 = "screen_shot.png";
    public const string    APPLE_ID                    = "YOUR_APPLE_APP_ID";
    /// <summary>
    /// These folder prefixes are kept apart from the clip names; the BGM_ and SE_ values below hold
    /// bare names with no folder part.
    /// </summary>
    public const string    BMG_FOLDER_PATH             = "Sound/BGM/";
    public const string    SE_FOLDER_PATH              = "Sound/SE/";
    public const string    OFF_BGM_KEY                 = "off_bgm_key";
    public const string    OFF_SE_KEY                  = "off_se_key";
    public const string    OFF_PUSH_KEY                = "off_push_key";
    public const string    SHARE_IMAGE                 = "share_image.png";
    public const string    INVITE_SHARE_IMAGE			= "invite_share_image.png";

    //BGM
    public const string BGM_FARM                       = "bgm1";
    public const string BGM_PROCESSOR                  = "bgm3";
    public const string BGM_MISSION                    = "bgm2";
    public const string BGM_WAREHOUSE                  = "bgm4";
    public const string BGM_NOTE                       = "bgm5";
    public const string BGM_MENU                       = "bgm6";
	public const string BGM_MINIGAME				   = "bgm8";
	public const string BGM_BASEBALL				   = "bgm7";

    //SE
    public const string SE_OK                       = "se1";
    public const string SE_SELECT                   = "se2";
    public const string SE_CANCEL                   = "se3";
    public const string SE_EXCHANGE_SUCCESS         = "se4";
    public const string SE_LEVEL_UP                 = "se5";
    public const string SE_CHARA_BUY                = "se6";
    public const string SE_SPECIAL_EXCHANGE_SUCCESS = "se8";
    public const string SE_EXCHANGE_FAIL            = "se9";
    public const string SE_PROCESSING_COMPLETE      = "se10";
    public const string SE_PROCESSED_MONO_GET       = "se11";
    public const string SE_WAREHOUSE_SELL_GET_POINT = "se_shipping_coin1";
    public const string SE_WAREHOUSE_SELL_LAST_GET_POINT = "shop_buy";
    public const string SE_WAREHOUSE_OK_SELL = "shop_buy";
    public const string SE_BONUS_POPUP              = "se17";
    public const string SE_PAGE_CHANGE              = "se14";
    public const string SE_PROCESSOR_BUY            = "se15";
    public const string SE_TRUCK                    = "se16";
    public const string SE_FOOD                     = "se_f"; 
    public const string SE_GET                      = "se_get";
    public const string SE_DOG                      = "se18";
	public const string SE_SWING					= "se_baseball1";
	public const string SE_CATCH					= "se_baseball2";
	public const string SE_HIT						= "se_baseball3";
	public const string SE_HOMERUN					= "se_baseball4";
	public const string SE_MANGASLASH				= "se_baseball5";
    
    public const int   WAREHOUSE_MAX_BOX_IN_PAGE    = 16;
    public const int   WAREHOUSE_MAX_FOOD_IN_BOX    = 50;

    public const int NOTE_MAX_FOOD_IN_PAGE = 6;
    public const int PROCESSOR_MAX_PROCESSOR_IN_PAGE = 4;

    public const int PROCESSOR_PROCESSOR_DISTANCE = 154;
    /// <summary>
    /// This is static readonly rather than const because C# allows const only for built-in types
    /// such as numbers and strings, not for a struct like Vector3.
    /// </summary>
    public static readonly Vector3 PROCESSOR_PROCESSOR_START_POS = new Vector3(-228, 147, 0);

    public const float LOGIN_BONUS_DELAY            = 600;
    public const float LOGIN_BONUS_DELTA            = 180;

	public const string FARM_TRUCK_LAYER		= "FarmTruck";
	public const float RETURN_FOOD_DELAY        = 0.1f;

	public const string WALLPAPER_FOOD = "wallpaper_food";
	public const string WALLPAPER_PROCESSOR = "wallpaper_processor";
	public const string WALLPAPER_CHARACTER = "wallpaper_character";

    public const string GA_SCR_FARM = "Farm";
    public const string GA_SCR_PROCESSOR = "Processor";
    public const string GA_SCR_MISSION = "Mission";
    public const string GA_SCR_WAREHOUSE = "Warehouse";
    public const string GA_SCR_NOTE = "Note";
	public const string GA_SCR_MINIGAME = "Minigame";
    public const string GA_SCR_MENU = "Menu";
    public const string GA_SCR_PRESENT = "Present";
    public const string GA_SCR_INVITATION = "Invitation";
    public const string GA_SCR_TICKETSHOP = "Ticket Shop";

    
    public const string GA_E_CATALOG_FARM = "Farm";
    public const string GA_E_CATALOG_PRESENT = "Present";
    public const string GA_E_CATALOG_INVITATION = "Invitation";
    public const string GA_E_CATALOG_MISSION = "Mission";
    public const string GA_E_CATALOG_WAREHOUSE = "Warehouse";
    public const string GA_E_CATALOG_PROCESSOR = "Processor";
	public const string GA_E_CATALOG_BASEBALL = "Baseball";
	public const string GA_E_CATALOG_BASEBALL_TOTALSCORE_ANALYTICS = "Baseball total score";
	public const string GA_E_CATALOG_BASEBALL_HIGHSCORE_ANALYTICS  = "Baseball high score";
    

    public const string GA_E_ACT_INSTANT_GROW = "Instant grow";
    public const string GA_E_ACT_LEVELUP_MIKAGE = "Levelup Mikage";
    public const string GA_E_ACT_LEVELUP_HACHIKEN = "Levelup Hachiken";
    public const string GA_E_ACT_LEVELUP_KOMABA = "Levelup Komaba";
    public const string GA_E_ACT_BUY_AIKAWA = "Buy Aikawa";
    public const string GA_E_ACT_BUY_YOSHINO = "Buy Yoshino";
    public const string GA_E_ACT_BUY_TOKIWA = "Buy Tokiwa";
    public const string GA_E_ACT_DO_MISSION_TICKET = "Do Mission ticket";
    public const string GA_E_ACT_BUY_WAREHOUSE = "Buy Warehouse";
    public const string GA_E_ACT_INSTANT_PROCESS = "Instant process";
    public const string GA_E_ACT_ENTER_AIKOTOBA_SERIAL = "Enter Aikotoba/Serial code";
    public const string GA_E_ACT_ENTER_INVITATION = "Enter Invitation code";
    /// <summary>
    /// This label, GA_E_ACT_LEVELUP_PROCESSOR, GA_E_ACT_TOTALSCORE_GROUP and
    /// GA_E_ACT_HIGHSCORE_GROUP all end in a space, so any text appended after them stays
    /// separated.
    /// </summary>
    public const string GA_E_ACT_BUY_PROCESSOR = "Buy processor ";
    public const string GA_E_ACT_LEVELUP_PROCESSOR = "Level up processor ";
	public const string GA_E_ACT_NUMBER_ROUND = "Number of round";
	public const string GA_E_ACT_TOTALSCORE_GROUP = "Total score group ";
	public const string GA_E_ACT_HIGHSCORE_GROUP  = "High score group ";
	
	public const string GA_E_ACT_BUY_AIKAWA_FOREVER = "Buy Aikawa Forever";
    public const string GA_E_ACT_BUY_YOSHINO_FOREVER = "Buy Yoshino Forever";
    public const string GA_E_ACT_BUY_TOKIWA_FOREVER = "Buy Tokiwa Forever";

    public const int POST_FRIEND_BONUS = 30;

	/// <summary>
	/// Mutable static flag. When it is true, APIManager writes each request's path and query
	/// string, and each JSON response body, to the Unity log.
	/// </summary>
	public static bool IsDebug = false;

	public static bool isDisableGameCenter = false;

	public static bool isEnablePr = false;

    /// <summary>
    /// The tabs are numbered from 0, so Food = 0, Processor = 1 and Worker = 2.
    /// </summary>
    public enum NoteTab : int{
        Food = 0,
        Processor,
        Worker
    }

    /// <summary>
    /// This static reference stays null until some code assigns it.
    /// </summary>
    public static CacheManager gameCacheCtrl;

    public static string ANDROID_KEY="YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// These five food ids are the same five that EventData.GetEventDoubleFoodId can return for its
    /// double events. The list is static and mutable, so a change to it is seen by every reader.
    /// </summary>
    public static List<int> FOODS_NOT_BONUS = new List<int>(){DFood.FOOD_ID_CHICKEN, DFood.FOOD_ID_PIG, DFood.FOOD_ID_BEEF, DFood.FOOD_ID_EGG, DFood.FOOD_ID_MILK};

    /// <summary>
    /// Starts as the farm music name.
    /// </summary>
    public static string previousSound = BGM_FARM;

    /// <summary>
    /// Six store product ids, indexed 0 to 5.
    /// </summary>
    public static string[] productIdentifiers = new string[] { "ginsaji2china_ticket_1", "ginsaji2china_ticket_2", "ginsaji2china_ticket_3", "ginsaji2china_ticket_4", "ginsaji2china_ticket_5", "ginsaji2china_ticket_6" };
    public static bool billingSupported = false;
    /// <summary>
    /// Stays null until filled in; billingSupported starts as false.
    /// </summary>
    public static List<GoogleSkuInfo> productList;


    public static string HIGHEST_SCORE_LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	/// <summary>
	/// Fixed key names for baseball score data; each LASTBONUS key sits beside its plain high-score
	/// or total-score key.
	/// </summary>
	public const string BASEBALL_HIGHSCORE = "Baseball_HighScores";
	public const string BASEBALL_LASTBONUS_HIGHSCORE  = "Baseball_LastBonus_HighScores";
	public const string BASEBALL_TOTALSCORE = "Baseball_TotalScores";
	public const string BASEBALL_LASTBONUS_TOTALSCORE = "Baseball_LastBonus_TotalScores";
	public const string BASEBALL_ROUNDS = "Baseball_Rounds";
    public static string APP_ID = "YOUR_PLAY_GAMES_APP_ID";
    public static string FACEBOOK_LINK= "https://twitter.com/example_pr";
    public static string TWITTER_LINK= "https://twitter.com/example_pr";
	/// <summary>
	/// These two fields are static and mutable, unlike the const keys above. MAX_TOTALSCORE is a
	/// long holding 999999, the largest six-digit number.
	/// </summary>
	public static bool Is_UpdateHighScore = true;
	public static long MAX_TOTALSCORE = 999999;
	
}
