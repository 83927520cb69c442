/*
 * Share result codes, the supported platforms, and the result-plus-reason struct passed to share
 * callbacks.
 */
namespace welvabex
{
	public enum ShareResult
	{
		Fail = 0,
		Success = 1,
		Cancel = 2,
		NotSupport = 3,
	}

	public enum SharePlatform
	{
		WeChat = 1,
	}

	public struct ShareResponse
	{
		public ShareResult shareResult;
		public string reason;
	}

	public delegate void ShareResponseCallback(ShareResponse shareResponse);
}
