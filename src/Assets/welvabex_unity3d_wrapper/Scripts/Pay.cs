namespace welvabex
{
	public enum PayOperator
	{
		None = 0,
		ChinaMobile = 1,
		ChinaUnicom = 2,
		ChinaTelecom = 3,
	}

	public enum PayResult
	{
		Fail = 0,
		Success = 1,
		Cancel = 2,
	}

	public delegate void OnPayFinishCallback(PayResponse payResponse);
}
