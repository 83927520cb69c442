/* Stand-in for the welvabex SDK's native library (not its code): SDK start, ads (never ready, each request one line to stderr),
   analytics and crash reports (one line each to stderr), pay (answers unpaid), share
   (unsupported) and the game services (exit dialog confirms, toasts on stdout, a bad-word list,
   a blank local icon for the promo and share buttons). Callbacks are called at once. */
#include <ctype.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "welvabex.h"

typedef void (*bool_cb)(int);
typedef void (*void_cb)(void);
typedef void (*pay_cb)(const char *);
typedef void (*share_cb)(int, const char *);

API void Welvabex_SdkLoader_init(void) {}

/* Ads: none is ever ready, so none opens and no reward or close follows. */
API void Welvabex_Ads_addAdReadyChangedCallback(const char *adPositionName, bool_cb callback) {}
API void Welvabex_Ads_removeAdReadyChangedCallback(const char *adPositionName) {}
API int Welvabex_Ads_isAdReady(const char *adPositionName) { return 0; }
API int Welvabex_Ads_isAdReady2(const char *adPositionName, const char *type) { return 0; }
API void Welvabex_Ads_switchOnAd(void) {}
API void Welvabex_Ads_switchOffAd(void) {}
API void Welvabex_Ads_openAd(const char *adPositionName) { wx_log("ad", "%s not ready", adPositionName ? adPositionName : ""); }
API void Welvabex_Ads_openAd3(const char *adPositionName, bool_cb openResult, void_cb onReward, void_cb onClose)
{
    Welvabex_Ads_openAd(adPositionName);
    if (openResult) openResult(0);
}
API void Welvabex_Ads_closeAd(const char *adPositionName) {}
API void Welvabex_Ads_closeAllBannerAd(void) {}
API void Welvabex_Ads_loadNativeAdData(const char *adPositionName, int count) {}
API int Welvabex_Ads_fetchNativeAdData(const char *adPositionName) { return -1; }
API void Welvabex_Ads_getNativeAdDataValue(int id, const char *key, char *buffer, int size) { wx_copy(buffer, size, ""); }
API void Welvabex_Ads_nativeAdDataOnExposured(int id, const char *from) {}
API void Welvabex_Ads_nativeAdDataOnClicked(int id, const char *from) {}
API void Welvabex_Ads_destroyNativeAdData(int id) {}
API void Welvabex_Ads_getAdPositionParam(const char *adPositionName, const char *valueName, char *buffer, int size) { wx_copy(buffer, size, ""); }
API int Welvabex_Ads_getVideoLimitOpenNum(void) { return 0; }

/* Analytics: each call one line on stderr. */
#define S(x) ((x) ? (x) : "")
API void Welvabex_Analytics_profileSignIn(const char *uid) { wx_log("analytics", "profileSignIn uid=%s", S(uid)); }
API void Welvabex_Analytics_profileSignIn2(const char *provider, const char *uid) { wx_log("analytics", "profileSignIn provider=%s uid=%s", S(provider), S(uid)); }
API void Welvabex_Analytics_profileSignOff(void) { wx_log("analytics", "profileSignOff"); }
API void Welvabex_Analytics_setPlayerLevel(int level) { wx_log("analytics", "setPlayerLevel level=%d", level); }
API void Welvabex_Analytics_pay(int money, double coin, const char *payType) { wx_log("analytics", "pay money=%d coin=%g payType=%s", money, coin, S(payType)); }
API void Welvabex_Analytics_pay2(int money, const char *item, int number, double price, const char *payType)
{
    wx_log("analytics", "pay money=%d item=%s number=%d price=%g payType=%s", money, S(item), number, price, S(payType));
}
API void Welvabex_Analytics_buy(const char *item, int number, double price) { wx_log("analytics", "buy item=%s number=%d price=%g", S(item), number, price); }
API void Welvabex_Analytics_use(const char *item, int number, double price) { wx_log("analytics", "use item=%s number=%d price=%g", S(item), number, price); }
API void Welvabex_Analytics_bonus(double coin, int trigger) { wx_log("analytics", "bonus coin=%g trigger=%d", coin, trigger); }
API void Welvabex_Analytics_bonus2(const char *item, int number, double price, int trigger)
{
    wx_log("analytics", "bonus item=%s number=%d price=%g trigger=%d", S(item), number, price, trigger);
}
API void Welvabex_Analytics_startLevel(const char *level) { wx_log("analytics", "startLevel level=%s", S(level)); }
API void Welvabex_Analytics_finishLevel(const char *level, const char *score) { wx_log("analytics", "finishLevel level=%s score=%s", S(level), S(score)); }
API void Welvabex_Analytics_failLevel(const char *level, const char *score) { wx_log("analytics", "failLevel level=%s score=%s", S(level), S(score)); }
API void Welvabex_Analytics_event(const char *eventId) { wx_log("analytics", "event %s", S(eventId)); }
API void Welvabex_Analytics_event2(const char *eventId, const char *label) { wx_log("analytics", "event %s label=%s", S(eventId), S(label)); }
API void Welvabex_Analytics_event3(const char *eventId, const char *attributes) { wx_log("analytics", "event %s %s", S(eventId), S(attributes)); }
API void Welvabex_Analytics_event4(const char *eventId, const char *attributes, int duration)
{
    wx_log("analytics", "event %s %s duration=%d", S(eventId), S(attributes), duration);
}

