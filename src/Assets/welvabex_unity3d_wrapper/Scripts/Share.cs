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
		WeChatMoments = 2,
		QQ = 3,
		QZone = 4,
		Weibo = 5,
	}

	public struct ShareResponse
	{
		public ShareResult shareResult;
		public string reason;
	}

	public delegate void ShareResponseCallback(ShareResponse shareResponse);
}
