/*
 * Builds the systems for the second tutorial scene: the puzzle pipeline of PipeLevelSystems plus
 * the tutorial hand and PipeTutorialSystem, with a fixed layout seed and the later tutorial voice
 * clips. It adds no PlaybackInputSystem, which PipeTutorialSystem only asks for when the loaded
 * scene is PipeScene_Tutorial_01.
 */
using UnityEngine;

public class PipeLevelTutorial2Systems : LevelSystems {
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

        // Priorities 4 to 8 match those of the same clip names in PipeLevelTutorialSystems.
        sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_628", "tutorial_youtryit").SetPriority(4);
        // PipeTutorialSystem plays this line as "tutorial_ifconnected", the name that
        // PipeLevelTutorialSystems gives it too.
        sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_629", "tutorial_ifconnected").SetPriority(5);
        sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_630", "tutorial_inactivehint").SetPriority(6);
        sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_631", "tutorial_youtryitalt").SetPriority(7);
        sounds.LoadLocalized("Level1-3Tutorial/Level1-3Tutorial_632", "tutorial_outro").SetPriority(8);
    }

    protected override void AddSystems() {
        // CanvasTutorialHandSystem is added before PipeTutorialSystem, as in PipeLevelTutorialSystems.
        // PipeTutorialSystem reads it and MouseInputSystem only in Initialize, which runs once all
        // systems are added.
        systems.Add<CanvasTutorialHandSystem>();
        systems.Get<CanvasTutorialHandSystem>().SetParent("CanvasOverlay");
        systems.Get<CanvasTutorialHandSystem>().SetScale(0.75f);
        systems.Add<PipeTutorialSystem>();

        systems.Add<SoundSystem>();
        // A fixed seed, so this tutorial shows the same layout every time for a given shuffle
        // count.
        systems.Add(new PipeLayoutSystem(pipesToShuffle, 1125322));
        systems.Add<MouseInputSystem>();
        systems.Add<ProcessInputSystem>();

        // There is no ProcessPipeMouserSwipeSystem here, and swipe and tap processing are added in
        // the reverse order from PipeLevelSystems.
        systems.Add<SimulatePhysicsSystem>()
            .Add<SwordSystem>()
                .Add<ProcessSwipesSystem>()
                .Add<ProcessTapSystem>()
                .Add<ProcessPipeSwipeSystem>()
                .Add<DestructSwipeableSystem>()
            .Add<DestroyOutOfBoundsSystem>()
            .Add<SolvePipeSystem>()
            .Add<CleanupDeadParticleSystem>();

        PipeLayoutSystem layout = systems.Get<PipeLayoutSystem>();
        layout.start = startingPipe;
        layout.end = endPipe;
        // Wins and losses reach AdditiveLoadPipes through the communicator's completed signal.
        if (_sceneMessenger != null) {
            Connect(systems.Get<SolvePipeSystem>().completed, _sceneMessenger.completed.Emit);
        }
    }

    /// <summary>
    /// Empty override; the base method is not called.
    /// </summary>
    protected override void AfterSystemsInitialized() {
    }
}
