/*
 * Builds the systems for one puzzle scene. The shuffle count and seed come from the
 * SceneCommunicator created by AdditiveLoadPipes, or from the inspector values when the scene runs
 * alone. SolvePipeSystem's completion is forwarded to the communicator's completed signal, which
 * AdditiveLoadPipes handles as a win or a loss.
 */
using UnityEngine;

public class PipeLevelSystems : LevelSystems {
	public string[] startingSoundIds;
	
	public TextAsset playbackFile; 
	
	public int pipesToShuffle = 1;
	public PipeNode startingPipe;
	public PipeNode endPipe;
	protected SceneCommunicator _sceneMessenger;
	protected int _seed = 1234123;
	
	protected override void Awake() {
		_sceneMessenger = FindObjectOfType<SceneCommunicator>();
		// Copied before base.Awake runs; without a communicator the defaults stay.
		if (_sceneMessenger != null) {
			pipesToShuffle = _sceneMessenger.pipesToShuffle;
			_seed = _sceneMessenger.seed;
		}
		
		base.Awake();
	}
	
	protected override void AddSystems() {
		systems.Add<SoundSystem>();

		// Uses the communicator's last seed, or _seed when the scene runs without a communicator.
		systems.Add( new PipeLayoutSystem(pipesToShuffle,_sceneMessenger != null ? _sceneMessenger.GetComponent<SceneCommunicator>().GetLastSeed() : _seed) );

		systems.Add<MouseInputSystem>();
		systems.Add<ProcessInputSystem>();

		// Unlike the tutorial sets, this one includes ProcessPipeMouserSwipeSystem.
		systems.Add<SimulatePhysicsSystem>()
			.Add<SwordSystem>()
				.Add<ProcessTapSystem>()
				.Add<ProcessSwipesSystem>()
					.Add<ProcessPipeMouserSwipeSystem>()
					.Add<ProcessPipeSwipeSystem>()
				.Add<DestructSwipeableSystem>()
			.Add<DestroyOutOfBoundsSystem>()
			.Add<SolvePipeSystem>()
			.Add<CleanupDeadParticleSystem>();

		PipeLayoutSystem layout = systems.Get<PipeLayoutSystem> ();
		layout.start = startingPipe;
		layout.end = endPipe;

		if (_sceneMessenger != null) {
			Connect( systems.Get<SolvePipeSystem>().completed, _sceneMessenger.completed.Emit);
		}
	}
	
	/// <summary>
	/// Empty override, so the base AfterSystemsInitialized does not run.
	/// </summary>
	protected override void AfterSystemsInitialized() {

	}
}
