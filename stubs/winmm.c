/*
 * winmm.c - sound card stand-in: replaces Windows' winmm.dll (Mono loads it as libwinmm.so) for NAudio.WinMM 2.2.1
 * (WaveOutEvent, WaveInEvent) and the program's own Winmm class. One output device and one input device
 * ("ZalsaRen Stand-in Speaker" / "ZalsaRen Stand-in Microphone"). Buffers written to an output are marked
 * WHDR_DONE when their play time has passed (real-time rate); input buffers are filled at the rate asked with
 * a tone (ZALSAREN_WAVEIN_TONE Hz, default 800; 0 = silence). ZALSAREN_WAVEOUT_FILE names a WAV file that gets
 * what is played (each output opened after the first writes its own: out.wav, out.1.wav, out.2.wav ...).
 * The event NAudio waits on (CALLBACK_EVENT) is set through the Mono runtime, until it shuts down.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <time.h>
#include <dlfcn.h>
#include <pthread.h>
#include <unistd.h>
// LIBS: -ldl -lm

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALPARAM 11
#define WAVERR_UNPREPARED 34
#define WAVE_MAPPER 0xFFFFFFFFu
#define WAVE_FORMAT_QUERY 0x0001
#define CALLBACK_TYPEMASK 0x00070000
#define CALLBACK_EVENT 0x00050000
#define CALLBACK_FUNCTION 0x00030000
#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10
#define WOM_OPEN 0x3BB
#define WOM_CLOSE 0x3BC
#define WOM_DONE 0x3BD
#define WIM_OPEN 0x3BE
#define WIM_CLOSE 0x3BF
#define WIM_DATA 0x3C0

typedef struct wavehdr {
	char *lpData;
	uint32_t dwBufferLength;
	uint32_t dwBytesRecorded;
	uintptr_t dwUser;
	uint32_t dwFlags;
	uint32_t dwLoops;
	struct wavehdr *lpNext;
	uintptr_t reserved;
} WAVEHDR;

#pragma pack(push, 2)
typedef struct {
	uint16_t wFormatTag, nChannels;
	uint32_t nSamplesPerSec, nAvgBytesPerSec;
	uint16_t nBlockAlign, wBitsPerSample, cbSize;
} WAVEFORMATEX;
#pragma pack(pop)

typedef struct {
	uint32_t wType;
	union {
		uint32_t ms, sample, cb, ticks;
	} u;
	uint32_t pad[2];
} MMTIME;

typedef void (*wave_cb)(void *h, uint32_t msg, uintptr_t inst, uintptr_t p1, uintptr_t p2);

typedef struct dev {
	int input;
	WAVEFORMATEX fmt;
	uint32_t flags;
	uintptr_t callback, instance;
	WAVEHDR *queue[256];
	int count;
	int running;         /* output: not paused; input: started */
	double due;          /* time the head buffer is done */
	uint64_t bytes;      /* played / recorded */
	double phase;
	uint32_t volume;
	FILE *out;
	uint32_t out_bytes;
	struct dev *next;
} dev_t_;

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP; /* a callback may write again */
static dev_t_ *devs;
static pthread_t worker;
static int worker_started;
static volatile int stopping;

static double now(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec + ts.tv_nsec / 1e9;
}

/* ---- setting a Mono WaitHandle: System.Threading.NativeEventCalls.SetEvent_internal(IntPtr) ---- */
static void *(*p_root_domain)(void), *(*p_corlib)(void);
static void *(*p_class_from_name)(void *, const char *, const char *);
static void *(*p_method)(void *, const char *, int);
static void *(*p_invoke)(void *, void *, void **, void **);
static int (*p_shutting_down)(void);
static void *(*p_attach_coop)(void *, void **), (*p_detach_coop)(void *, void **);
static void *set_event_method;

