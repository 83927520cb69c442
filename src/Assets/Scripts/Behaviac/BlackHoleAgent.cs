/// <summary>
/// Supplies the members the behaviac loader binds for this agent; each void method is empty and
/// each bool method returns false.
/// </summary>
public class BlackHoleAgent : behaviac.Agent
{
	public void EscapeHole()
	{
	}

	public void ExplandCheckRange()
	{
	}

	public bool FindEat()
	{
		return false;
	}

	public bool FindOverSelfHole()
	{
		return false;
	}

	public bool FindUnderSelfHole()
	{
		return false;
	}

	public void GenerateDetectionRange(int count)
	{
	}

	public bool MoveToTarget()
	{
		return false;
	}
}
