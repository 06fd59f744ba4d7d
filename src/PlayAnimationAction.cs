using UnityEngine;

public class PlayAnimationAction : PlaybackAction
{
    public GameObject m_prefab;
    public Vector3 m_position;
    public string m_animation = string.Empty;
    public float m_delay;

    public override void Execute(SystemManager manager)
    {
        // Instantiate from prefab
        var clone = Object.Instantiate(m_prefab);

        // Add GeneratedPrefabItem component
        clone.AddComponent<GeneratedPrefabItem>().SetManager(manager);

        // Set the position
        clone.transform.position = m_position;

        // Try to set the LoopDelay animation
        LoopDelay loopDelay = clone.GetComponent<LoopDelay>();
        // A prefab with its own LoopDelay gets the animation name and keeps its clone; otherwise
        // the clone plays the animation once and then removes itself.
        if (loopDelay != null)
        {
            loopDelay.m_animation = m_animation;
        }
        else
        {
            // If no LoopDelay, add a PlayAnimationThenDestroy component, and set the animation
            var component = clone.AddComponent<PlayAnimationThenDestroy>();
            component._animName = m_animation;
            component.m_delay = m_delay;
        }
    }
}
