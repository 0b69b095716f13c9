/*
 * Shows a bonus popup for tickets from the launcher. When a saved PlayerPrefs flag is absent, it
 * adds that many tickets, records the grant through LauncherManager and shows the reward widgets.
 * Otherwise it clears the launcher's got-ticket state and shows only the no-ticket label. The
 * panel is destroyed after it is hidden.
 */
using UnityEngine;

public class Gin_1_BonusController : SSController
{
    public GameObject title;
    public GameObject mTicketIcon;
    public UISysFontLabel detailLabel;
    public UISysFontLabel noTicketLabel;
	public GameObject light;

    public override void Set(object data)
    {
        int ticketCount = LauncherManager.Instance.getTicketGin1();

        // The flag is read with a default of -1, so only a missing key takes the reward branch.
        if (PlayerPrefs.GetInt("com.beltelio.ginsaji2.get.gin1.ticket", -1) == -1)
        {
            detailLabel.Text = "エゾノーチケットを" + ticketCount + "枚GET!!";

            // Tickets are credited before the flag is saved, each time this branch runs.
            DataLogic.AddTicket(ticketCount);

            LauncherManager.Instance.SaveTicketFlag(ticketCount);

            title.gameObject.SetActive(true);
            mTicketIcon.gameObject.SetActive(true);
            noTicketLabel.gameObject.SetActive(false);
            detailLabel.gameObject.SetActive(true);
			light.SetActive(true);
        }
        else
        {
            LauncherManager.Instance.ClearGotTicket();
            title.gameObject.SetActive(false);
            mTicketIcon.gameObject.SetActive(false);
            noTicketLabel.gameObject.SetActive(true);
            detailLabel.gameObject.SetActive(false);
			light.SetActive(false);
        }
    }

    void CloseButtonTap()
    {
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.HidePopup(true);
        }
    }

    public override bool IsDestroyAfterHide()
    {
        return true;
    }

    public override string GetSceneName()
    {
        return "Gin_1_BonusPanel";
    }
}
