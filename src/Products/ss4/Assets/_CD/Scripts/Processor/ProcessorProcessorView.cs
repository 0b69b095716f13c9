/*
 * Draws one processor on a page. Set binds the processor id, chooses the sprite "processor_" + id,
 * lays out completed foods on a small table, shows or removes a music-note effect depending on
 * IsProcessing, and then shows level stars. Food icons and the note are pooled through the
 * CacheManager taken in Awake, so Awake must run before Set. Table layout comes from the positions
 * and scales tables, both indexed as [completedCount - 1][i], so the spot and size of a food
 * depend on how many foods are shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//processor, bo xao rau main
public class ProcessorProcessorView : MonoBehaviour
{
	/// <summary>
	/// Bounds foodsOnTable and matches the six rows of positions and scales; the completed-food
	/// count is expected to stay within it.
	/// </summary>
	private const int TABLE_SIZE = 6;
	
	public UISprite processorImage;
	public Transform completedFootsTable;
	
	
	private ProcessorPageContent _pageContent;
	private CacheManager cache;
		
	private GameObject musicEffect;
	
	[SerializeField]
	private ProcessorLevelStar[] levelStars;
	
	[SerializeField]
	private ParticleSystem levelupEffect;
	
	private SpriteResizer[] foodsOnTable;
	
	/// <summary>
	/// Row n-1 holds the local positions for n foods; with two foods, for example, the first sits
	/// at (-20,234) and the second at (22,253).
	/// </summary>
	private List<List<Vector3>> positions = new List<List<Vector3>>()
	{
		new List<Vector3>(){
			new Vector3(000,247,-1),
		},
		new List<Vector3>(){
			new Vector3(-20,234,-1),
			new Vector3(22,253,-1)
		},
		new List<Vector3>(){
			new Vector3(-19,230,-1),
			new Vector3(24,247,-1),
			new Vector3(-15,268,-1)
		},
		new List<Vector3>(){
			new Vector3(000,225,-1),
			new Vector3(-22,245,-1),
			new Vector3(24,244,-1),
			new Vector3(000,268,-1)
		},
		new List<Vector3>(){
			new Vector3(-10,225,-1),
			new Vector3(-27,247,-1),
			new Vector3(28,235,-1),
			new Vector3(14,256,-1),
			new Vector3(-7,274,-1)
		},
		new List<Vector3>(){
			new Vector3(-10,225,-1),
			new Vector3(-20,247,-1),
			new Vector3(-30,267,-1),
			new Vector3(28,235,-1),
			new Vector3(19,256,-1),
			new Vector3(9,274,-1)
		}
	};
	
	private List<List<Vector2>> scales;
	
	public ProcessorProcessorView()
	{
		// Row n-1 gives the sprite size for each of n foods: a single food is 85, two or three are
		// 65, and four to six are 55.
		scales = new List<List<Vector2>>()
		{
			new List<Vector2>()
			{
				new Vector2(85, 85)
			},
			new List<Vector2>()
			{
				new Vector2(65, 65),
				new Vector2(65 ,65)
			},
			new List<Vector2>()
			{
				new Vector2(65, 65),
				new Vector2(65 ,65),
				new Vector2(65 ,65)
			},
			new List<Vector2>()
			{
				new Vector2(55, 55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
			},
			new List<Vector2>()
			{
				new Vector2(55, 55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
				new Vector2(55, 55)
			},
			new List<Vector2>()
			{
				new Vector2(55, 55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
				new Vector2(55 ,55),
			},
		};
	}
	
	private int id;
	
	public int Id 
	{
		get{ return id; }
	}
	
	void Awake()
	{
		foodsOnTable = new SpriteResizer[TABLE_SIZE];
		
		cache = ProcessorController.Instance.cacheManager;
	}
	
	/// <summary>
	/// The tutorial step advances on every click, but the click is forwarded only while the page is
	/// not moving, so a drag does not open the processor.
	/// </summary>
	void OnClick()
	{
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		if (!_pageContent.IsMoving)
		{
			SoundManager.Instance.SE("se2");
			ProcessorController.Instance.ProcessorClick(id);
		}
	}

	public void Set(ProcessorPageContent pageContent, ProcessorProcessorInfo info)
	{
		id = info.Id;
		_pageContent = pageContent;
		
		processorImage.spriteName = "processor_" + id;
		processorImage.MakePixelPerfect();
		
		SetCompletedFoods(info);
		
		bool processing = info.IsProcessing();
		
		if (processing)
		{
			// The note is fetched once and reused across Set calls. When processing stops, it is
			// returned to the cache and the reference is cleared so a fresh one is fetched next
			// time.
			if (musicEffect == null)
			{
				musicEffect = cache.GetInstanceObject("MusicNote");
				musicEffect.transform.parent = transform;
				musicEffect.transform.localPosition = new Vector3(0, 80, 0.5f);
				musicEffect.transform.localScale = Vector3.one;
			}
			if (!musicEffect.activeSelf)
			{
				musicEffect.SetActive(true);
			}
		}
		else
		{
			if (musicEffect != null)
			{
			cache.Destroy(musicEffect);	
			}
			musicEffect = null;
		}
		SetLevel();
	}

	void SetCompletedFoods(ProcessorProcessorInfo info)
	{
		List<int> foodIds = info.GetCompletedFoodIds();
		
		
		int completedCount = foodIds.Count;
		
		if (completedCount > 0 )
		{
			if (!completedFootsTable.gameObject.activeSelf) 
			{
				completedFootsTable.gameObject.SetActive(true);
			}
			for (int i = 0; i < completedCount; i++)
			{
				// Existing icons are reused; only empty entries fetch a new pooled "FoodOnTable".
				// The SpriteResizer sits on a child, so its parent is the object that gets
				// positioned and returned to the cache.
				if (foodsOnTable[i] == null)
				{
					GameObject newFood = cache.GetInstanceObject("FoodOnTable");
					newFood.transform.parent = completedFootsTable;
					
					newFood.transform.localScale = Vector3.one;
					newFood.transform.localPosition = Vector3.zero;
					
					foodsOnTable[i] = newFood.GetComponentInChildren<SpriteResizer>() ;
				}
				
				if (!foodsOnTable[i].transform.parent.gameObject.activeSelf)
				{
					foodsOnTable[i].gameObject.SetActive(true);
				}
				
				foodsOnTable[i].SetSprite("f" + foodIds[i]);
				// The first food gets depth 5 and the sixth gets 0.
				foodsOnTable[i].SetDepth(5 - i);
				// Example with three foods: the food at i = 1 is sized (65,65) and placed at
				// (24,247,-1).
				foodsOnTable[i].Resize(scales[completedCount - 1][i]);
				foodsOnTable[i].transform.parent.localPosition = positions[completedCount - 1][i];
			}
			
			
			// Icons past the current count go back to the cache; shrinking from four foods to two
			// frees entries 2 and 3.
			for (int i = completedCount; i < TABLE_SIZE ; i ++)
			{
				if (foodsOnTable[i] != null)
				{
					cache.Destroy(foodsOnTable[i].transform.parent.gameObject);
					foodsOnTable[i] = null;
				}
			}
			
			

		}
		else
		{
			// With no completed food, the table is only hidden and its icons stay in foodsOnTable.
			if (completedFootsTable.gameObject.activeSelf)
			{
				completedFootsTable.gameObject.SetActive(false);
			}
			
		}
		
		
		
	}
	
	private void OnCompletedTableClick()
	{
		ProcessorController.Instance.GetAllCompletedFoods(this,id);
	}

	/// <summary>
	/// Finds the first icon whose sprite is "f" + foodId and clears its entry without returning it
	/// to the cache, so the caller takes ownership of the returned root object; it returns null
	/// when nothing matches.
	/// </summary>
	public GameObject CutFood(int foodId)
	{
		
		for (int i = 0; i < TABLE_SIZE; i ++)
		{
			SpriteResizer spriteResizer = foodsOnTable[i];
			
			if (spriteResizer != null && spriteResizer.SpriteName == "f" + foodId)
			{
				foodsOnTable[i] = null;
				
				GameObject foodIcon = spriteResizer.transform.parent.gameObject;
				
				return foodIcon;
				
			}	
		}
		
		return null;
	}
	
	/// <summary>
	/// Tween completion callback that hands the tweened object back to the cache.
	/// </summary>
	private void FlyFinish(System.Object obj)
	{
		UITweener tweener = (UITweener)obj;
		cache.Destroy(tweener.gameObject);
	}
	
	public void PlayLevelupEffect()
	{
		StartCoroutine(SetStarsWithEffect());
	}
	
	/// <summary>
	/// Plays the particle effect, waits 0.8 s, then reveals stars 0.3 s apart. They are centred by
	/// starting at -12 * (level - 1) with a 24 step; level 3 gives x = -24, 0, 24.
	/// </summary>
	IEnumerator SetStarsWithEffect()
	{
		levelupEffect.Play();
		
		yield return new WaitForSeconds(0.8f);
		int level = DataLogic.GetLevelProcessor(id);
		float firstPos = -12 * (level - 1);
		
		for ( int i = 0 ; i < levelStars.Length; i ++)
		{
			if (i <= (level - 1))
			{
				levelStars[i].gameObject.SetActive(true);
				
				levelStars[i].transform.SetTransformLocalPosX( firstPos + i * 24);
				
				levelStars[i].PlayAnim();
			
				yield return new WaitForSeconds(0.3f);
				
			}
			else if (i >  level - 1)
			{
				levelStars[i].gameObject.SetActive(false);
				
			}
		}
	}
	
	/// <summary>
	/// Uses the same centred layout as SetStarsWithEffect without animation, and hides every star
	/// when the level is below 1.
	/// </summary>
	public void SetLevel()
	{
		int level = DataLogic.GetLevelProcessor(id);
		
		if (level < 1) 
		{ 
			HideAllStars();
		}
		else
		{
			float firstPos = -12 * (level - 1);
			
			for (int i = 0; i < levelStars.Length; i++)
		{
			if (i <= (level - 1))
			{
				levelStars[i].gameObject.SetActive(true);
				
				levelStars[i].transform.SetTransformLocalPosX( firstPos + i * 24);
				
				levelStars[i].SetYellow();
			}
			else
			{
				levelStars[i].gameObject.SetActive(false);
			}
		}
		}
		
			
	}
	
	public void HideAllStars()
	{
		foreach (var star in levelStars)
		{
			star.gameObject.SetActive(false);
		}
	}
}