static void set_event(uintptr_t handle)
{
	static int tried;
	if (!tried) {
		tried = 1;
		p_root_domain = dlsym(RTLD_DEFAULT, "mono_get_root_domain");
		p_corlib = dlsym(RTLD_DEFAULT, "mono_get_corlib");
		p_class_from_name = dlsym(RTLD_DEFAULT, "mono_class_from_name");
		p_method = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
		p_invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
		p_shutting_down = dlsym(RTLD_DEFAULT, "mono_runtime_is_shutting_down");
		p_attach_coop = dlsym(RTLD_DEFAULT, "mono_threads_attach_coop");
		p_detach_coop = dlsym(RTLD_DEFAULT, "mono_threads_detach_coop");
		if (p_root_domain && p_corlib && p_class_from_name && p_method && p_invoke && p_shutting_down && p_attach_coop && p_detach_coop) {
			void *k = p_class_from_name(p_corlib(), "System.Threading", "NativeEventCalls");
			if (k) set_event_method = p_method(k, "SetEvent_internal", 1);
		}
	}
	/* a thread that joins the runtime once it shuts down never comes back (and the exit waits for ours): no event then */
	if (!set_event_method || !handle || stopping || p_shutting_down()) return;
	{
		/* entered the way a native callback does: from the program's own thread (in waveOutOpen or waveOutReset),
		   or from the device clock, which then stays known to the runtime until it shuts down (see run) */
		void *stackdata, *orig = p_attach_coop(p_root_domain(), &stackdata);
		void *args[1] = { &handle };
		p_invoke(set_event_method, NULL, args, NULL);
		p_detach_coop(orig, &stackdata);
	}
}

/* what a buffer being done tells the program */
static void notify(dev_t_ *d, uint32_t msg, WAVEHDR *h)
{
	uint32_t type = d->flags & CALLBACK_TYPEMASK;
	if (type == CALLBACK_EVENT) set_event(d->callback);
	else if (type == CALLBACK_FUNCTION && d->callback) ((wave_cb)d->callback)(d, msg, d->instance, (uintptr_t)h, 0);
}

static void pop(dev_t_ *d)
{
	memmove(d->queue, d->queue + 1, (d->count - 1) * sizeof(WAVEHDR *));
	d->count--;
}

static double duration(dev_t_ *d, WAVEHDR *h)
{
	return d->fmt.nAvgBytesPerSec ? (double)h->dwBufferLength / d->fmt.nAvgBytesPerSec : 0.01;
}

static void fill_input(dev_t_ *d, WAVEHDR *h)
{
	const char *e = getenv("ZALSAREN_WAVEIN_TONE");
	double hz = e ? atof(e) : 800.0;
	int bits = d->fmt.wBitsPerSample, ch = d->fmt.nChannels ? d->fmt.nChannels : 1;
	uint32_t frames = h->dwBufferLength / (d->fmt.nBlockAlign ? d->fmt.nBlockAlign : 2);
	for (uint32_t i = 0; i < frames; i++) {
		double v = hz > 0 ? 3000.0 * sin(d->phase) : 0.0;
		d->phase += 2 * M_PI * hz / (d->fmt.nSamplesPerSec ? d->fmt.nSamplesPerSec : 8000);
		for (int c = 0; c < ch; c++) {
			if (bits == 16) ((int16_t *)h->lpData)[i * ch + c] = (int16_t)v;
			else if (bits == 8) ((uint8_t *)h->lpData)[i * ch + c] = (uint8_t)(128 + v / 256);
			else if (bits == 32 && d->fmt.wFormatTag == 3) ((float *)h->lpData)[i * ch + c] = v / 32768.0;
			else memset(h->lpData + (i * ch + c) * (bits / 8), 0, bits / 8);
		}
	}
	d->phase = fmod(d->phase, 2 * M_PI);
	h->dwBytesRecorded = frames * (d->fmt.nBlockAlign ? d->fmt.nBlockAlign : 2);
}

static void wav_header(dev_t_ *d)
{
	uint8_t hd[44];
	uint32_t n = d->out_bytes;
	memcpy(hd, "RIFF", 4);
	uint32_t v = 36 + n;
	memcpy(hd + 4, &v, 4);
	memcpy(hd + 8, "WAVEfmt ", 8);
	v = 16;
	memcpy(hd + 16, &v, 4);
	memcpy(hd + 20, &d->fmt, 16);
	memcpy(hd + 36, "data", 4);
	memcpy(hd + 40, &n, 4);
	fseek(d->out, 0, SEEK_SET);
	fwrite(hd, 1, 44, d->out);
	fseek(d->out, 0, SEEK_END);
	fflush(d->out);
}

