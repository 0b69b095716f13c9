/*
 * Forwards SmoothMoves bone-animation user triggers to another GameObject via SendMessage, passing
 * each trigger's tag to a named method. RegBoneTrigger replaces any existing UserTriggerDelegate
 * with a new one and sets the receiver through Init. Start then registers with the first
 * BoneAnimation found among the children. RegUserTrigger and UnregisterUserTriggerDelegate manage
 * a UnityAnimationEventListener component instead.
 */
using UnityEngine;
using SmoothMoves;

public class UserTriggerDelegate : MonoBehaviour
{

    BoneAnimation boneAnimation;

    GameObject _eventReceiverObject;
    string _callFunction;

    public bool reg;
    void Start()
    {
        RegisterUserTrigger();
    }

    public void RegisterUserTrigger()
    {
        boneAnimation = GetComponentInChildren<BoneAnimation>();
        if (boneAnimation != null)
        {
            boneAnimation.RegisterUserTriggerDelegate(TriggerDelegate);
        }
        else
        {
            // With no BoneAnimation to listen to, the component disables itself.
            enabled = false;
        }
    }

    public void UnregisterUserTrigger()
    {
        if (boneAnimation != null)
        {
            boneAnimation.UnregisterUserTriggerDelegate(TriggerDelegate);
        }
    }

    public void Init(GameObject eventReceiverObject, string callFunction)
    {
        _eventReceiverObject = eventReceiverObject;
        _callFunction = callFunction;
    }

    private void TriggerDelegate(System.Object param)
    {
        // Triggers are expected to carry a UserTriggerEvent; any other object throws an
        // InvalidCastException at this cast.
        UserTriggerEvent triggerEvent = (UserTriggerEvent)param;

        if (_eventReceiverObject != null)
        {
            // With DontRequireReceiver, a missing method on the receiver is ignored; if Init never
            // set a receiver, triggers are dropped.
            _eventReceiverObject.SendMessage(_callFunction, triggerEvent.tag, SendMessageOptions.DontRequireReceiver);
        }

    }
    
    public static void RegUserTrigger(GameObject boneAnimationObject, GameObject eventReceiverObject, string callFunction)
    {
        UnityAnimationEventListener userTriggerDelegate = boneAnimationObject.GetComponent<UnityAnimationEventListener>();
        if (userTriggerDelegate == null)
        {
            userTriggerDelegate = boneAnimationObject.AddComponent<UnityAnimationEventListener>();
        }
        userTriggerDelegate.Reg(eventReceiverObject, callFunction);
    }

    public static void UnregisterUserTriggerDelegate(GameObject boneAnimationObject)
    {
        UnityAnimationEventListener userTriggerDelegate = boneAnimationObject.GetComponent<UnityAnimationEventListener>();
        if (userTriggerDelegate != null)
        {
            userTriggerDelegate.Unreg();
        }
    }


    public static void RegBoneTrigger(GameObject boneAnimationObject, GameObject eventReceiverObject, string callFunction)
    {
        UserTriggerDelegate userTriggerDelegate = boneAnimationObject.GetComponent<UserTriggerDelegate>();
        if (userTriggerDelegate != null)
        {
            // Destroy only takes effect at frame end, but the old delegate is unregistered at
            // once, so it forwards no more triggers.
            userTriggerDelegate.DestroyMe();
        }
        userTriggerDelegate = boneAnimationObject.AddComponent<UserTriggerDelegate>();
        // Init runs straight after AddComponent, before Start registers the delegate, so the
        // receiver is in place before any trigger arrives.
        userTriggerDelegate.Init(eventReceiverObject, callFunction);
    }

    public static void UnregisterBoneTriggerDelegate(GameObject boneAnimationObject)
    {
        UserTriggerDelegate userTriggerDelegate = boneAnimationObject.GetComponent<UserTriggerDelegate>();
        if (userTriggerDelegate != null)
        {
            userTriggerDelegate.DestroyMe();
        }
    }

    void DestroyMe()
    {
        // Unregisters first so the BoneAnimation no longer holds TriggerDelegate once this
        // component is gone.
        UnregisterUserTrigger();
        Destroy(this);
    }
}
