/*
 * Registers this object with the manager's GeneratedPrefabSystem, when that system exists, as
 * SetManager runs, and removes it again on destruction.
 */
using UnityEngine;

public class GeneratedPrefabItem : MonoBehaviour {
    public SystemManager manager { get; private set; }

    protected GeneratedPrefabSystem _prefabSystem;

    public void SetManager(SystemManager manager) {
        this.manager = manager;
        _prefabSystem = this.manager.Get<GeneratedPrefabSystem>(false);
        if (_prefabSystem != null) {
            _prefabSystem.AddItem(this);
        }
    }

    void OnDestroy() {
        if (_prefabSystem != null) {
            _prefabSystem.RemoveItem(this);
        }
        _prefabSystem = null;
        manager = null;
    }
}
