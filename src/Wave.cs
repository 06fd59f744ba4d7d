/// <summary>
/// A base wave that does nothing and starts out complete, so a subclass must override Start to
/// clear isComplete and override Update to spawn.
/// </summary>
public class Wave
{
    protected SpawnWaveSystem _waveSystem;
	public bool isComplete {get; protected set;}
    public Wave(SpawnWaveSystem waveSystem)
    {
        _waveSystem = waveSystem;
		isComplete = true;
    }
   
    public virtual void Start()
    {}

    public virtual void Update(float dt)
    {}
}