/* Crash reports: one line on stderr. */
API void Welvabex_LyCrash_reportException(int category, const char *type, const char *msg, const char *traceback)
{
    wx_log("crash", "[%d] %s: %s\n%s", category, S(type), S(msg), S(traceback));
}

/* Pay: no billing here; every order answers unpaid (PayResult 0) unless a test set otherwise. */
static int pay_result;
API void Welvabex_Stub_setPayResult(int payResult) { pay_result = payResult; }
API int Welvabex_Pay_getPayOperator(void) { return 0; }
API int Welvabex_Pay_getGiftId(const char *giftName) { return -1; }
API void Welvabex_Pay_orderPay2(int payId, const char *userdata, pay_cb callback)
{
    static int trade;
    char answer[4096], tradeId[32] = "";
    if (pay_result == 1) snprintf(tradeId, sizeof tradeId, "stub%d", ++trade);
    snprintf(answer, sizeof answer, "payType=stub&payId=%d&payPrice=0&payCode=%d&payDesc=&payResult=%d&tradeId=%s&reason=%s&reasonCode=%d&userdata=",
        payId, payId, pay_result, tradeId, pay_result == 1 ? "" : "unpaid: no billing here", pay_result == 1 ? 0 : -1);
    wx_escape(answer, sizeof answer, userdata);
    wx_log("pay", "order %d: %s", payId, pay_result == 1 ? "paid" : "unpaid");
    if (callback) callback(answer);
}

/* Share: not supported (ShareResult 3). */
API int Welvabex_Share_isEnableShare(void) { return 0; }
API int Welvabex_Share_isSupportShare(void) { return 0; }
API int Welvabex_Share_isSupportShare2(int platform) { return 0; }
API void Welvabex_Share_quickShare(share_cb callback)
{
    if (callback) callback(3, "share is not supported");
}

/* Game services. */
API void Welvabex_Games_openExitGame(bool_cb callback)
{
    wx_log("games", "exit dialog: confirmed");
    if (callback) callback(1);
}
API int Welvabex_Games_isComment(void) { return 1; }
API void Welvabex_Games_openComment(void_cb callback)
{
    wx_log("games", "comment page: commented");
    if (callback) callback();
}
API int Welvabex_Games_openPromotApp(void)
{
    wx_log("games", "promo app opened");
    return 1;
}
API int Welvabex_Games_openWhShare(void) { return 0; }
API void Welvabex_Games_showToast(const char *text)
{
    printf("toast: %s\n", S(text));
    fflush(stdout);
}

/* Both buttons show a blank 1x1 PNG written into the data folder. */
static void icon_path(char *buffer, int size)
{
    static const char png[] = "\x89PNG\r\n\x1a\n\0\0\0\rIHDR\0\0\0\x01\0\0\0\x01\x08\x06\0\0\0\x1f\x15\xc4\x89"
        "\0\0\0\x0bIDATx\xda\x63\x60\0\x02\0\0\x05\0\x01\xe9\xfa\xdc\xd8\0\0\0\0IEND\xae\x42\x60\x82";
    char dir[PATH_MAX], path[PATH_MAX + 32] = "";
    if (realpath(wx_data_dir(), dir))
    {
        snprintf(path, sizeof path, "%s/welvabex_icon.png", dir);
        FILE *f = fopen(path, "wb");
        if (f && fwrite(png, 1, sizeof png - 1, f) == sizeof png - 1) fclose(f);
        else
        {
            if (f) fclose(f);
            *path = 0;
        }
    }
    wx_copy(buffer, size, path);
}
API void Welvabex_Games_getPromotAppIconPath(char *buffer, int size) { icon_path(buffer, size); }
API void Welvabex_Games_getWhShareIconPath(char *buffer, int size) { icon_path(buffer, size); }

API int Welvabex_Games_isBadWord(const char *text)
{
    static const char *words[] = { "fuck", "shit", "bitch", "asshole", "傻逼", "操你", "妈的", "草泥马", "法轮功", NULL };
    char low[1024];
    wx_copy(low, sizeof low, S(text));
    for (char *p = low; *p; p++) *p = (char)tolower((unsigned char)*p);
    for (int i = 0; words[i]; i++)
        if (strstr(low, words[i])) return 1;
    return 0;
}
