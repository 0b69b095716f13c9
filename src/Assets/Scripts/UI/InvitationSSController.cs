/*
 * Runs the invitation-code popup: it shows the player's own code and the number of invites left,
 * sends a typed code to the server, and shares an invite image and text. Start and a successful
 * submit both use the "used_invitation_key" preference. Once a code is accepted, the input view
 * stays swapped for the used view on later openings. Set clears the input and refreshes the labels
 * each time the popup is given data, and Awake publishes the component through a static Instance.
 */
using System.Collections;

using UnityEngine;

public class InvitationSSController : SSShareController
{
    [SerializeField]
    protected UISysFontLabel label;

    [SerializeField]
    private GameObject placeHoder;

    [SerializeField]
    private UILabel remain;

    /// <summary>
    /// Shows invites left as the server's maximum minus the count kept in preferences, with 0 used
    /// by default; for example, a maximum of 5 with 2 used shows "3".
    /// </summary>
    public void RefreshRemain()
    {
        int count = SystemManager.Instance.InviteMax;
        int usedCount = PlayerPrefs.GetInt("invited_count_key", 0);
        remain.text = (count - usedCount).ToString();
    }

    [SerializeField]
    protected UISysFontLabel myCode;

    [SerializeField]
    private GameObject inputView;

    [SerializeField]
    private GameObject usedView;

    /// <summary>
    /// Falls back to the localized no-connection text when the registration data holds a null or
    /// empty code.
    /// </summary>
    public void RefreshInviteCode()
    {
        string invitationCode = UserRegData.Instance.invitationCode;
        if(!string.IsNullOrEmpty(invitationCode))
        {
            myCode.Text = invitationCode;
        }
        else
        {
            myCode.Text = Localization.instance.Get("NOT_INTERNET_CONNECT");
        }
    }

    /// <summary>
    /// Runs the base setup first, then hides the input view if a code was accepted before; with no
    /// stored flag, the default 0 leaves the views as the scene set them.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        int usedCode = PlayerPrefs.GetInt("used_invitation_key", 0);
        if (usedCode == 1)
        {
            usedView.SetActive(true);
            inputView.SetActive(false);
        }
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
        GoogleAnalytics.SendEvent("Invitation", "Enter Invitation code", string.Empty, 0);
    }

    /// <summary>
    /// Registers the user first when there is no token, and sends the code only if registration
    /// succeeded; LastStatus is read after each yield, so it reflects the latest request.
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
                yield return SystemManager.Instance.Invitation(label.Text);
            }
            else
            {
                userOkFlag = false;
            }
        }
        else
        {
            yield return SystemManager.Instance.Invitation(label.Text);
        }

        if (userOkFlag)
        {
            // On success a ticket bonus is credited locally before the popup, and the used flag is
            // saved at once so a restart still shows the used view.
            if (SystemManager.Instance.LastStatus)
            {
                BonusData bonusData = SystemManager.Instance.InviteBonus;
                if (bonusData.itemId == Global.TICKET_CODE)
                {
                    DataLogic.AddTicket(bonusData.quantity);
                }
                ShowBonusPopup(bonusData.itemId, bonusData.quantity);
                usedView.SetActive(true);
                inputView.SetActive(false);
                PlayerPrefs.SetInt("used_invitation_key", 1);
                PlayerPrefs.Save();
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

    /// <summary>
    /// Clears the typed code before the bonus popup appears.
    /// </summary>
    private void ShowBonusPopup(int id, int quantity)
    {
        label.Text = string.Empty;
        GamePopup.ShowBonusInputInvite(quantity);
    }

    public void OnCloseClick()
    {
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.HidePopup(false);
        }
    }

    public override void Set(object data)
    {
        RefreshRemain();
        RefreshInviteCode();
        label.Text = string.Empty;
        placeHoder.SetActive(true);
        GoogleAnalytics.SendViewScreen("Invitation");
    }

    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened instance and stays null before any
    /// has awakened.
    /// </summary>
    private static InvitationSSController _instance;
    public static InvitationSSController Instance
    {
        get { return _instance; }
    }
    private void Awake()
    {
        _instance = this;
    }

    #region share
    /// <summary>
    /// Copies the share image from streaming assets to persistent storage on first use and returns
    /// the copied path on later calls. The empty loop blocks until the WWW load completes. Returns
    /// null when loading fails.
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
