/*
 * Delegate types for ad readiness, open result, reward and close, plus the interface of one native
 * ad record: text and image-link getters and exposure, click and destroy calls.
 */
namespace welvabex
{
	public delegate void AdReadyChangedCallback(bool isReady);
	public delegate void OpenAdResultCallback(bool isSuccess);
	public delegate void OnAdRewardCallback();
	public delegate void OnAdCloseCallback();

	// 一条原生广告数据
	public interface INativeAdData
	{
		string getTitle();
		string getDesc();
		string getIconUrl();
		string getImgUrl();
		string getLogoUrl();
		void onExposured();
		void onClicked();
		void destroy();
	}
}
