/*
 * Pay operator and result codes, and the callback type that receives a PayResponse once payment
 * ends.
 */
namespace welvabex
{
	public enum PayOperator
	{
		None = 0,
	}

	public enum PayResult
	{
		Fail = 0,
		Success = 1,
		Cancel = 2,
	}

	public delegate void OnPayFinishCallback(PayResponse payResponse);
}
