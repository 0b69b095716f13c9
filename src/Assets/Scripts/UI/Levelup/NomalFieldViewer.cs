/*
 * Fills the field and worker halves of the level-up panel for one field id from table data. Each
 * half gets a name, a star rating, and either the next level's price and description with a buy
 * button or a max-level marker. SetInfo runs both halves, while LevelupController calls them
 * separately.
 */
using UnityEngine;

public class NomalFieldViewer : MonoBehaviour
{
    public UISprite[] fieldLevels;
    public UILabel fieldName;
    public UILabel fieldPrice;
    public UISysFontLabel fieldDescription;
    public UISprite fieldMaterial1;
    public UISprite fieldMaterial2;
    public GameObject fieldBuyButton;

    public UISprite[] workerLevels;
    public UILabel workerName;
    public UILabel workerPrice;
    public UISysFontLabel workerDescription;
    public UISprite workerSprite;
    public GameObject workerBuyButton;

    public GameObject fieldMaxLevel;
    public GameObject workerMaxLevel;

    public void SetInfo(int fieldId)
    {
        SetFieldView(fieldId);
        SetWorkerView(fieldId);
    }

    public void SetFieldView(int fieldId)
    {
        DField field = DFieldTable.GetField(fieldId);
        fieldName.text = field.name;
		// Field 1 shows caw and caw2, field 2 shows pig twice, and any other id shows chicken and
		// chicken2.
		string fieldSpriteName1 = fieldId == 1 ? "caw" : ((fieldId == 2) ? "pig" : "chicken");
		string fieldSpriteName2 = fieldId == 1 ? "caw2" : ((fieldId == 2) ? "pig" : "chicken2");
		fieldMaterial1.spriteName = fieldSpriteName1;
		fieldMaterial2.spriteName = fieldSpriteName2;
		fieldMaterial1.MakePixelPerfect();
		fieldMaterial2.MakePixelPerfect();
        int maxLevel = DLevelFieldTable.MaxLevel(fieldId);
        DLevelField currentLevel = DataLogic.GetCurrentLevelField(fieldId);
        // One star per level up to the table's maximum. At level 2 of 5, stars 0 and 1 are lit and
        // stars 2 to 4 are plain. fieldLevels needs at least maxLevel entries.
        for (int i = 0; i < maxLevel; i++)
        {
            string spriteName = i < currentLevel.level ? "icon_star_on" : "icon_star";
            fieldLevels[i].spriteName = spriteName;
        }

        // A missing next level means the field is at max level, so the buy button is swapped for
        // the max marker.
        DLevelField nextLevel = DLevelFieldTable.GetLevelField(fieldId, currentLevel.level + 1);
        if (nextLevel != null)
        {   
            // The price goes through the label's UILabelAutoSize component rather than the UILabel
            // directly.
            fieldPrice.GetComponent<UILabelAutoSize>().text = nextLevel.price_buy_gold.ToString();
            fieldDescription.Text = nextLevel.description;
            fieldBuyButton.SetActive(true);
            fieldMaxLevel.SetActive(false);
        }
        else
        {
            FieldMaxLevel(fieldId, field.name);
        }
    }

    void FieldMaxLevel(int fieldId, string fieldName)
    {
        fieldBuyButton.SetActive(false);
        fieldMaxLevel.SetActive(true);
        fieldDescription.Text = string.Empty;
    }

    public void SetWorkerView(int fieldId)
    {
        int workerId = fieldId;
        DWorker worker = DWorkerTable.GetWorker(workerId);
        workerName.text = worker.name;
        DLevelWorker currentLevel = DataLogic.GetCurrentLevelWoker(workerId);
        int maxLevel = DLevelWorkerTable.MaxLevel(workerId);
        // Worker stars stop at five even when the table has more levels, so only the first five
        // workerLevels sprites are ever touched.
        maxLevel = Mathf.Min(5, maxLevel);
        for (int i = 0; i < maxLevel; i++)
        {
            string spriteName = i < currentLevel.level ? "icon_star_on" : "icon_star";
            workerLevels[i].spriteName = spriteName;
        }

        workerSprite.spriteName = "worker_" + workerId;
        workerSprite.MakePixelPerfect();
        // As for fields, a missing next worker level switches this half to its max state and
        // clears the description.
        DLevelWorker nextLevel = DLevelWorkerTable.GetLevelWorker(workerId, currentLevel.level + 1);
        if (nextLevel != null)
        {               
            workerDescription.Text = nextLevel.description;
            workerPrice.text = nextLevel.price_buy_gold.ToString();
            workerBuyButton.SetActive(true);
            workerMaxLevel.SetActive(false);
        }
        else
        {
            WorkerMaxLevel(worker.name);
        }
    }

    void WorkerMaxLevel(string workerName)
    {
        workerBuyButton.SetActive(false);
        workerMaxLevel.SetActive(true);
        workerDescription.Text = string.Empty;
    }
}