/* the device clock: every few ms, buffers whose time has come are done */
static void *run(void *arg)
{
	(void)arg;
	uintptr_t ev[32];
	while (!stopping) {
		int nev = 0;
		usleep(2000);
		/* the runtime's exit waits for the threads it knows: the clock ends when it shuts down */
		if (p_shutting_down && p_shutting_down()) break;
		pthread_mutex_lock(&lock);
		double t = now();
		for (dev_t_ *d = devs; d; d = d->next) {
			while (d->running && d->count > 0 && t >= d->due) {
				WAVEHDR *h = d->queue[0];
				pop(d);
				if (d->input) {
					fill_input(d, h);
				} else if (d->out) {
					fwrite(h->lpData, 1, h->dwBufferLength, d->out);
					d->out_bytes += h->dwBufferLength;
					wav_header(d);
				}
				d->bytes += d->input ? h->dwBytesRecorded : h->dwBufferLength;
				h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
				if (d->count > 0) d->due += duration(d, d->queue[0]);
				if ((d->flags & CALLBACK_TYPEMASK) == CALLBACK_EVENT && nev < 32) ev[nev++] = d->callback;
				else notify(d, d->input ? WIM_DATA : WOM_DONE, h);
			}
		}
		pthread_mutex_unlock(&lock);
		/* events are set without the lock: a thread that joins the runtime while it shuts down never comes back */
		for (int i = 0; i < nev; i++) set_event(ev[i]);
	}
	return NULL;
}

/* the device clock stops before the process ends */
static void stop_worker(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_REALTIME, &ts);
	ts.tv_sec += 1;
	stopping = 1;
	pthread_timedjoin_np(worker, NULL, &ts);	/* not back: held in the runtime's shutdown */
}

static void start_worker(void)
{
	if (!worker_started) {
		worker_started = 1;
		pthread_create(&worker, NULL, run, NULL);
		atexit(stop_worker);
	}
}

static dev_t_ *find(void *h)
{
	for (dev_t_ *d = devs; d; d = d->next)
		if (d == h) return d;
	return NULL;
}

static uint32_t open_dev(void **ph, uintptr_t id, const WAVEFORMATEX *f, uintptr_t cb, uintptr_t inst, uint32_t flags, int input)
{
	if ((uint32_t)id != 0 && (uint32_t)id != WAVE_MAPPER) /* an int or an IntPtr: the low 32 bits */ return MMSYSERR_BADDEVICEID;
	if (!f || !f->nChannels || !f->nSamplesPerSec) return MMSYSERR_INVALPARAM;
	if (flags & WAVE_FORMAT_QUERY) return MMSYSERR_NOERROR;
	dev_t_ *d = calloc(1, sizeof *d);
	d->input = input;
	d->fmt = *f;
	if (!d->fmt.nBlockAlign) d->fmt.nBlockAlign = d->fmt.nChannels * d->fmt.wBitsPerSample / 8;
	if (!d->fmt.nAvgBytesPerSec) d->fmt.nAvgBytesPerSec = d->fmt.nSamplesPerSec * d->fmt.nBlockAlign;
	d->flags = flags;
	d->callback = cb;
	d->instance = inst;
	d->running = !input;
	d->volume = 0xFFFFFFFF;
	const char *fn = input ? NULL : getenv("ZALSAREN_WAVEOUT_FILE");
	static int opened; /* each output device its own file: NAME, then NAME with .1, .2 ... before its extension */
	char name[4096];
	if (fn && *fn) {
		const char *dot = strrchr(fn, '.');
		int k = opened++, base = dot && !strchr(dot, '/') ? (int)(dot - fn) : (int)strlen(fn);
		if (k) snprintf(name, sizeof name, "%.*s.%d%s", base, fn, k, fn + base);
		else snprintf(name, sizeof name, "%s", fn);
		if ((d->out = fopen(name, "wb"))) wav_header(d);
	}
	pthread_mutex_lock(&lock);
	d->next = devs;
	devs = d;
	start_worker();
	pthread_mutex_unlock(&lock);
	*ph = d;
	notify(d, input ? WIM_OPEN : WOM_OPEN, NULL);
	return MMSYSERR_NOERROR;
}

