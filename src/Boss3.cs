/// <summary>
/// A boss known only by its hits and death; see SimpleBoss.
/// </summary>
public class Boss3 : SimpleBoss<Boss3>
{
}
