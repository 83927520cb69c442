/// <summary>
/// Agent subtype with one empty method, SayHello.
/// </summary>
public class TestAgent : behaviac.Agent
{
	public void SayHello()
	{
	}
}
