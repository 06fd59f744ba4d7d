/*
 * One-shot trigger: on start it makes the boss view attack through the manager that spawned it,
 * then destroys its own object.
 */
using UnityEngine;
using Bombe;

public class TutorialForceBossAttack : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

		SystemManager systems = GetComponent<GeneratedPrefabItem>().manager;
		BossControllerSystem boss = systems.Get<BossControllerSystem>(true);
		boss.view.Attack();

		Destroy(gameObject);
	}


}
