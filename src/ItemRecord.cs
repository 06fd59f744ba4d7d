/*
 * ScriptableObject asset describing one spawnable item type: its id, start, juggle and destruct
 * prefabs, swipe type, sounds, angular velocity range and swipe count range.
 */
using UnityEngine;

public class ItemRecord : ScriptableObject
{
	public string id;
    public GameObject startResource;
    public GameObject juggleEffect; // a specific effect when juggled
    public GameObject destructResource;
    public GameObject[] startVariants;
    public GameObject[] endVariants;
	public SwipeType type;
	public bool flyOffScreenOnDestruct;
	public bool spinOnDestruct;

    /// <summary>
    /// Pairs with the minBurstSpawn/maxBurstSpawn count range, both of which default to zero.
    /// </summary>
    public ItemRecord[] burstables;
    public int minBurstSpawn = 0;
    public int maxBurstSpawn = 0;

	public AudioClip aoeSound;
	public AudioClip juggleSound;
	public AudioClip sliceSound;
 
    public Vector3 angularVelocityMin = -Vector3.one; 
    public Vector3 angularVelocityMax = Vector3.one; 
    public int maxSwipes = 1;
	public int minSwipes = 1;

    public float massMultiplyer = 1f;
}
