/*
 * Runs the keyword and serial-code popup: it sends the typed word to the server, credits the
 * returned ticket or food reward, and opens the keyword list and help pages. When the warehouse is
 * full, a food reward is kept in preferences instead. It is redeemed on a later try of the same
 * word, if the server answers with code 103 or 105 and the stored entry is found. The popup also
 * shows invites left and the player's invitation code, and shares the invite image and text as the
 * invitation popup does. Awake publishes the component through a static Instance.
 */
using System.Collections;

using UnityEngine;

public class KeywordSSController : SSShareController
{
    [SerializeField]
    protected UISysFontLabel label;

    [SerializeField]
    private GameObject placeHoder;

    [SerializeField]
    protected UISysFontLabel myCode;

    [SerializeField]
    private UILabel remain;

    /// <summary>
    /// Holds the most recently awakened instance; it is null until Awake runs.
    /// </summary>
    private static KeywordSSController _instance;
    public static KeywordSSController Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void OnSubmit(string inputString)
    {
        if (Global.IsDebug)
        {
            Debug.Log(inputString);
        }
    }

    public void OnOkClick()
    {
        StartCoroutine(SendWordGet());

        GoogleAnalytics.SendEvent("Present", "Enter Aikotoba/Serial code", string.Empty, 0);
    }

    /// <summary>
    /// Registers first when there is no token; if registration fails, the error is shown here and
    /// the reward steps below are skipped.
    /// </summary>
    IEnumerator SendWordGet()
    {
        SSSceneManager.Instance.ShieldOn();

        bool userOkFlag = true;
        if (string.IsNullOrEmpty(UserRegData.Instance.token))
        {
            yield return SystemManager.Instance.UserRegister();
            if (SystemManager.Instance.LastStatus)
            {
                yield return SystemManager.Instance.WordGet(label.Text);
            }
            else
            {
                userOkFlag = false;
                SystemManager.Instance.ShowLastErrorMessage();
            }
        }
        else
        {
            yield return SystemManager.Instance.WordGet(label.Text);
        }

        if (userOkFlag)
        {
            if (SystemManager.Instance.LastStatus)
            {
                // Anything other than the ticket code is treated as food, and it must fit in the
                // warehouse before it is added.
                WordData kw = WordData.Instance;

                bool isFood = false;
				bool isCanGetBonus = false;

                if (kw.itemId == Global.TICKET_CODE)
                {
					isCanGetBonus = true;
					DataLogic.AddTicket(kw.quantity);
                }
                else
                {
                    isFood = true;
                }

                if (isFood)
                {
                    bool canAdd = DataLogic.CanAddToWareHouse(kw.itemId, kw.quantity);
                    if (canAdd)
                    {
						isCanGetBonus = true;
	                    DataLogic.AddFood(kw.itemId, kw.quantity);
                    }
                    else
                    {
                        // When the food doesn't fit, the reward is saved as JSON under the word
                        // name so that a later retry of the same word can claim it; no bonus popup
                        // is shown.
                        WordDataCore kwc = new WordDataCore();
                        kwc.LoadFromWordData(kw);
                        PlayerPrefs.SetString(kw.wordName.ToString(), LitJson.JsonMapper.ToJson(kwc));
						PlayerPrefs.Save();
                        ShowFullWarehouse();
                    }
                }

				// This flag is set only when tickets or food were actually added, so a full
				// warehouse shows its warning without a bonus popup.
				if(isCanGetBonus){
					ShowBonusPopup(kw.itemId, kw.quantity);
				}
            }
            else
            {
                // kiem tra xem co dung la loi 103, 105 khong
                bool standard = true;
                // Falls back to the generic error message unless the server meta carries an error
                // with code 103 or 105 and a saved reward exists for the typed text.
                MetaData meta = SystemManager.Instance.Meta;
                if (meta != null)
                {
                    if (meta.HasError())
                    {
                        if (meta.code == 103 || meta.code == 105)
                        {
                            // The lookup uses the typed text as its key, so it finds the entry
                            // saved earlier only when that text equals the word name used when
                            // saving.
                            string skw = PlayerPrefs.GetString(label.Text, string.Empty);
                            if (!string.IsNullOrEmpty(skw))
                            {
                                standard = false;

                                WordDataCore kw = LitJson.JsonMapper.ToObject<WordDataCore>(skw);

                                bool canAdd = DataLogic.CanAddToWareHouse(kw.itemId, kw.quantity);
                                if (canAdd)
                                {
                                    DataLogic.AddFood(kw.itemId, kw.quantity);
                                    // The saved entry is deleted only after the food is added, so
                                    // a warehouse that is still full keeps it for another try.
                                    PlayerPrefs.DeleteKey(label.Text);
                                    ShowBonusPopup(kw.itemId, kw.quantity);
                                }
                                else
                                {
                                    ShowFullWarehouse();
                                }
                            }
                        }

                        if (standard)
                        {
                            SystemManager.Instance.ShowLastErrorMessage();
                        }
                    }
                    else
                    {
                        SystemManager.Instance.ShowLastErrorMessage();
                    }
                }
                else
                {
                    SystemManager.Instance.ShowLastErrorMessage();
                }
            }
        }
    }

