using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Shows short UI effects from the "UISkill" pool. The static calls do nothing when no instance
/// exists or its Start has not yet looked up the pool.
/// </summary>
public class UISkillManager : MonoBehaviour
{
    private static UISkillManager instance;
    public static UISkillManager Instance
    {
        get { return instance; }
    }

    private SpawnPool uiSkillPool;

    public Transform DoubleCoinEffect;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The pool is looked up in Start, after Awake, so the pool should already be registered.
        uiSkillPool = PoolManager.Pools["UISkill"];
    }

    public static void ShowDoubleCoin()
    {
        if (instance == null || instance.uiSkillPool == null)
        {
            return;
        }

        Transform doubleTr = instance.uiSkillPool.Spawn(instance.DoubleCoinEffect);
        doubleTr.localScale = Vector3.one;
        doubleTr.localPosition = Vector3.zero;
        instance.StartCoroutine(instance.ScheduleDespawn(doubleTr, 2));
    }

    public static void DespawnHud(Transform hud)
    {
        if (instance == null || instance.uiSkillPool == null)
        {
            return;
        }

        // The check avoids despawning something that is already back in the pool, for example a
        // HUD despawned before its scheduled timeout.
        if (instance.uiSkillPool.IsSpawned(hud))
        {
            instance.uiSkillPool.Despawn(hud);
        }
    }

    IEnumerator ScheduleDespawn(Transform effect, float duration)
    {
        yield return new WaitForSeconds(duration);
        DespawnHud(effect);
    }
}
