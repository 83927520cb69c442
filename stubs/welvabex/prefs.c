/* Stand-in for the welvabex SDK's native library (not its code): GamePreferences kept in a file
   of the data folder, and EntryptInt's encoding (value masked by a key made from the random,
   with a hash over both that verify() checks). */
#include <stdio.h>
#include <stdlib.h>
#include "welvabex.h"

typedef char *(*create_string)(const char *);

API int Welvabex_GamePreferences_getInt(const char *key, int defaultValue)
{
    const char *v = wx_get(&wx_prefs, key);
    return v ? atoi(v) : defaultValue;
}

API void Welvabex_GamePreferences_setInt(const char *key, int value, int flush)
{
    char buf[16];
    snprintf(buf, sizeof buf, "%d", value);
    wx_set(&wx_prefs, key, buf, flush);
}

API float Welvabex_GamePreferences_getFloat(const char *key, float defaultValue)
{
    const char *v = wx_get(&wx_prefs, key);
    return v ? strtof(v, NULL) : defaultValue;
}

API void Welvabex_GamePreferences_setFloat(const char *key, float value, int flush)
{
    char buf[32];
    snprintf(buf, sizeof buf, "%.9g", value);
    wx_set(&wx_prefs, key, buf, flush);
}

/* The string goes back through the caller's delegate, which makes the caller's own copy. */
API char *Welvabex_GamePreferences_getString(const char *key, const char *defaultValue, create_string create)
{
    const char *v = wx_get(&wx_prefs, key);
    return create(v ? v : defaultValue);
}

API void Welvabex_GamePreferences_setString(const char *key, const char *value, int flush)
{
    wx_set(&wx_prefs, key, value, flush);
}

API void Welvabex_GamePreferences_flush(void)
{
    wx_flush(&wx_prefs);
}

API int Welvabex_GamePreferences_hasKey(const char *key)
{
    return wx_get(&wx_prefs, key) != NULL;
}

API void Welvabex_GamePreferences_deleteKey(const char *key, int flush)
{
    wx_del(&wx_prefs, key, flush);
}

static unsigned mask(int random)
{
    unsigned x = (unsigned)random * 2654435761u ^ 0x5bd1e995u;
    return x ^ (x >> 15);
}

static int Welvabex_EntryptInt_computeHash(int encryptInt, int random)
{
    unsigned h = 2166136261u;
    unsigned parts[2] = { (unsigned)encryptInt, (unsigned)random };
    for (int i = 0; i < 8; i++) h = (h ^ ((parts[i / 4] >> (i % 4 * 8)) & 0xff)) * 16777619u;
    return (int)h;
}

API void Welvabex_EntryptInt_encryptValue(int value, int random, int *encryptInt, int *hash)
{
    *encryptInt = (int)((unsigned)value ^ mask(random));
    *hash = Welvabex_EntryptInt_computeHash(*encryptInt, random);
}

API void Welvabex_EntryptInt_decryptValue(int encryptInt, int random, int hash, int *value)
{
    (void)hash;
    *value = (int)((unsigned)encryptInt ^ mask(random));
}

API int Welvabex_EntryptInt_verify(int encryptInt, int random, int hash)
{
    return Welvabex_EntryptInt_computeHash(encryptInt, random) == hash;
}
