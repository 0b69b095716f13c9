/*
 * Singleton that takes named effect objects from the cache manager and places them at a given
 * transform. Each effect is tilted toward the effect camera, scaled against the UI root, and has
 * its particle systems restarted on the camera's layer. It goes back to the cache after the given
 * time. playingEffects tracks live effects so ClearEffect can return them early, and a coroutine
 * drops each entry when its time is up. The short overloads default to one second with no offset,
 * and PlayMaterial uses the effect named GetMaterial followed by the id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectController : MonoBehaviour
{
    public CacheManager cacheMan;
    public Camera cameraEffect;

    private List<GameObject> playingEffects;

    private static EffectController _instance;

    public static EffectController Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
        playingEffects = new List<GameObject>();
        if (cacheMan == null)
            cacheMan = Global.gameCacheCtrl;
    }
    public void Play(string effectName, Transform fromTransform, float time, Vector3 offsetPos)
    {
        var obj = cacheMan.GetInstanceObject(effectName);
        var particles = obj.GetComponentsInChildren<ParticleSystem>();

        // Places the effect under the source's parent at the source's transform, then shifts it by
        // offsetPos in that parent's local space.
        TransUtil.ResetTransform(obj.transform, fromTransform.parent, fromTransform);
        obj.transform.localPosition += offsetPos;

        LookCamera(obj);

        var local = obj.transform.localEulerAngles;
        // Adds 180 degrees of yaw on top of the rotation LookCamera set.
        obj.transform.localEulerAngles = new Vector3(local.x, local.y + 180f, local.z);

        if (UIRoot.list.Count > 0)
        {
            // Uses the inverse of the first UIRoot's x scale; for example, a root scale of 0.0025
            // gives a local scale of 400.
            var scale = 1f / UIRoot.list[0].transform.localScale.x;
            obj.transform.localScale = Vector3.one * scale;
        }

        foreach (var particle in particles)
        {
            particle.gameObject.layer = cameraEffect.gameObject.layer;

            // Stopping and clearing before Play makes a reused cached object start its particles
            // from the beginning.
            particle.Stop();
            particle.Clear();

            particle.Play();
        }

        playingEffects.Add(obj);
        StartCoroutine(RemoveFromEff(obj, time));

        // The cache return uses the same delay as the RemoveFromEff coroutine, so the list entry
        // and the live object go away together.
        cacheMan.Destroy(obj, time);
    }

    private IEnumerator RemoveFromEff(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);

        if (playingEffects.Contains(obj))
        {
            playingEffects.Remove(obj);
        }
    }

    public void LookCamera(GameObject go)
    {
        if (cameraEffect == null) return;
        // The target keeps the object's own x, so the look direction has no x component and the
        // object only tilts toward the camera.
        var newPos = new Vector3(go.transform.position.x, cameraEffect.transform.position.y, cameraEffect.transform.position.z);
        go.transform.LookAt(newPos);
    }

    public void Play(string effectName, Transform fromTransform)
    {
        Play(effectName, fromTransform, 1f, Vector3.zero);
    }

    public void PlayMaterial(int id, Transform fromTransform, float time, Vector3 offsetPos)
    {
        Play("GetMaterial" + id, fromTransform, time, offsetPos);
    }

    public void PlayMaterial(int id, Transform fromTransform)
    {
        PlayMaterial(id, fromTransform, 1f, Vector3.zero);
    }

    public void ClearEffect()
    {
        // Returns every effect still tracked to the cache at once, then empties the list.
        for (int i = 0; i < playingEffects.Count; i++)
        {
            cacheMan.Destroy(playingEffects[i]);
        }

        playingEffects.Clear();
    }
}
