/*
 * This non achievement criteria met if the player misses less swipes than the given value
 */
public class SwipesMissedLessThan : ISessionTest
{
    protected int _value;

    public SwipesMissedLessThan(int value)
    {
        _value = value;
    }

    /// <summary>
    /// Strict comparison: with a value of 3, exactly 3 misses fail.
    /// </summary>
    public bool MetCriteria(Session session)
    {
        return session.missedSwipes < _value;
    }
}
