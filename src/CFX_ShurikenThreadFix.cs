/*
 * On enable, switches off emission on every particle system in this object and its children. A
 * coroutine then waits one frame, re-enables emission and restarts each system with its children.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CFX_ShurikenThreadFix : MonoBehaviour {
    private ParticleSystem[] systems;
    void OnEnable() {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in systems) {
            ParticleSystem.EmissionModule emission = p.emission;
            emission.enabled = false;
        }
        // Started by string name, so this string must match the coroutine method's name.
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame() {
        yield return null;
        foreach (ParticleSystem ps in systems) {
            ParticleSystem.EmissionModule emission = ps.emission;
            emission.enabled = true;
            ps.Play(true);
        }
    }
}
