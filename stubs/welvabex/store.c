/* Stand-in for the welvabex SDK's native library (not its code): the files that keep preferences
   and rank data, one "key<TAB>value" a line, in the folder named by WELVABEX_DATA_DIR. */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "welvabex.h"

struct wx_store
{
    const char *file;
    char dir[4096];
    int loaded, dirty, n, cap;
    char **keys, **values;
};

wx_store wx_prefs = { .file = "welvabex_prefs.txt" };
wx_store wx_rank = { .file = "welvabex_rank.txt" };

const char *wx_data_dir(void)
{
    const char *d = getenv("WELVABEX_DATA_DIR");
    return d && *d ? d : ".";
}

static void path_of(wx_store *s, char *out, size_t size, const char *suffix)
{
    snprintf(out, size, "%s/%s%s", s->dir, s->file, suffix);
}

/* Escapes \, tab and line breaks so that a value stays on its line. */
static void put_field(FILE *f, const char *v)
{
    for (; *v; v++)
    {
        if (*v == '\\') fputs("\\\\", f);
        else if (*v == '\t') fputs("\\t", f);
        else if (*v == '\n') fputs("\\n", f);
        else if (*v == '\r') fputs("\\r", f);
        else fputc(*v, f);
    }
}

static char *unescape(const char *v, size_t len)
{
    char *r = malloc(len + 1), *o = r;
    for (size_t i = 0; i < len; i++)
    {
        if (v[i] == '\\' && i + 1 < len)
        {
            char c = v[++i];
            *o++ = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
        }
        else *o++ = v[i];
    }
    *o = 0;
    return r;
}

static void save(wx_store *s)
{
    char path[4200], tmp[4200];
    if (!s->loaded) return;
    path_of(s, path, sizeof path, "");
    path_of(s, tmp, sizeof tmp, ".tmp");
    FILE *f = fopen(tmp, "w");
    if (!f)
    {
        wx_log("welvabex", "cannot write %s", tmp);
        return;
    }
    for (int i = 0; i < s->n; i++)
    {
        put_field(f, s->keys[i]);
        fputc('\t', f);
        put_field(f, s->values[i]);
        fputc('\n', f);
    }
    fclose(f);
    rename(tmp, path);
    s->dirty = 0;
}

static void save_all(void)
{
    if (wx_prefs.dirty) save(&wx_prefs);
    if (wx_rank.dirty) save(&wx_rank);
}

static void clear(wx_store *s)
{
    for (int i = 0; i < s->n; i++)
    {
        free(s->keys[i]);
        free(s->values[i]);
    }
    s->n = 0;
}

static void add(wx_store *s, char *key, char *value)
{
    if (s->n == s->cap)
    {
        s->cap = s->cap ? s->cap * 2 : 64;
        s->keys = realloc(s->keys, s->cap * sizeof(char *));
        s->values = realloc(s->values, s->cap * sizeof(char *));
    }
    s->keys[s->n] = key;
    s->values[s->n++] = value;
}

/* Loads the store from the data folder, again whenever WELVABEX_DATA_DIR names another one. */
static void sync(wx_store *s)
{
    static int hooked;
    const char *dir = wx_data_dir();
    if (s->loaded && strcmp(dir, s->dir) == 0) return;
    if (!hooked) hooked = !atexit(save_all);
    if (s->dirty) save(s);
    clear(s);
    snprintf(s->dir, sizeof s->dir, "%s", dir);
    s->loaded = 1;
    char path[4200], *line = NULL;
    size_t cap = 0;
    ssize_t len;
    path_of(s, path, sizeof path, "");
    FILE *f = fopen(path, "r");
    if (!f) return;
    while ((len = getline(&line, &cap, f)) > 0)
    {
        if (line[len - 1] == '\n') line[--len] = 0;
        char *tab = strchr(line, '\t');
        if (tab) add(s, unescape(line, tab - line), unescape(tab + 1, strlen(tab + 1)));
    }
    free(line);
    fclose(f);
}

static int find(wx_store *s, const char *key)
{
    sync(s);
    for (int i = 0; i < s->n; i++)
        if (strcmp(s->keys[i], key) == 0) return i;
    return -1;
}

void wx_flush(wx_store *s)
{
    sync(s);
    if (s->dirty) save(s);
}

const char *wx_get(wx_store *s, const char *key)
{
    int i = key ? find(s, key) : -1;
    return i < 0 ? NULL : s->values[i];
}

void wx_set(wx_store *s, const char *key, const char *value, int now)
{
    if (!key) return;
    int i = find(s, key);
    char *v = strdup(value ? value : "");
    if (i < 0) add(s, strdup(key), v);
    else
    {
        free(s->values[i]);
        s->values[i] = v;
    }
    s->dirty = 1;
    if (now) save(s);
}

void wx_del(wx_store *s, const char *key, int now)
{
    int i = key ? find(s, key) : -1;
    if (i >= 0)
    {
        free(s->keys[i]);
        free(s->values[i]);
        s->keys[i] = s->keys[--s->n];
        s->values[i] = s->values[s->n];
        s->dirty = 1;
    }
    if (now && s->dirty) save(s);
}

void wx_copy(char *dst, int size, const char *src)
{
    if (!dst || size <= 0) return;
    size_t n = strlen(src ? src : "");
    if (n >= (size_t)size)
    {
        n = size - 1;
        while (n > 0 && ((unsigned char)src[n] & 0xC0) == 0x80) n--;
    }
    memcpy(dst, src ? src : "", n);
    dst[n] = 0;
}

void wx_escape(char *dst, int size, const char *src)
{
    size_t n = strlen(dst);
    for (; src && *src && n + 2 < (size_t)size; src++)
    {
        if (strchr(",[]&=\\", *src)) dst[n++] = '\\';
        dst[n++] = *src;
    }
    dst[n] = 0;
}

void wx_log(const char *tag, const char *fmt, ...)
{
    char buf[8192];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    fprintf(stderr, "%s: ", tag);
    for (char *p = buf; *p; p++)
    {
        if (*p == '\r') continue;
        if (*p == '\n') { if (p[1]) fputs(" | ", stderr); }
        else fputc(*p, stderr);
    }
    fputc('\n', stderr);
    fflush(stderr);
}
