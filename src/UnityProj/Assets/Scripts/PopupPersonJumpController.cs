/*
 * Share popup that places worker characters from the game cache under animationRoot when Set is
 * called. Once the panel has finished showing, it turns on confetti and plays their jump. After
 * the panel hides, it returns them to the cache. personIds, possitions and isLefts are parallel
 * inspector arrays, and id N uses slot N-1, so ids must run from 1 to personIds.Length. Characters
 * stay in persons across Set calls until the hide callback clears them.
 */
using UnityEngine;

public class PopupPersonJumpController : PopupShareController
{
    [SerializeField]
    protected Transform animationRoot;

    [SerializeField]
    protected GameObject confettiEffect;

    [SerializeField]
    protected int[] personIds;

    [SerializeField]
    protected Vector3[] possitions;

    [SerializeField]
    protected bool[] isLefts;

    int personCount;

    Animation[] persons;
    CharactorController[] characterCtrl;

    void Awake()
    {
        // Array sizes come from personIds alone, so possitions and isLefts need at least that many
        // entries.
        personCount = personIds.Length;
        persons = new Animation[personCount];
        characterCtrl = new CharactorController[personCount];
    }
    public override void Set(object data)
    {
        base.Set(data);
        confettiEffect.SetActive(false);
        CreateAllPerson();
    }

    protected void CreateAllPerson() {
        for (int i = 0; i < personCount; i++)
        {
            CreatePerson(personIds[i]);
        }
    }

    protected void CreatePerson(int id) { 
        // With ids {1,2,3}, the slots are 0 to 2; an id of 0, or 4 with three entries, is skipped.
        int index = id - 1;
        if (index < 0 || index >= personCount) {
            return;
        }
        // A person is created only for an empty slot, so repeated Set calls do not spawn
        // duplicates.
        if (persons[index] == null) {
            persons[index] = Global.gameCacheCtrl.GetBigWorker(id);
            characterCtrl[index] = persons[index].gameObject.GetComponent<CharactorController>();
            
            Transform tf = persons[index].transform;
            tf.parent = animationRoot;
            tf.localPosition = possitions[index];
            tf.localScale = new Vector3(0.8f, 0.8f, 1);

            if (isLefts[index])
            {
                // A 180 degree Y turn mirrors the character to face left, and its controller is
                // told the same facing.
                tf.localEulerAngles = new Vector3(0, 180, 0);
                characterCtrl[index].SetGoToLeft(true);
            }
            else
            {
                tf.localEulerAngles = new Vector3(0, 0, 0);
                characterCtrl[index].SetGoToLeft(false);
            }
        }
    }

    void Update()
    {

    }

    void OnButtonFacebookClick()
    {

    }

    void OnButtonTwitterClick()
    {

    }

    /// <summary>
    /// Confetti is turned on and the Jump clip plays on every person created so far.
    /// </summary>
    void OnFinishShowPanel() {
        confettiEffect.SetActive(true);
        for (int i = 0; i < personCount; i++) {
            if (persons[i] != null) {
                persons[i].Play("Jump");
            }
        }
    }

    protected override void OnFinishHidePanel()
    {
        for (int i = 0; i < personCount; i++)
        {
            if (persons[i] != null)
            {
                // Each person goes back through the cache and its slot is cleared, so the next Set
                // creates it again.
                Global.gameCacheCtrl.Destroy(persons[i].gameObject);
                persons[i] = null;
            }
        }

        confettiEffect.SetActive(false);

        // The base hide handling runs only after the persons and confetti are cleaned up.
        base.OnFinishHidePanel();
    }
}
