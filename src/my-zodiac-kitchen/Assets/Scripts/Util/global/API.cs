/*
 * Collects the path strings for the server endpoints the client calls, next to a shared "/api/"
 * prefix, so that requests refer to a constant and not to a literal.
 */
using UnityEngine;

public class API {
	public const string PREFIX = "/api/";
    public const string USER_REGISTER = "/user";
    public const string USER_PUSH_REGISTER = "/user_push";
    public const string KEYWORD_GET = "/keywords";
	public const string KEYWORD_LIST = "/keywords_list";
    public const string SERIALCODE_GET = "/serial";
    public const string AR_CAR_GET = "/adcar";
	public const string NEWS_GET = "/news";
	public const string WORDS_GET = "/words";
	public const string WALLPAPER_GET = "/wallpaper";
	public const string WALLPAPER_THUMB_GET = "/wallpaper_thumb";
	public const string TRICK = "/urawaza";
	public const string WALLPAPER_TOKEN = "/wallpaper_token";
	public const string INVITATION_REGISTER = "/invitation_register";
	public const string INVITATION = "/invitation";
	public const string INVITATION_CHECK = "/invitation_check";
	public const string EVENT = "/event";
	/// <summary>
	/// Unlike the other paths, this one has two segments and names the Android platform.
	/// </summary>
	public const string VERSION = "/version/android"; 
}
