/* Stand-in for the welvabex SDK's native library (not its code): the rank server,
   kept in a file of the data folder. One local player: its user info (the default is registered
   once, a submitted one replaces it), its goods (registered defaults, then its own counts), and
   per mode its last submitted score, which makes its row of the leaderboard. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "welvabex.h"

static const char *key(char *buf, const char *what, const char *mode, int id)
{
    snprintf(buf, 256, "%s.%s.%d", what, mode ? mode : "", id);
    return buf;
}

static const char *get(const char *what, const char *mode, int id)
{
    char k[256];
    return wx_get(&wx_rank, key(k, what, mode, id));
}

static void set(const char *what, const char *mode, int id, const char *value)
{
    char k[256];
    wx_set(&wx_rank, key(k, what, mode, id), value, 1);
}

static void set_int(const char *what, const char *mode, int id, long long value)
{
    char v[32];
    snprintf(v, sizeof v, "%lld", value);
    set(what, mode, id, v);
}

static int get_int(const char *what, const char *mode, int id, int def)
{
    const char *v = get(what, mode, id);
    return v ? atoi(v) : def;
}

API int Welvabex_GameRank_updateRankInfoNetSync(const char *mode_id, const char *rank_mode)
{
    return 0;
}

API int Welvabex_GameRank_submitUserInfoSync(const char *mode_id, const char *userInfoStr)
{
    set("user", mode_id, 0, userInfoStr);
    return 0;
}

API int Welvabex_GameRank_submitRankScoreSync(const char *mode_id, const char *score)
{
    char *end;
    long long s = score ? strtoll(score, &end, 10) : 0;
    if (!score || !*score || *end) return 1;
    set_int("score", mode_id, 0, s);
    return 0;
}

API void Welvabex_GameRank_setDefaultUserInfo(const char *mode_id, const char *userInfoStr)
{
    if (!get("user", mode_id, 0)) set("user", mode_id, 0, userInfoStr);
}

API void Welvabex_GameRank_getSelfInfo(const char *mode_id, char *paramBuffer, int paramBufferSize)
{
    wx_copy(paramBuffer, paramBufferSize, get("user", mode_id, 0));
}

/* "rank_list=[rank_id=1&score=S&<user info>,...]", read back with LyParam.getArrayLyParam. */
API void Welvabex_GameRank_getRankInfo(const char *mode_id, const char *rank_mode, char *paramBuffer, int paramBufferSize)
{
    const char *user = get("user", mode_id, 0), *score = get("score", mode_id, 0);
    size_t size = 64 + (user ? strlen(user) : 0);
    char *out = malloc(size);
    if (score) snprintf(out, size, "rank_list=[rank_id=1&score=%s%s%s]", score, user ? "&" : "", user ? user : "");
    else strcpy(out, "rank_list=[]");
    wx_copy(paramBuffer, paramBufferSize, out);
    free(out);
}

API int Welvabex_GameRank_getSelfRankId(const char *mode_id, const char *rank_mode)
{
    return get("score", mode_id, 0) ? 1 : -1;
}

API void Welvabex_GameRank_getSelfRankScore(const char *mode_id, const char *rank_mode, char *paramBuffer, int paramBufferSize)
{
    wx_copy(paramBuffer, paramBufferSize, get("score", mode_id, 0));
}

API void Welvabex_GameRank_setDefaultGoodsNum(const char *mode_id, int goodsId, int goodsNum)
{
    set_int("goods_default", mode_id, goodsId, goodsNum);
}

API int Welvabex_GameRank_getSelfGoods(const char *mode_id, int goodsId, int defNum)
{
    return get_int("goods", mode_id, goodsId, get_int("goods_default", mode_id, goodsId, defNum));
}

API void Welvabex_GameRank_setSelfGoods(const char *mode_id, int goodsId, int goodsNum)
{
    set_int("goods", mode_id, goodsId, goodsNum);
}

API void Welvabex_GameRank_addSelfGoods(const char *mode_id, int goodsId, int goodsNum, int defNum)
{
    set_int("goods", mode_id, goodsId, Welvabex_GameRank_getSelfGoods(mode_id, goodsId, defNum) + (long long)goodsNum);
}

API int Welvabex_GameRank_useSelfGoods(const char *mode_id, int goodsId, int goodsNum, int defNum)
{
    int have = Welvabex_GameRank_getSelfGoods(mode_id, goodsId, defNum);
    if (have < goodsNum) return 0;
    set_int("goods", mode_id, goodsId, have - goodsNum);
    return 1;
}
