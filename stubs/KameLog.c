/* Stand-in for KameLog.dll (the log writer behind KameLog.cs), loaded by Mono as libKameLog.so.
   KameLogCreateMB opens <path>/<prefix><date>_<time>.log (the folder is made if missing) and starts
   a new file when FileSize MB or MaxLine lines are reached; each text is written as one line
   with its local time, which KameLogTextST also returns as a SYSTEMTIME. */
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/time.h>
#include <time.h>

typedef struct {
    char dir[2048], prefix[256], file[2400];
    FILE *f;
    long lines, max_lines, max_bytes;
    pthread_mutex_t lock;
} klog_t;

typedef struct { short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

static void make_dirs(char *dir)
{
    char *p;
    for (p = dir + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(dir, 0755); *p = '/'; }
    mkdir(dir, 0755);
}

static void open_file(klog_t *h)
{
    struct timeval tv;
    struct tm tm;
    gettimeofday(&tv, NULL);
    localtime_r(&tv.tv_sec, &tm);
    snprintf(h->file, sizeof(h->file), "%s/%s%04d%02d%02d_%02d%02d%02d_%03d.log", h->dir, h->prefix,
             tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec, (int)(tv.tv_usec / 1000));
    h->f = fopen(h->file, "a");
    h->lines = 0;
}

void *KameLogCreateMB(const char *path, const char *prefix, int fileSizeMB, int maxLine, int totalSizeMB)
{
    klog_t *h = calloc(1, sizeof(klog_t));
    char *p;
    (void)totalSizeMB;
    snprintf(h->dir, sizeof(h->dir), "%s", path ? path : ".");
    for (p = h->dir; *p; p++) if (*p == '\\') *p = '/';
    snprintf(h->prefix, sizeof(h->prefix), "%s", prefix ? prefix : "");
    h->max_lines = maxLine > 0 ? maxLine : 65535;
    h->max_bytes = (fileSizeMB > 0 ? fileSizeMB : 1) * 1024L * 1024L;
    pthread_mutex_init(&h->lock, NULL);
    make_dirs(h->dir);
    open_file(h);
    return h;
}

const char *KameLogGetPath(void *hLog)
{
    return hLog ? ((klog_t *)hLog)->file : "";
}

void KameLogTextST(void *hLog, const char *text, SYSTEMTIME *st)
{
    klog_t *h = hLog;
    struct timeval tv;
    struct tm tm;
    gettimeofday(&tv, NULL);
    localtime_r(&tv.tv_sec, &tm);
    if (st) {
        st->wYear = (short)(tm.tm_year + 1900); st->wMonth = (short)(tm.tm_mon + 1);
        st->wDayOfWeek = (short)tm.tm_wday; st->wDay = (short)tm.tm_mday;
        st->wHour = (short)tm.tm_hour; st->wMinute = (short)tm.tm_min;
        st->wSecond = (short)tm.tm_sec; st->wMilliseconds = (short)(tv.tv_usec / 1000);
    }
    if (!h) return;
    pthread_mutex_lock(&h->lock);
    if (h->f && (h->lines >= h->max_lines || ftell(h->f) >= h->max_bytes)) { fclose(h->f); open_file(h); }
    if (h->f) {
        fprintf(h->f, "%04d/%02d/%02d %02d:%02d:%02d.%03d %s\n", tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_mday,
                tm.tm_hour, tm.tm_min, tm.tm_sec, (int)(tv.tv_usec / 1000), text ? text : "");
        fflush(h->f);
        h->lines++;
    }
    pthread_mutex_unlock(&h->lock);
}

void KameLogText(void *hLog, const char *text)
{
    KameLogTextST(hLog, text, NULL);
}

void KameLogTerminate(void *hLog)
{
    klog_t *h = hLog;
    if (!h) return;
    if (h->f) fclose(h->f);
    pthread_mutex_destroy(&h->lock);
    free(h);
}
