/*
 * Picks spawn patterns for a parachute footbot game. Start reads the ParachuteFootBotPattern of
 * every child under three group objects into basic, intermediate and advanced arrays. Spawn then
 * picks one pattern at random from the array for the given difficulty and returns the objects it
 * creates. The spawn system reads the two threshold fields to turn its spawn count into a
 * difficulty level.
 */
using UnityEngine;

public class PizzaLauncherSpawnController : MonoBehaviour {

    public GameObject m_spawnPatternsBasic;
    public GameObject m_spawnPatternsIntermediate;
    public GameObject m_spawnPatternsAdvanced;

    private ParachuteFootBotPattern[] _spawnPatternsBasic;
    private ParachuteFootBotPattern[] _spawnPatternsIntermediate;
    private ParachuteFootBotPattern[] _spawnPatternsAdvanced;

	// Use this for initialization
	void Start () 
    {
        // Each array is sized from the child count, so every child of a group should carry a
        // ParachuteFootBotPattern; otherwise its slot holds null.
        _spawnPatternsBasic = new ParachuteFootBotPattern[m_spawnPatternsBasic.transform.childCount];
        _spawnPatternsIntermediate = new ParachuteFootBotPattern[m_spawnPatternsIntermediate.transform.childCount];
        _spawnPatternsAdvanced = new ParachuteFootBotPattern[m_spawnPatternsAdvanced.transform.childCount];

        for (int i = 0; i < _spawnPatternsBasic.Length; ++i)
        {
            _spawnPatternsBasic[i] = m_spawnPatternsBasic.transform.GetChild(i).GetComponent<ParachuteFootBotPattern>();
        }
        for (int i = 0; i < _spawnPatternsIntermediate.Length; ++i)
        {
            _spawnPatternsIntermediate[i] = m_spawnPatternsIntermediate.transform.GetChild(i).GetComponent<ParachuteFootBotPattern>();
        }
        for (int i = 0; i < _spawnPatternsAdvanced.Length; ++i)
        {
            _spawnPatternsAdvanced[i] = m_spawnPatternsAdvanced.transform.GetChild(i).GetComponent<ParachuteFootBotPattern>();
        }
	}

    /// <summary>
    /// Spawn counts below this value give level 0; the spawn system compares its own counter
    /// against this and the next field.
    /// </summary>
    public int m_spawnsUntilMedium = 3;
    /// <summary>
    /// Spawn counts at or above this value give level 2, the advanced patterns.
    /// </summary>
    public int m_spawnsUntilHard = 6;



    /// <summary>
    /// Depends on Start having filled the arrays. Any level other than 0 or 1 falls through to the
    /// advanced group.
    /// </summary>
    public GameObject[] Spawn(int level, System.Random random)
    {
        int choice;
        switch (level)
        {
            case 0: // Easy
                // Next's upper bound is exclusive, so choice lies from 0 to Length - 1; a group
                // with no children makes Next return 0 and the index throw.
                choice = random.Next(0, _spawnPatternsBasic.Length);
                return _spawnPatternsBasic[choice].Spawn();
            case 1: // Medium
                choice = random.Next(0, _spawnPatternsIntermediate.Length);
                return _spawnPatternsIntermediate[choice].Spawn();
            default: // Hard
                choice = random.Next(0, _spawnPatternsAdvanced.Length);
                return _spawnPatternsAdvanced[choice].Spawn();
        }
    }

    void Update()
    {
	
	}
}
