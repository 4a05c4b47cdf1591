/* Stand-in for the few kernel32.dll functions the code calls outside Mono's own mapping, loaded by
   Mono as libkernel32.so: FormatMessage (FORMAT_MESSAGE_FROM_SYSTEM, for the Winsock error codes
   VSock / VSockAsync report) and GetPrivateProfileString (ini files, LanUnitSetting/IniFileHandler.cs). */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include "wsaerr.h"

static void fix_path(char *dst, const char *src, size_t n)
{
    size_t i;
    for (i = 0; i + 1 < n && src[i]; i++) dst[i] = src[i] == '\\' ? '/' : src[i];
    dst[i] = 0;
}

static unsigned int copy_out(char *buf, unsigned int size, const char *s)
{
    size_t len = strlen(s);
    if (!buf || size == 0) return 0;
    if (len >= size) len = size - 1;
    memcpy(buf, s, len);
    buf[len] = 0;
    return (unsigned int)len;
}

unsigned int FormatMessage(unsigned int flags, void *source, unsigned int id, unsigned int lang,
                           char *buf, int size, void *args)
{
    char msg[256];
    int i, e = -1;
    (void)flags; (void)source; (void)lang; (void)args;
    for (i = 0; i < WSA_PAIRS; i++)
        if (wsa_errno_pairs[i][0] == (int)id) { e = wsa_errno_pairs[i][1]; break; }
    if (e < 0) {
        if (id != 0) return 0;
        snprintf(msg, sizeof(msg), "The operation completed successfully.\r\n");
    } else {
        snprintf(msg, sizeof(msg), "%s.\r\n", strerror(e));
    }
    return copy_out(buf, (unsigned int)size, msg);
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = 0;
    return s;
}

/* only the form with a section and a key */
unsigned int GetPrivateProfileString(const char *app, const char *key, const char *def,
                                     char *buf, unsigned int size, const char *file)
{
    char path[4096], line[1024], *p, *eq;
    int in_sec = 0;
    FILE *f;
    fix_path(path, file ? file : "", sizeof(path));
    if (app && key && (f = fopen(path, "r"))) {
        while (fgets(line, sizeof(line), f)) {
            p = trim(line);
            if (*p == '[') {
                char *end = strchr(p, ']');
                if (end) *end = 0;
                in_sec = strcasecmp(trim(p + 1), app) == 0;
            } else if (in_sec && *p != ';' && (eq = strchr(p, '='))) {
                *eq = 0;
                if (strcasecmp(trim(p), key) == 0) {
                    char *v = trim(eq + 1);
                    size_t l = strlen(v);
                    if (l >= 2 && (v[0] == '"' || v[0] == '\'') && v[l - 1] == v[0]) { v[l - 1] = 0; v++; }
                    fclose(f);
                    return copy_out(buf, size, v);
                }
            }
        }
        fclose(f);
    }
    return copy_out(buf, size, def ? def : "");
}
