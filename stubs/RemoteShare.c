/*
 * RemoteShare.c - stand-in for the LAN unit maker's RemoteShare.dll (Mono loads it as libRemoteShare.so).
 * Session library of 001_ZalsaRen/src/RemoteShare.cs: one UDP socket a path
 * (control / CAT / audio / scope) to the stand-in unit (stubs/lanunit/lanunit.py), the frames of the
 * wire protocol written at the top of stubs/lanunit/lanunit.py, and the CAT and scope stores.
 *
 * Entry points beyond RemoteShare.cs, for the C# side to declare:
 *   int  ParseOpen(byte[] buff, int len)            answer frame -> CmdError (0 = SUCCESS), keeps the rates
 *   int  ParseCat(byte* p, int len, IntPtr hinst)   CAT_DATA frame -> responses into the CAT store (count)
 *   int  CatSupportedRate(uint bps)                 1 when the unit's last open/rate answer lists bps
 *   uint GetCatCurrentRate()                        the unit's CAT rate from its last open/rate answer
 *   uint GetFrameSid(byte[] buff)                   session id of a received frame (LOGIN_ANS gives it)
 */
// LIBS: -ldl
#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <dlfcn.h>
#include <string.h>
#include <unistd.h>
#include <pthread.h>
#include <errno.h>
#include <sys/socket.h>
#include <netinet/in.h>
#include <arpa/inet.h>

#define HDR_LEN 12
#define REMOTE_SIZE 16640
#define SCOPE_LEN 4096
#define PCM_DATA_MAX 1280

/* frame types (header byte 2) */
enum {
	T_LOGIN = 0x01, T_LOGOUT, T_HCHK, T_DEV_OPEN, T_DEV_CONNECT, T_CAT_WRITE, T_CAT_RATE, T_AUDIO, T_UNIT_CMD, T_UNIT_PAGE,
	T_LOGIN_ANS = 0x81, T_LOGOUT_ANS, T_HCHK_ANS, T_OPEN_ANS, T_CONNECT_ANS, T_CAT_DATA, T_RATE_ANS, T_AUDIO_DATA, T_UNIT_TEXT, T_PK_DATA
};

typedef struct {
	int sock;
} path_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* CAT store: one entry per response (with its ';') */
typedef struct {
	uint16_t len;
	uint8_t *data;
} cat_item;
static cat_item *cat_q;
static int cat_max = 1024, cat_head, cat_count, cat_full;

/* scope store: the data of each PK_DATA frame */
#define SCOPE_MAX 64
static uint8_t scope_q[SCOPE_MAX][SCOPE_LEN];
static int scope_len[SCOPE_MAX], scope_head, scope_count;

static uint32_t cat_rate, cat_rates[16];
static int cat_rate_n;

static void w16(uint8_t *p, uint32_t v) { p[0] = v; p[1] = v >> 8; }
static void w32(uint8_t *p, uint32_t v) { w16(p, v); w16(p + 2, v >> 16); }
static uint32_t r16(const uint8_t *p) { return p[0] | (p[1] << 8); }
static uint32_t r32(const uint8_t *p) { return r16(p) | (r16(p + 2) << 16); }