static uint32_t close_dev(void *h)
{
	pthread_mutex_lock(&lock);
	dev_t_ **pp = &devs;
	while (*pp && *pp != h) pp = &(*pp)->next;
	if (!*pp) { pthread_mutex_unlock(&lock); return MMSYSERR_INVALHANDLE; }
	dev_t_ *d = *pp;
	*pp = d->next;
	pthread_mutex_unlock(&lock);
	if (d->out) fclose(d->out);
	if ((d->flags & CALLBACK_TYPEMASK) == CALLBACK_FUNCTION) notify(d, d->input ? WIM_CLOSE : WOM_CLOSE, NULL);
	free(d);
	return MMSYSERR_NOERROR;
}

static uint32_t queue_buf(void *h, WAVEHDR *hdr)
{
	uint32_t r = MMSYSERR_NOERROR;
	pthread_mutex_lock(&lock);
	dev_t_ *d = find(h);
	if (!d) r = MMSYSERR_INVALHANDLE;
	else if (!hdr || !(hdr->dwFlags & WHDR_PREPARED)) r = WAVERR_UNPREPARED;
	else if (d->count >= 256) r = MMSYSERR_INVALPARAM;
	else {
		hdr->dwFlags = (hdr->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
		if (d->count == 0) d->due = now() + duration(d, hdr);
		d->queue[d->count++] = hdr;
	}
	pthread_mutex_unlock(&lock);
	return r;
}

/* all queued buffers are returned done */
static uint32_t reset_dev(void *h, int tell)
{
	pthread_mutex_lock(&lock);
	dev_t_ *d = find(h);
	if (!d) { pthread_mutex_unlock(&lock); return MMSYSERR_INVALHANDLE; }
	while (d->count > 0) {
		WAVEHDR *hdr = d->queue[0];
		pop(d);
		hdr->dwBytesRecorded = 0;
		hdr->dwFlags = (hdr->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
		if (tell) notify(d, d->input ? WIM_DATA : WOM_DONE, hdr);
	}
	if (d->input) d->running = 0;
	pthread_mutex_unlock(&lock);
	return MMSYSERR_NOERROR;
}

static uint32_t set_running(void *h, int on)
{
	pthread_mutex_lock(&lock);
	dev_t_ *d = find(h);
	if (d) {
		if (on && !d->running && d->count > 0) d->due = now() + duration(d, d->queue[0]);
		d->running = on;
	}
	pthread_mutex_unlock(&lock);
	return d ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

static uint32_t prepare(WAVEHDR *h, int on)
{
	if (!h) return MMSYSERR_INVALPARAM;
	if (on) h->dwFlags |= WHDR_PREPARED;
	else h->dwFlags &= ~WHDR_PREPARED;
	return MMSYSERR_NOERROR;
}

static uint32_t position(void *h, MMTIME *t)
{
	pthread_mutex_lock(&lock);
	dev_t_ *d = find(h);
	if (d && t) {
		uint64_t b = d->bytes;
		if (t->wType == 2 /* TIME_SAMPLES */) t->u.sample = b / (d->fmt.nBlockAlign ? d->fmt.nBlockAlign : 1);
		else if (t->wType == 1 /* TIME_MS */) t->u.ms = d->fmt.nAvgBytesPerSec ? b * 1000 / d->fmt.nAvgBytesPerSec : 0;
		else { t->wType = 4; t->u.cb = b; }
	}
	pthread_mutex_unlock(&lock);
	return d ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

/* WAVEOUTCAPS / WAVEINCAPS with a 32-char name: ANSI (…A) or UTF-16 (…W). Only the A and W names are
   exported, so that Mono picks the one of the caller's CharSet. */
static uint32_t caps(uintptr_t id, uint8_t *c, uint32_t size, const char *name, int input, int wide)
{
	uint32_t need = input ? (wide ? 80 : 48) : (wide ? 84 : 52);
	if ((uint32_t)id != 0 && (uint32_t)id != WAVE_MAPPER) /* an int or an IntPtr: the low 32 bits */ return MMSYSERR_BADDEVICEID;
	if (!c || size < need) return MMSYSERR_INVALPARAM;
	memset(c, 0, need);
	c[0] = 1; /* wMid */
	c[2] = input ? 2 : 1; /* wPid */
	c[4] = 1; /* vDriverVersion */
	uint8_t *p = c + 8;
	for (int i = 0; name[i] && i < 31; i++) {
		if (wide) p[2 * i] = name[i];
		else p[i] = name[i];
	}
	p += wide ? 64 : 32;
	uint32_t formats = 0xFFFFF; /* every WAVE_FORMAT_* of 8/16 bit */
	memcpy(p, &formats, 4);
	uint16_t channels = 2;
	memcpy(p + 4, &channels, 2);
	if (!input) {
		uint32_t support = 0x0004 | 0x0008; /* WAVECAPS_VOLUME | LRVOLUME */
		memcpy(p + 8, &support, 4);
	}
	return MMSYSERR_NOERROR;
}

#define OUT_NAME "ZalsaRen Stand-in Speaker"
#define IN_NAME "ZalsaRen Stand-in Microphone"
/* ---- output ---- */
uint32_t waveOutGetNumDevs(void) { return 1; }
uint32_t waveOutGetDevCapsA(uintptr_t id, void *c, uint32_t size) { return caps(id, c, size, OUT_NAME, 0, 0); }
uint32_t waveOutGetDevCapsW(uintptr_t id, void *c, uint32_t size) { return caps(id, c, size, OUT_NAME, 0, 1); }
uint32_t waveOutOpen(void **ph, uintptr_t id, const WAVEFORMATEX *f, uintptr_t cb, uintptr_t inst, uint32_t flags)
{
	return open_dev(ph, id, f, cb, inst, flags, 0);
}
uint32_t waveOutClose(void *h) { reset_dev(h, 0); return close_dev(h); }
uint32_t waveOutPrepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { (void)h; (void)size; return prepare(hdr, 1); }
uint32_t waveOutUnprepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { (void)h; (void)size; return prepare(hdr, 0); }
uint32_t waveOutWrite(void *h, WAVEHDR *hdr, uint32_t size) { (void)size; return queue_buf(h, hdr); }
uint32_t waveOutReset(void *h) { return reset_dev(h, 1); }
uint32_t waveOutPause(void *h) { return set_running(h, 0); }
uint32_t waveOutRestart(void *h) { return set_running(h, 1); }
uint32_t waveOutGetPosition(void *h, MMTIME *t, uint32_t size) { (void)size; return position(h, t); }
uint32_t waveOutSetVolume(void *h, uint32_t v)
{
	pthread_mutex_lock(&lock);
	dev_t_ *d = find(h);
	if (d) d->volume = v;
	pthread_mutex_unlock(&lock);
	return MMSYSERR_NOERROR;
}
uint32_t waveOutGetVolume(void *h, uint32_t *v)
{
	pthread_mutex_lock(&lock);
	dev_t_ *d = find(h);
	if (v) *v = d ? d->volume : 0xFFFFFFFF;
	pthread_mutex_unlock(&lock);
	return MMSYSERR_NOERROR;
}

/* ---- input ---- */
uint32_t waveInGetNumDevs(void) { return 1; }
uint32_t waveInGetDevCapsA(uintptr_t id, void *c, uint32_t size) { return caps(id, c, size, IN_NAME, 1, 0); }
uint32_t waveInGetDevCapsW(uintptr_t id, void *c, uint32_t size) { return caps(id, c, size, IN_NAME, 1, 1); }
uint32_t waveInOpen(void **ph, uintptr_t id, const WAVEFORMATEX *f, uintptr_t cb, uintptr_t inst, uint32_t flags)
{
	return open_dev(ph, id, f, cb, inst, flags, 1);
}
uint32_t waveInClose(void *h) { reset_dev(h, 0); return close_dev(h); }
uint32_t waveInPrepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { (void)h; (void)size; return prepare(hdr, 1); }
uint32_t waveInUnprepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { (void)h; (void)size; return prepare(hdr, 0); }
uint32_t waveInAddBuffer(void *h, WAVEHDR *hdr, uint32_t size) { (void)size; return queue_buf(h, hdr); }
uint32_t waveInStart(void *h) { return set_running(h, 1); }
uint32_t waveInStop(void *h) { return set_running(h, 0); }
uint32_t waveInReset(void *h) { return reset_dev(h, 1); }
uint32_t waveInGetPosition(void *h, MMTIME *t, uint32_t size) { (void)size; return position(h, t); }
