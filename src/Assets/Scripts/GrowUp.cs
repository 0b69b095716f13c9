/*
 * Times a product's growth against GameTime and switches between a small and a big model. Harvest
 * or HarvestContinue starts a cycle in state 0, with both models hidden and the collider off.
 * After initTime seconds, Update shows the small model (state 1); after initTime + totalTime it
 * shows the big one (state 3) and stops growing. Each switch fires onGrowAction with true only
 * when the product is fully grown. PlayAni plays clips on whichever model matches curState, and
 * Growup reads the state of the Animal on the same object.
 */
using UnityEngine;
using System;

public class GrowUp : MonoBehaviour
{
	[SerializeField]
	GameObject small;
	[SerializeField]
	GameObject big;
	[HideInInspector]
	public Animation smallAnim;
	private GameObject mSmallGameObj;
	private GameObject mBigGameObj;
	private AnimationRotationController rotationController;
	[HideInInspector]
	public Animation bigAnim;
	[SerializeField]
	private UISprite sprite;

	[HideInInspector]
	public int curState = 0;
	[HideInInspector]
	public DateTime startTime;	
	[HideInInspector]
	public float originTotalTime;
	[HideInInspector]
	public int materialId = 0;
	[HideInInspector]
	public float initTime = 5.0f;
	
	private float totalTime = 0;
	
	private bool isGrowing = false;


	private float r = 0;

    public event Action<bool> onGrowAction;

    public event Action onGrowUp2;
	
	void Update()
	{
		if (!isGrowing)
			return;
		
		System.TimeSpan ts = GameTime.Now.Subtract (startTime);
		if (isGrowing)
        {
			double time = ts.TotalSeconds;
			// The full-growth test comes first, so a large jump in time, for example after
			// GrowUpInstantly, goes straight to state 3 without passing through 1.
			if (time >= totalTime + initTime)
            {
                // The curState checks make each transition and its event happen only once.
                if (curState != 3)
                {
					curState = 3;
					isGrowing = false;
					Growup ();

                    if (onGrowAction != null)
                    {
                        onGrowAction(true);
                    }
				}
            }
            else if (time >= initTime)
            {
                if (curState != 1)
                {
                    curState = 1;
                    Growup();

                    if (onGrowAction != null)
                    {
                        onGrowAction(false);
                    }
                }
            }
		}
	}

	private void Growup()
	{
		DeactiveAllPeriods ();
		switch (curState)
		{				
            case 1:
				small.SetActive(true);
                // SetMainGameObject must have run first so that mSmallGameObj is set.
                rotationController = mSmallGameObj.GetComponent<AnimationRotationController>();
                AnimalType type = GetAnimalType();
                switch (type)
                {
                    case AnimalType.COW:
                        // Gives the small model a collider centre and size that depend on the
                        // animal type.
                        SetColliderSmall(0, 15, 45, 40);
                        break;
                    case AnimalType.PIG:
                        SetColliderSmall(5, 15, 45, 35);
                        break;
                    case AnimalType.CHICKEN:
                        SetColliderSmall(0, 20, 30, 33);
                        break;
                }
                collider.enabled = true;
                break;
			case 3:
				big.SetActive(true);
                rotationController = mBigGameObj.GetComponent<AnimationRotationController>();
                collider.enabled = true;
                break;
		}

        // Makes the newly shown model play the Animal's current state; this needs an Animal
        // component on the same object.
        PlayAni(gameObject.GetComponent<Animal>().GetState().ToString());
	}


    public void Rotate(bool isLeft)
    {
        if (rotationController != null)
        {
            rotationController.SetGoToLeft(isLeft);
        }
    }

	public void SetMainGameObject(GameObject small, GameObject big)
	{
        mSmallGameObj = small;
        mBigGameObj = big;
	}

    private void SetColliderSmall(float x, float y, float w, float h)
    {
        BoxCollider c = (BoxCollider)collider;
        c.center = new Vector3(x, y, 0);
        c.size = new Vector3(w, h, 1);
    }

