/*
 * Holds one inspector-editable cutscene step: a sound, an animator state to play, and a delay,
 * with type deciding whether it opens a new group, waits, or is standard.
 */
using UnityEngine;

[System.Serializable]
public class CutsceneScriptItem
{
    public enum SequenceType
    {
        Standard,
        NextGroup,
        Delay
    }

    public SequenceType type;
    public AudioClip sound;
    public Animator animator;
    public string animationStateName;
    public float delay;

    /// <summary>
    /// The type field isn't set here, so it keeps the enum default, Standard.
    /// </summary>
    public CutsceneScriptItem(AudioClip sound, string animationStateName, Animator animator = null, float delay = 0f)
    {
        this.sound = sound;
        this.animator = animator;
        this.animationStateName = animationStateName;
        this.delay = delay;
    }
}
