/// <summary>
/// Checks one session against a criterion.
/// </summary>
public interface ISessionTest {
   bool MetCriteria(Session session);
}