/* UTF-16 (Mono's LPWStr) -> UTF-8 */
static void from_wide(const uint16_t *s, char *out, int max)
{
	int n = 0;
	for (; s && *s && n < max - 4; s++) {
		uint16_t c = *s;
		if (c < 0x80) out[n++] = c;
		else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
		else { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
	}
	out[n] = 0;
}

/* 1 when buff holds a whole frame of this protocol */
static int frame_ok(const uint8_t *b, int len)
{
	return len >= HDR_LEN && b[0] == 'Z' && b[1] == 'R' && (int)r16(b + 10) <= len - HDR_LEN;
}

static int send_frame(void *hPath, int type, int dev, uint32_t sid, uint16_t seq, const void *pay, int n)
{
	path_t *p = hPath;
	uint8_t b[REMOTE_SIZE];
	if (!p || p->sock < 0 || n < 0 || n > REMOTE_SIZE - HDR_LEN) return -1;
	b[0] = 'Z'; b[1] = 'R'; b[2] = type; b[3] = dev;
	w32(b + 4, sid); w16(b + 8, seq); w16(b + 10, n);
	if (n) memcpy(b + HDR_LEN, pay, n);
	return send(p->sock, b, HDR_LEN + n, 0) == HDR_LEN + n ? 0 : -1;
}

static void setup_store(int max)
{
	pthread_mutex_lock(&lock);
	if (cat_q) {
		for (int i = 0; i < cat_count; i++) free(cat_q[(cat_head + i) % cat_max].data);
		free(cat_q);
	}
	cat_max = max > 0 ? max : 1024;
	cat_q = calloc(cat_max, sizeof(cat_item));
	cat_head = cat_count = cat_full = 0;
	pthread_mutex_unlock(&lock);
}

/* exported: FastDrawHelper exports a Setup too, so the stub's own calls go to setup_store */
void Setup(const uint16_t *app_path, int max)
{
	(void)app_path;
	setup_store(max);
}

void *CreatePath(const uint16_t *addr, int port)
{
	char a[256];
	struct sockaddr_in sa;
	from_wide(addr, a, sizeof a);
	memset(&sa, 0, sizeof sa);
	sa.sin_family = AF_INET;
	sa.sin_port = htons(port);
	if (inet_pton(AF_INET, a, &sa.sin_addr) != 1) return NULL;
	int s = socket(AF_INET, SOCK_DGRAM, 0);
	if (s < 0) return NULL;
	if (connect(s, (struct sockaddr *)&sa, sizeof sa) < 0) { close(s); return NULL; }
	path_t *p = malloc(sizeof *p);
	p->sock = s;
	return p;
}

void RemovePath(void *hPath)
{
	path_t *p = hPath;
	if (!p) return;
	if (p->sock >= 0) close(p->sock);
	free(p);
}

intptr_t GetPathSock(void *hPath)
{
	return hPath ? ((path_t *)hPath)->sock : -1;
}

/* ---- CAT store ---- */
static void cat_push(const uint8_t *d, int n)
{
	if (!cat_q) setup_store(0);
	pthread_mutex_lock(&lock);
	if (cat_count >= cat_max) {
		cat_full++;
	} else {
		cat_item *it = &cat_q[(cat_head + cat_count) % cat_max];
		it->data = malloc(n);
		memcpy(it->data, d, n);
		it->len = n;
		cat_count++;
	}
	pthread_mutex_unlock(&lock);
}

static void keep_rates(const uint8_t *b, int n)
{
	/* OPEN_ANS / RATE_ANS data: i32 result, u32 current rate, u8 count, u32 rates[count] */
	if (n < 9) return;
	cat_rate = r32(b + 4);
	cat_rate_n = b[8] < 16 ? b[8] : 16;
	for (int i = 0; i < cat_rate_n && 9 + 4 * i + 4 <= n; i++) cat_rates[i] = r32(b + 9 + 4 * i);
}

/* CAT_DATA frame: records of u16 length + one response */
static int cat_frame(const uint8_t *b, int len)
{
	if (!frame_ok(b, len)) return -1;
	int n = r16(b + 10), count = 0;
	const uint8_t *d = b + HDR_LEN;
	if (b[2] == T_RATE_ANS || b[2] == T_OPEN_ANS) { keep_rates(d, n); return 0; }
	if (b[2] != T_CAT_DATA) return -1;
	for (int i = 0; i + 2 <= n;) {
		int rl = r16(d + i);
		if (rl == 0 || i + 2 + rl > n) break;
		cat_push(d + i + 2, rl);
		i += 2 + rl;
		count++;
	}
	return count;
}

int ParseCat(const uint8_t *p, int len, void *hinst)
{
	(void)hinst;
	return cat_frame(p, len);
}

void CatSave(const uint8_t *buff)
{
	cat_frame(buff, REMOTE_SIZE);
}

void CatClear(void)
{
	pthread_mutex_lock(&lock);
	for (int i = 0; i < cat_count; i++) free(cat_q[(cat_head + i) % cat_max].data);
	cat_head = cat_count = 0;
	pthread_mutex_unlock(&lock);
}

/* one response (with its ';') a call; 0 when none */
int CatRead(uint8_t *dst, int len)
{
	int n = 0;
	pthread_mutex_lock(&lock);
	if (cat_count > 0) {
		cat_item *it = &cat_q[cat_head];
		n = it->len < len ? it->len : len;
		memcpy(dst, it->data, n);
		free(it->data);
		cat_head = (cat_head + 1) % cat_max;
		cat_count--;
	}
	pthread_mutex_unlock(&lock);
	return n;
}

/* CAT text written locally (e.g. "FA014250000;IF;"): split at ';' into the store */
int CatWrite(const uint8_t *src, int len)
{
	int start = 0, count = 0;
	for (int i = 0; i < len; i++)
		if (src[i] == ';') { cat_push(src + start, i + 1 - start); start = i + 1; count++; }
	return count;
}

int GetCatRecvCount(void) { return cat_count; }
int GetCatFullCount(void) { return cat_full; }

int CatSupportedRate(uint32_t bps)
{
	for (int i = 0; i < cat_rate_n; i++)
		if (cat_rates[i] == bps) return 1;
	return 0;
}

uint32_t GetCatCurrentRate(void) { return cat_rate; }

/* ---- scope store ---- */
void ScopeSave(const uint8_t *buff)
{
	if (!frame_ok(buff, REMOTE_SIZE) || buff[2] != T_PK_DATA) return;
	int n = r16(buff + 10);
	if (n > SCOPE_LEN) n = SCOPE_LEN;
	pthread_mutex_lock(&lock);
	if (scope_count == SCOPE_MAX) { /* full: the oldest goes */
		scope_head = (scope_head + 1) % SCOPE_MAX;
		scope_count--;
	}
	int i = (scope_head + scope_count) % SCOPE_MAX;
	memcpy(scope_q[i], buff + HDR_LEN, n);
	scope_len[i] = n;
	scope_count++;
	pthread_mutex_unlock(&lock);
}

/* oldest stored frame's data; 0 when none */
int ScopeRead(uint8_t *dst, int len)
{
	int n = 0;
	pthread_mutex_lock(&lock);
	if (scope_count > 0) {
		n = scope_len[scope_head] < len ? scope_len[scope_head] : len;
		memcpy(dst, scope_q[scope_head], n);
		scope_head = (scope_head + 1) % SCOPE_MAX;
		scope_count--;
	}
	pthread_mutex_unlock(&lock);
	return n;
}

int GetScopeCount(void) { return scope_count; }

/* ---- requests ---- */
int SendLogin(void *hPath, const uint16_t *user, const uint16_t *pw)
{
	char u[256], p[256], b[512];
	from_wide(user, u, sizeof u);
	from_wide(pw, p, sizeof p);
	int nu = strlen(u) + 1, np = strlen(p) + 1;
	memcpy(b, u, nu);
	memcpy(b + nu, p, np);
	return send_frame(hPath, T_LOGIN, 0, 0, 0, b, nu + np);
}

int SendLogout(void *hPath, uint32_t sid, uint32_t sleep)
{
	uint8_t b[4];
	w32(b, sleep);
	return send_frame(hPath, T_LOGOUT, 0, sid, 0, b, 4);
}

int SendCatOpen(void *hPath, uint32_t sid, int recvPort, uint32_t baudRate, int dev)
{
	uint8_t b[6];
	w16(b, recvPort);
	w32(b + 2, baudRate);
	return send_frame(hPath, T_DEV_OPEN, dev, sid, 0, b, 6);
}

int SendDevPortOpen(void *hPath, uint32_t sid, int recvPort, int dev)
{
	return SendCatOpen(hPath, sid, recvPort, 0, dev);
}

int SendDevPortConnect(void *hPath, uint32_t sid, int dev)
{
	return send_frame(hPath, T_DEV_CONNECT, dev, sid, 0, NULL, 0);
}

int SendHchk(void *hPath, uint32_t sid, int dev)
{
	return send_frame(hPath, T_HCHK, dev, sid, 0, NULL, 0);
}

int SendCatWrite(void *hPath, uint32_t sid, int dev, const uint8_t *src, int len, uint16_t packet_id, uint16_t delay_ms)
{
	uint8_t b[REMOTE_SIZE];
	if (len < 0 || len > REMOTE_SIZE - HDR_LEN - 2) return -1;
	w16(b, delay_ms);
	memcpy(b + 2, src, len);
	return send_frame(hPath, T_CAT_WRITE, dev, sid, packet_id, b, len + 2);
}

int SendCatRate(void *hPath, uint32_t sid, int dev, uint32_t bps)
{
	uint8_t b[4];
	w32(b, bps);
	return send_frame(hPath, T_CAT_RATE, dev, sid, 0, b, 4);
}

/* ---- audio ---- */
/* audio data (after the 12-byte header): u32 sample rate, u8 channels, u8 format (0 PCM16LE, 1 u-law),
   u8 resend mode, u8 0, u16 playback latency, u16 record latency, then the samples at 24 */
#define AUDIO_HDR 12
int GetPcmDataOffsetConst(void) { return HDR_LEN + AUDIO_HDR; }

static uint8_t ulaw_enc(int16_t s)
{
	int sign = (s >> 8) & 0x80, x = s, exp = 7;
	if (sign) x = -x;
	if (x > 32635) x = 32635;
	x += 0x84;
	for (int m = 0x4000; (x & m) == 0 && exp > 0; m >>= 1) exp--;
	return ~(sign | (exp << 4) | ((x >> (exp + 3)) & 0x0F));
}

static int16_t ulaw_dec(uint8_t u)
{
	u = ~u;
	int t = ((u & 0x0F) << 3) + 0x84;
	t <<= (u & 0x70) >> 4;
	return (u & 0x80) ? (0x84 - t) : (t - 0x84);
}

int SendAudioWave(void *hPath, uint32_t sid, int dev, uint16_t seq, uint32_t sampleRate, uint8_t channels, uint8_t resendMode,
	uint16_t playbackLatency, uint16_t recordLatency, const uint8_t *pcmData, uint16_t pcmDataLen, int ulaw)
{
	uint8_t b[REMOTE_SIZE];
	int n = pcmData ? pcmDataLen : 0;
	if (n > REMOTE_SIZE - HDR_LEN - AUDIO_HDR) return -1;
	memset(b, 0, AUDIO_HDR);
	w32(b, sampleRate);
	b[4] = channels;
	b[5] = ulaw ? 1 : 0;
	b[6] = resendMode;
	w16(b + 8, playbackLatency);
	w16(b + 10, recordLatency);
	if (ulaw) {
		n /= 2;
		for (int i = 0; i < n; i++) b[AUDIO_HDR + i] = ulaw_enc((int16_t)r16(pcmData + 2 * i));
	} else if (n) {
		memcpy(b + AUDIO_HDR, pcmData, n);
	}
	return send_frame(hPath, T_AUDIO, dev, sid, seq, b, AUDIO_HDR + n);
}

/* samples of a received frame (format = byte 17 of the frame) -> PCM 16-bit LE; bytes written (at most PCM_DATA_MAX) */
uint16_t ConvertAudioWave(uint8_t format, const uint8_t *buff, uint16_t len, uint8_t *pcmData)
{
	int n = 0;
	if (format == 1) {
		for (int i = 0; i < len && n + 2 <= PCM_DATA_MAX; i++, n += 2) w16(pcmData + n, (uint16_t)ulaw_dec(buff[i]));
	} else {
		n = len < PCM_DATA_MAX ? len & ~1 : PCM_DATA_MAX;
		memcpy(pcmData, buff, n);
	}
	return n;
}

/* ---- unit commands ---- */
int SendLanUnitCmd(void *hPath, uint32_t sid, const uint16_t *text)
{
	char t[1024];
	from_wide(text, t, sizeof t);
	return send_frame(hPath, T_UNIT_CMD, 0, sid, 0, t, strlen(t));
}

int SendLanUnitPage(void *hPath, uint32_t sid, const uint8_t *src, int len, int page_index, int page_type, int en_ack)
{
	uint8_t b[REMOTE_SIZE];
	if (len < 0 || len > REMOTE_SIZE - HDR_LEN - 4) return -1;
	w16(b, page_index);
	b[2] = page_type;
	b[3] = en_ack ? 1 : 0;
	memcpy(b + 4, src, len);
	return send_frame(hPath, T_UNIT_PAGE, 0, sid, 0, b, len + 4);
}

/* ---- receiving (never blocks) ---- */
/* As the maker's library reads through Winsock, a read goes through the Ws2_32 stand-in's recv when the
   program has loaded it (libWs2_32.so beside this library), so that its WSAAsyncSelect posts FD_READ again. */
typedef int (*recv_fn)(intptr_t s, void *buf, int len, int flags);
static recv_fn ws2_recv(void)
{
	static recv_fn fn;
	if (!fn) {
		Dl_info info;
		char path[4096];
		if (dladdr((void *)ws2_recv, &info) && info.dli_fname && strlen(info.dli_fname) < sizeof path - 16) {
			strcpy(path, info.dli_fname);
			char *slash = strrchr(path, '/');
			strcpy(slash ? slash + 1 : path, "libWs2_32.so");
			void *h = dlopen(path, RTLD_LAZY | RTLD_NOLOAD);
			if (h) fn = (recv_fn)dlsym(h, "recv");
		}
	}
	return fn;
}

/* one datagram into buff; its length, or -1 when none is waiting */
int RecvRaw(void *hPath, uint8_t *buff, int len)
{
	path_t *p = hPath;
	if (!p || p->sock < 0) return -1;
	recv_fn fn = ws2_recv();
	int n = fn ? fn(p->sock, buff, len, MSG_DONTWAIT) : recv(p->sock, buff, len, MSG_DONTWAIT);
	return n < 0 ? -1 : n;
}

/* one datagram into buff; its frame type (CTRL_CODE / SCOPE_CODE), -1 when none, -2 when not a valid frame */
int RecvFrameValidation(void *hPath, uint8_t *buff, int len)
{
	int n = RecvRaw(hPath, buff, len);
	if (n < 0) return -1;
	if (!frame_ok(buff, n)) return -2;
	if (buff[2] == T_OPEN_ANS || buff[2] == T_RATE_ANS) keep_rates(buff + HDR_LEN, r16(buff + 10));
	return buff[2];
}

/* answer frames (LOGIN/LOGOUT/OPEN/CONNECT/RATE): the result code (0 = SUCCESS), -1 when not an answer */
int ParseOpen(const uint8_t *buff, int len)
{
	if (!frame_ok(buff, len)) return -1;
	int t = buff[2], n = r16(buff + 10);
	if (t != T_LOGIN_ANS && t != T_LOGOUT_ANS && t != T_OPEN_ANS && t != T_CONNECT_ANS && t != T_RATE_ANS) return -1;
	if (n < 4) return -1;
	if (t == T_OPEN_ANS || t == T_RATE_ANS) keep_rates(buff + HDR_LEN, n);
	return (int32_t)r32(buff + HDR_LEN);
}

uint32_t GetFrameSid(const uint8_t *buff)
{
	return r32(buff + 4);
}

/* session additions */
/* UNIT_TEXT frame: its text into text; its length, -1 when not a text frame */
int ParseText(const uint8_t *buff, int len, uint8_t *text, int text_len)
{
	if (!frame_ok(buff, len) || buff[2] != T_UNIT_TEXT) return -1;
	int n = r16(buff + 10);
	if (n > text_len) n = text_len;
	memcpy(text, buff + HDR_LEN, n);
	return n;
}