    public void PlayAni(string name)
    {
        switch (curState)
        {
            case 1:
                if (smallAnim != null)
                {
                    smallAnim.Play(name);
                }
                else
                {
                    Debug.LogWarning("Small Anim was removed but still tried to play it");
                }
                break;
            case 3:
                if (bigAnim != null)
                {
                    bigAnim.Play(name);
                }
                else
                {
                    Debug.LogWarning("Big Anim was removed but still tried to play it");
                }
                break;
        }
    }

    public void Harvest(float total)
    {
		startTime = GameTime.Now;
		
		// Adds a random spread of up to ±30% and converts minutes to seconds. With total 10,
		// randomTime falls between -3 and 3, so totalTime is 420 to 780 seconds; initTime is 10 to
		// 20 seconds.
		float randomTime = total * 0.3f;
		randomTime = UnityEngine.Random.Range (-randomTime, randomTime);
        totalTime = (total + randomTime) * 60;

        initTime = UnityEngine.Random.Range(10f, 20f);

		originTotalTime = totalTime;
		curState = 0;
		collider.enabled = false;
		isGrowing = true;
		if (sprite.enabled)
			sprite.enabled = false;
		DeactiveAllPeriods ();
	}

	/// <summary>
	/// Restores a saved cycle; total_time is already in seconds and is not converted again.
	/// </summary>
	public void HarvestContinue(float total_time, DateTime start_time, float init_time)
	{
		startTime = start_time;
		totalTime = total_time;
		initTime = init_time;
		originTotalTime = totalTime;
		curState = 0;
		collider.enabled = false;
		isGrowing = true;
		if (sprite.enabled)
			sprite.enabled = false;
		DeactiveAllPeriods ();
	}
    public void SetSpeed(float speed)
    {
		// Always scales from the original duration, so speed 2 halves it no matter what earlier
		// speeds were set.
		totalTime = originTotalTime / speed;
    }

    public void GrowUpInstantly()
    {
        // Moves startTime back by the whole duration, so the next Update sees the cycle as
        // finished and switches to state 3.
        TimeSpan ts = TimeSpan.FromSeconds(totalTime + initTime);
        startTime = startTime.Subtract(ts);
    }

	public float GetRemainTime()
	{
		System.TimeSpan ts = GameTime.Now.Subtract (startTime);
		// Counts down to zero; for example, with initTime 15, totalTime 600 and 100 seconds
		// elapsed, 515 seconds remain.
		float remainTime = initTime + totalTime - (float)ts.TotalSeconds;
		if (remainTime < 0)
			remainTime = 0;
		return remainTime;
	}


	public void DeactiveAllPeriods()
	{		
		small.SetActive (false);
		big.SetActive (false);
	}

    public void SetAnimation(Animation small, Animation big, float smallScale = 0.6f, float bigScale = 1f)
	{
        // The small model is scaled by 0.6 and the big one by 1 unless other scales are given.
        TransUtil.ResetTransformXYZScale(small.transform, this.small.transform, smallScale);
        TransUtil.ResetTransformXYZScale(big.transform, this.big.transform, bigScale);

        smallAnim = small;
        bigAnim = big ;
		
		DeactiveAllPeriods ();
	}

    public void StopAllAnimation()
    {
        if (smallAnim != null)
        {
            smallAnim.Stop();
        }

        if (bigAnim != null)
        {
            bigAnim.Stop();
        }
    }

    private AnimalType GetAnimalType()
    {
        string id = materialId.ToString();

        // Picks the type from the first digit of materialId: 1 or 2 is a cow, 3 a pig, and 4, 5 or
        // anything else a chicken. For example, 305 gives a pig.
        if (id[0] == '1' || id[0] == '2')
        {
            return AnimalType.COW;
        }
        else if (id[0] == '3')
        {
            return AnimalType.PIG;
        }
        else if (id[0] == '4' || id[0] == '5')
        {
            return AnimalType.CHICKEN;
        }

        return AnimalType.CHICKEN;
    }
}
