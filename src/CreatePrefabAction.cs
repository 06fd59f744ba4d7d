/*
 * Playback action that instantiates a prefab, attaches a GeneratedPrefabItem linked to the given
 * system manager and moves the copy to m_startPosition.
 */
using UnityEngine;
using Bombe;


public class CreatePrefabAction : PlaybackAction
{
    public GameObject prefab;
    public Vector3 m_startPosition = new Vector3();
    
    public override void Execute(SystemManager manager)
    {
        GameObject obj = GameObject.Instantiate(prefab);
        GeneratedPrefabItem item = obj.AddComponent<GeneratedPrefabItem>();
        item.SetManager(manager);
        obj.transform.position = m_startPosition;

    }
}
