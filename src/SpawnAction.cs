/// <summary>
/// Hands its item record and unswipeable flag to the swipeable spawn system.
/// </summary>
public class SpawnAction : PlaybackAction
{
    public ItemRecord item;
    public bool unswipeable;

    public override void Execute(SystemManager manager)
    {
        manager.Get<SpawnSwipeableSystem>(true).SpawnRecord(item, unswipeable);
    }
}