    private void ShowFullWarehouse()
    {
        PopupData p = new PopupData(PopupType.OK, string.Empty, Localization.instance.Get("full_warehouse"));
        SSSceneManager.Instance.ShowPopup("PopupPanel", null, p);
    }

    private void ShowBonusPopup(int id, int quantity)
    {
        label.Text = string.Empty;
		GamePopup.ShowBonusKeyWord(id, quantity);
    }
    
    #region KeywordList
    public void OnKeywordListClick()
    {
        StartCoroutine(KeywordList());
    }

    /// <summary>
    /// Both help pages open in the web view panel at a path on the API host, tagged with the
    /// matching web view type.
    /// </summary>
    public void OnKeywordHelpClick()
    {
        string url = APIManager.ApiHostUrl + "/ginsaji/keyword/index.html";
        WebViewType t = WebViewType.KEYWORD;
        WebViewData data = new WebViewData(t, url);
        SSSceneManager.Instance.ShowPopup("WebViewPanel", gameObject, data);
    }

    public void OnSerialHelpClick()
    {
        string url = APIManager.ApiHostUrl + "/ginsaji/serialcode/index.html";
        WebViewType t = WebViewType.SERIAL_CODE;
        WebViewData data = new WebViewData(t, url);
        SSSceneManager.Instance.ShowPopup("WebViewPanel", gameObject, data);
    }

    /// <summary>
    /// Fetches the keyword list, registering first if there is no token, and opens KeywordListPanel
    /// only when the fetch succeeds.
    /// </summary>
    IEnumerator KeywordList()
    {
        bool userOkFlag = true;
        SSSceneManager.Instance.ShieldOn();
        if (string.IsNullOrEmpty(UserRegData.Instance.token))
        {
            yield return SystemManager.Instance.UserRegister();
            if (SystemManager.Instance.LastStatus)
            {
                yield return SystemManager.Instance.KeywordList();
            }
            else
            {
                userOkFlag = false;
                SystemManager.Instance.ShowLastErrorMessage();
            }
        }
        else
        {
            yield return SystemManager.Instance.KeywordList();
        }

        if (userOkFlag)
        {
            if (SystemManager.Instance.LastStatus)
            {
                SSSceneManager.Instance.ShowPopup("KeywordListPanel", gameObject, null);
            }
            else
            {
                SystemManager.Instance.ShowLastErrorMessage();
            }
        }
    }
    #endregion

    public void OnCloseClick()
    {
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.HidePopup(false);
        }
    }

    /// <summary>
    /// Clears the input and refreshes the invite count and code each time the popup is given data.
    /// </summary>
    public override void Set(object data)
    {
        label.Text = string.Empty;
        placeHoder.SetActive(true);
        RefreshRemain();
        RefreshInviteCode();

        GoogleAnalytics.SendViewScreen("Present");
    }

    /// <summary>
    /// Uses the same count as the invitation popup: the server maximum minus the invites stored in
    /// preferences; for example, 5 − 2 shows "3".
    /// </summary>
    public void RefreshRemain()
    {
        int count = SystemManager.Instance.InviteMax;
        int usedCount = PlayerPrefs.GetInt("invited_count_key", 0);
        remain.text = (count - usedCount).ToString();
    }

    /// <summary>
    /// Falls back to the localized no-connection text when no invitation code is held.
    /// </summary>
    public void RefreshInviteCode()
    {
        string invitationCode = UserRegData.Instance.invitationCode;
        if (!string.IsNullOrEmpty(invitationCode))
        {
            myCode.Text = invitationCode;
        }
        else
        {
            myCode.Text = Localization.instance.Get("NOT_INTERNET_CONNECT");
        }
    }

    #region share
    /// <summary>
    /// Copies the same invite image as the invitation popup to persistent storage on first use,
    /// blocking in the empty loop until the load completes, and returns null if loading fails.
    /// </summary>
    protected override string GetPathToImage()
    {
        string fromPath = System.IO.Path.Combine(Application.streamingAssetsPath, "invite_share_image.png");
        string toPath = System.IO.Path.Combine(Application.persistentDataPath, "invite_share_image.png");
        if (System.IO.File.Exists(toPath))
        {
            return toPath;
        }
        WWW www = new WWW(fromPath);
        while (!www.isDone) { }
        if (!string.IsNullOrEmpty(www.error))
        {
            if (Global.IsDebug)
            {
                Debug.Log("Error unpacking 'pathToImage'");
            }
            return null;
        }
        Texture2D texture = www.texture;
        texture.wrapMode = TextureWrapMode.Clamp;
        texture.filterMode = FilterMode.Bilinear;
        System.IO.File.WriteAllBytes(toPath, texture.EncodeToPNG());
        return toPath;
    }

    /// <summary>
    /// Shares the invite text, not a keyword text, with the invitation code and the link filled
    /// into the localized template.
    /// </summary>
    protected override string GetTextFb()
    {
        string text = Localization.instance.Get("fb_text_invite");
        text = string.Format(text, UserRegData.Instance.invitationCode, Global.FACEBOOK_LINK);
        return text;
    }

    protected override string GetTextTw()
    {
        string text = Localization.instance.Get("tw_text_invite");
        text = string.Format(text, UserRegData.Instance.invitationCode, Global.TWITTER_LINK);
        return text;
    }
    #endregion
}
