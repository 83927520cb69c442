/* Stand-in for the welvabex SDK's native library (not its code): shared helpers of the stand-in. */
#ifndef WELVABEX_STUB_H
#define WELVABEX_STUB_H

#define API __attribute__((visibility("default")))

typedef struct wx_store wx_store;
extern wx_store wx_prefs, wx_rank;

/* Stored values live in <WELVABEX_DATA_DIR or .>/<file>; the folder is re-read on each use.
   now = write the file at once (else at wx_flush, on a folder change or at exit). */
const char *wx_get(wx_store *s, const char *key);
void wx_set(wx_store *s, const char *key, const char *value, int now);
void wx_del(wx_store *s, const char *key, int now);
void wx_flush(wx_store *s);
const char *wx_data_dir(void);

/* Copies src into an out-buffer of size bytes, cut at a UTF-8 character boundary. */
void wx_copy(char *dst, int size, const char *src);
/* Appends src to dst (capacity size) with LyParam's escapes (\ before , [ ] & = \). */
void wx_escape(char *dst, int size, const char *src);
/* One line to stderr: "<tag>: <text>" with line breaks turned into " | ". */
void wx_log(const char *tag, const char *fmt, ...);

#endif
