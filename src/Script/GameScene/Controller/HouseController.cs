/*
 * Singleton that turns queued farm products into flying animal icons leaving the house.
 * AddMaterial opens a work session when idle, showing the balloon and setting time 1.7 s ahead. It
 * then shows the egg slider, the milk slider or both, depending on which kinds have arrived, and
 * queues the product. While working, Update fills the sliders until that moment, then hides the
 * balloon and releases one queued item every 0.1 s through CreateAndFly. The session ends when the
 * queue is empty. RefreshToFirstState clears the queue and returns flying animals to the cache.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseController : MonoBehaviour 
{
	private const float HOUSE_ANIM_TIME = 1.7f;

	[SerializeField]
	private Transform house;
	[SerializeField]
	private Transform house2d;
	[SerializeField]
	private UISlider milkSlider;
	[SerializeField]
	private UISlider eggSlider;
    [SerializeField]
    private GameObject houseBalloon;
    

    [HideInInspector]
    public List<AgriProductInfo> foodContainer = new List<AgriProductInfo>();

	public Transform House { get { return house; } }
	public Transform House2d { get { return house2d; } }

    private static HouseController _instance;
    public static HouseController Instance { get { return _instance; } }

	private float time;
	private bool isWorking;
    private bool isEggRunning;
    private bool isMilkRunning;

    private void Awake()
    {
        _instance = this;
    }

    void Start()
	{
		time = Time.time;	
	}

	void Update()
	{
		if(isWorking)
        {
            // At session start time lies 1.7 s ahead, so this difference stays below 0.1 until 1.8
            // s have passed. After that, time is reset on each release, so items leave roughly
            // every 0.1 s.
            if (Time.time - time > 0.1f)
			{
                houseBalloon.SetActive(false);
                time = Time.time;
				if(foodContainer.Count > 0)
				{
					var agri = foodContainer[0];
					CreateAndFly(agri.foodId, agri.fieldId);
					foodContainer.RemoveAt(0);
				}
				else {
					isWorking = false;
				}
			}
            else {
                // At session start the remaining time is 1.7 s, which gives 0; when it reaches
                // zero the value is 1. Example: 0.85 s left gives 0.5.
                eggSlider.sliderValue = 1f - (time - Time.time) / HOUSE_ANIM_TIME;
                milkSlider.sliderValue = 1f - (time - Time.time) / HOUSE_ANIM_TIME;
            }
        }
	}

    private void ResetBalloon()
    {
        eggSlider.sliderValue = 0;
        milkSlider.sliderValue = 0;
        houseBalloon.SetActive(false);
    }

	public void AddMaterial(AgriProductInfo agri)
	{
		// The reset happens only when idle, so products added during a session join the current
		// queue and slider state.
		if (!isWorking) {
            isEggRunning = false;
            isMilkRunning = false;
            eggSlider.sliderValue = 0;
            milkSlider.sliderValue = 0;
            eggSlider.gameObject.SetActive(false);
            milkSlider.gameObject.SetActive(false);
            houseBalloon.SetActive(true);
             
            isWorking = true;
			time = Time.time + HOUSE_ANIM_TIME;

            
        }

        if (agri.foodId == DFood.FOOD_ID_EGG)
        {
            isEggRunning = true;
        }
        else {
            isMilkRunning = true;
        }

        // When both kinds are running, each slider gets ResetPos(false); when only one kind is
        // running, that slider gets ResetPos(true).
        if (isEggRunning && isMilkRunning)
        {
            eggSlider.gameObject.SetActive(true);
            milkSlider.gameObject.SetActive(true);
            eggSlider.GetComponent<TwoPosition>().ResetPos(false);
            milkSlider.GetComponent<TwoPosition>().ResetPos(false);
        }
        else if(isEggRunning)
        {
            eggSlider.gameObject.SetActive(true);
            eggSlider.GetComponent<TwoPosition>().ResetPos(true);
        }
        else if(isMilkRunning)
        {
            milkSlider.gameObject.SetActive(true);
            milkSlider.GetComponent<TwoPosition>().ResetPos(true);
        }
        
		foodContainer.Add(agri);
	}

	private void CreateAndFly(int id, int fieldId)
	{
		var obj = LogicController.Instance.GetCache().GetInstanceObject("Animal");
		obj.transform.parent = LogicController.Instance.GetFlyingContainer();
		obj.transform.position = house.position;
		obj.transform.localScale = Vector3.one;

		var agri = obj.GetComponent<AgriProduct>();
		// x2 holds if either the field effect or an event for this food applies, and x3 only if
		// both do. With both, foodEffect is Effect_x3 and both badge methods receive true.
		var x2 = DataLogic.IsEffectX2(fieldId) || DataLogic.IsInEvent(id);
        var x3 = DataLogic.IsEffectX2(fieldId) && DataLogic.IsInEvent(id);
	    agri.ResetScale();
        agri.foodEffect = x3 ? FoodEffect.Effect_x3 : (x2 ? FoodEffect.Effect_x2 : FoodEffect.Effect_none);
		agri.ShowX2(x2);
        agri.showX3(x3);

		Transform container = LogicController.Instance.GetBasket();
		UIPanel panel = container.GetComponent<UIPanel>();
		agri.SetPanel(panel);
		agri.SetFoodById(id);

		// Moved from the flying container into the basket only after its panel and food are set
		// up.
		obj.transform.parent = container;
		obj.transform.localScale = Vector3.one;
		LogicController.Instance.FlyToWarehouseButtonFromHouse(obj);
	}

    public void RefreshToFirstState()
    {
        ResetBalloon();

        isWorking = false;
        foodContainer.Clear();

        // GetComponentsInChildren also returns the container's own transform, so the name check
        // picks out only objects named Animal.
        var animals = LogicController.Instance.GetFlyingContainer().GetComponentsInChildren<Transform>();
        foreach (var animal in animals)
        {
            if(animal.name.Equals("Animal"))
            {
                LogicController.Instance.DestroyMeAndAnimThenCache(animal.gameObject);
            }
        }
    }
}
