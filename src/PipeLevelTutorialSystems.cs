/*
 * Builds the systems for the first tutorial scenes: a tutorial hand, PipeTutorialSystem and a
 * fixed-seed layout. Only for PipeScene_Tutorial_01 it also adds a PlaybackInputSystem fed from
 * playbackFile. It registers the full set of tutorial voice clips and forwards SolvePipeSystem's
 * completion to the communicator, as the other level sets do.
 */
using UnityEngine;

public class PipeLevelTutorialSystems : LevelSystems {
	public string[] startingSoundIds;

	public TextAsset playbackFile; 

	public int pipesToShuffle = 1;
	public PipeNode startingPipe;
	public PipeNode endPipe;
	protected SceneCommunicator _sceneMessenger;
	protected int _seed = 1234123;

	protected override void Awake() {
		_sceneMessenger = FindObjectOfType<SceneCommunicator>();
		// Only the shuffle count from the communicator is used; the layout seed below is fixed.
		if (_sceneMessenger != null) {
			pipesToShuffle = _sceneMessenger.pipesToShuffle;
			_seed = _sceneMessenger.seed;
		}

		base.Awake();
	}
	
	protected override void SetupSounds() {
		base.SetupSounds();

		sounds.CreateChannel("vo", 1, true);

		// tutorial_intro through tutorial_instruction2 are the clips PipeTutorialSystem plays in
		// the first tutorial's scripted sequence.
		sounds.LoadLocalized("Level1-3Tutorial/PipePUTutorial_1","tutorial_intro").SetPriority(0);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_624","tutorial_intro2").SetPriority(1);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_626_alt","tutorial_instruction1").SetPriority(2);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_627_alt","tutorial_instruction2").SetPriority(3);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_628_alt","tutorial_youtryit").SetPriority(4);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_629","tutorial_ifconnected").SetPriority(5);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_630_alt","tutorial_inactivehint").SetPriority(6);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_631_alt","tutorial_youtryitalt").SetPriority(7);
		sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_632","tutorial_outro").SetPriority(8);
	}

	protected override void AddSystems() {
		// Added before PipeTutorialSystem, which sets this system's m_drawHand in Initialize.
		systems.Add<CanvasTutorialHandSystem>();
		systems.Get<CanvasTutorialHandSystem>().SetParent("CanvasOverlay");
		systems.Get<CanvasTutorialHandSystem>().SetScale(0.75f);

		systems.Add<PipeTutorialSystem>();

		systems.Add<SoundSystem>();

		// A fixed seed ignores the communicator seed, so the tutorial layout is the same each run.
		systems.Add( 
		                              new PipeLayoutSystem(pipesToShuffle,1125322));

		// Needs a GameObject named StartupLogic with AdditiveLoadPipes. Its loadedScene already
		// holds this scene's name, because LoadLevel sets it before loading.
		if(GameObject.Find ("StartupLogic").GetComponent<AdditiveLoadPipes>().loadedScene=="PipeScene_Tutorial_01"){
			systems.Add( 
				                             new PlaybackInputSystem(playbackFile != null ? playbackFile.bytes : null)
			                                 );
		}

		systems.Add<MouseInputSystem>();
		systems.Add<ProcessInputSystem>();

		systems.Add<SimulatePhysicsSystem>()
			.Add<SwordSystem>()
				.Add<ProcessSwipesSystem>()
				.Add<ProcessTapSystem>()
				.Add<ProcessPipeSwipeSystem>()
				.Add<DestructSwipeableSystem>()
			.Add<DestroyOutOfBoundsSystem>()
			.Add<SolvePipeSystem>()
			.Add<CleanupDeadParticleSystem>();

		PipeLayoutSystem layout = systems.Get<PipeLayoutSystem> ();
		layout.start = startingPipe;
		layout.end = endPipe;
		// Wins and losses reach AdditiveLoadPipes through the communicator's completed signal.
		if  (_sceneMessenger != null) {
			Connect( systems.Get<SolvePipeSystem>().completed, _sceneMessenger.completed.Emit);
		}
	}
	
	protected override void AfterSystemsInitialized() {
	}
}
