/*
 * FastDrawHelper.c - plain stand-in for the scope renderer FastDrawHelper.dll (001_ZalsaRen/src/MUST_FAST2.cs),
 * loaded by Mono as libFastDrawHelper.so. It keeps the scope frames it is given (SaveStore; frame layout at the
 * top of stubs/lanunit/lanunit.py) for each channel and draws them simply into the program's 32-bit ARGB
 * premultiplied buffers (1920 pixels a row): the spectrum as a line (2D), the newest frame as a waterfall row, one line a
 * stored frame for 3D, the AF FFT and the AF oscilloscope as lines, the AF FFT filled as the filter graph's wave. The
 * settings (colour, peak, zoom, hold, 3D history speed, narrow area) are kept and used plainly (that speed: how
 * many frames go into the 3D history and the waterfall; SetWfSpeed, called with the same speed, is not kept).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define STRIDE 1920       /* pixels a row of every buffer the program hands over (ScopeConst.BITMAP_WIDTH) */
#define ROWS 1040         /* rows of the smallest of them */
#define SCOPE_W 1499      /* ScopeConst.SCOPE_WIDTH */
#define SPE_H 180         /* 2D spectrum area (WellavioScopeLayer2D SRC_H) */
#define S3D_H 445         /* ScopeConst.SCOPE_HEIGHT */
#define WF_MAX 600        /* waterfall rows kept on screen */
#define AF_W 391
#define AF_FFT_H 100
#define AF_OSC_H 116
#define FILTER_W 396      /* the filter graph's width (FilterWindow GraphArea_G2_1) */
#define FILTER_ROWS 120   /* its bitmap's rows (FilterWindow BITMAP_HEIGHT) */
#define FILTER_H_LARGE 104 /* its shown height: FilterWindow.LARGE_HEIGHT less the frame */
#define FILTER_H_SMALL 74  /* FilterWindow.SMALL_HEIGHT less the frame */
#define HIST 32           /* frames kept a channel */
#define NPTS_MAX 2048

typedef struct {
	int n;                /* spectrum points */
	uint8_t spec[NPTS_MAX];
	uint8_t fft[256], osc[256];
	uint32_t start, span;
	uint8_t span_index;
} frame_t;

typedef struct {
	frame_t hist[HIST];
	int head, count;      /* hist[head] is the newest */
	int tick;             /* frames since the last one kept (speed) */
	int fresh_wf;         /* frames not yet in the waterfall */
	int color, narrow_color, narrow_left, narrow_width;
	int hist_speed, peak_level, zoom2d, zoom3d, hold;
	float peak[SCOPE_W];
} chan_t;

static chan_t chans[2];
static int wf_step_ext;
static int peak_rate[8] = { 100, 80, 60, 40, 20 };
typedef void *(*image_loader)(const uint16_t *path, int *w, int *h, int *stride_pix);
static image_loader loader;

/* colour indices of the program's colour popup -> ARGB */
static const uint32_t palette[] = {
	0xFF00C8FF, 0xFF00FF80, 0xFFFFFF00, 0xFFFF8000, 0xFFFF4040, 0xFFFF40FF, 0xFF8080FF, 0xFFFFFFFF,
	0xFF40FFFF, 0xFFC0FF40, 0xFFFFC080,
};
static uint32_t color_of(int i) { return palette[(i < 0 ? 0 : i) % (int)(sizeof palette / sizeof palette[0])]; }
/* the buffers are premultiplied ARGB (PArgb): a colour with alpha a */
static uint32_t premul(uint32_t c, uint32_t a)
{
	return a << 24 | (((c >> 16) & 0xFF) * a / 255) << 16 | (((c >> 8) & 0xFF) * a / 255) << 8 | (c & 0xFF) * a / 255;
}
static uint32_t narrow_of(int i) { return premul(color_of(i), 0x40); }

static chan_t *chan(int ch) { return &chans[ch ? 1 : 0]; }

void SetImageLoader(image_loader func) { loader = func; }
void Setup(const uint16_t *app_path) { (void)app_path; }

/* copy of an image handed over by the loader */
void *ImageAlloc(void *image, int height, int buffer_stride)
{
	size_t n = (size_t)height * (buffer_stride < 0 ? -buffer_stride : buffer_stride);
	void *p = malloc(n ? n : 1);
	if (image && n) memcpy(p, image, n);
	return p;
}

void ClearRect(uint32_t *vram, int stride_pix, int top, int left, int width, int height)
{
	if (!vram) return;
	for (int y = top; y < top + height; y++) memset(vram + (size_t)y * stride_pix + left, 0, width * 4);
}

static void clear(uint32_t *vram, int top, int left, int w, int h, int rows)
{
	if (top + h > rows) h = rows - top;
	if (left + w > STRIDE) w = STRIDE - left;
	if (h > 0 && w > 0) ClearRect(vram, STRIDE, top, left, w, h);
}

static void pixel(uint32_t *vram, int x, int y, uint32_t c, int rows)
{
	if (x >= 0 && x < STRIDE && y >= 0 && y < rows) vram[(size_t)y * STRIDE + x] = c;
}

/* vertical run between two heights so that the line is unbroken */
static void vline(uint32_t *vram, int x, int y0, int y1, uint32_t c, int rows)
{
	if (y0 > y1) { int t = y0; y0 = y1; y1 = t; }
	for (int y = y0; y <= y1; y++) pixel(vram, x, y, c, rows);
}

void SaveStore(const uint8_t *f, int avg_mode)
{
	if (!f) return;
	chan_t *c = chan(f[0]);
	if (c->hold) return;
	int n = f[12] | (f[13] << 8);
	if (n <= 0 || n > NPTS_MAX) return;
	frame_t *prev = c->count ? &c->hist[c->head] : NULL;
	/* speed 0 (slowest) .. 4: one frame in 5 - speed goes into the history and the waterfall, the others replace the newest */
	int push = !c->count || ++c->tick >= 5 - (c->hist_speed < 0 ? 0 : c->hist_speed > 4 ? 4 : c->hist_speed);
	if (push) {
		c->tick = 0;
		c->head = (c->head + 1) % HIST;
		if (c->count < HIST) c->count++;
	}
	frame_t *fr = &c->hist[c->head];
	fr->n = n;
	fr->span_index = f[1];
	memcpy(&fr->start, f + 4, 4);
	memcpy(&fr->span, f + 8, 4);
	for (int i = 0; i < n; i++) {
		int v = f[16 + i];
		if (avg_mode > 0 && prev && prev->n == n) v = (prev->spec[i] * avg_mode + v) / (avg_mode + 1);
		fr->spec[i] = v;
	}
	memcpy(fr->fft, f + 16 + n, 256);
	memcpy(fr->osc, f + 16 + n + 256, 256);
	c->fresh_wf += push;
}

/* spectrum value at screen column x of w (zoom: the S-MENU's HI 2D / HI 3D, twice the height over the floor) */
static int level_at(const frame_t *fr, int x, int w, int zoom)
{
	int i = x * fr->n / w, v = fr->spec[i < fr->n ? i : fr->n - 1];
	return zoom ? (v * 2 - 40 < 0 ? 0 : v * 2 - 40 > 255 ? 255 : v * 2 - 40) : v;
}

static void narrow_band(chan_t *c, uint32_t *vram, int top, int left, int h, int rows)
{
	for (int x = c->narrow_left; x < c->narrow_left + c->narrow_width && x < SCOPE_W; x++)
		vline(vram, left + x, top, top + h - 1, narrow_of(c->narrow_color), rows);
}

static void spectrum(int ch, uint32_t *vram, int top, int left, int h, int zoom, int rows)
{
	chan_t *c = chan(ch);
	clear(vram, top, left, SCOPE_W, h, rows);
	if (!c->count) return;
	narrow_band(c, vram, top, left, h, rows);
	const frame_t *fr = &c->hist[c->head];
	uint32_t col = color_of(c->color);
	float decay = 1.0f - peak_rate[c->peak_level & 7] / 2000.0f;
	int py = -1;
	for (int x = 0; x < SCOPE_W; x++) {
		int v = level_at(fr, x, SCOPE_W, zoom);
		int y = top + h - 1 - v * (h - 1) / 255;
		vline(vram, left + x, py < 0 ? y : py, y, col, rows);
		py = y;
		if (c->peak_level) {
			c->peak[x] = v > c->peak[x] ? v : c->peak[x] * decay;
			pixel(vram, left + x, top + h - 1 - (int)c->peak[x] * (h - 1) / 255, 0xFFA0A0A0, rows);
		}
	}
}

void SetNarrow(int ch, int left, int width) { chan(ch)->narrow_left = left; chan(ch)->narrow_width = width; }

void DrawScope2D(uint32_t *vram, int ch, int top, int left, int wf_len)
{
	(void)wf_len;
	if (vram) spectrum(ch, vram, top, left, SPE_H, chan(ch)->zoom2d, ROWS);
}

void DrawScope2D_SPE(uint32_t *vram, int ch, int top, int left, int wf_len)
{
	DrawScope2D(vram, ch, top, left, wf_len);
}

/* waterfall: rows move down, the newest frame comes in at the top */
void DrawScope2D_WF(uint32_t *vram, int ch, int draw, int top, int left, int wf_len)
{
	chan_t *c = chan(ch);
	int h = wf_len < WF_MAX ? wf_len : WF_MAX;
	if (!vram || !draw || !c->count || !c->fresh_wf || h <= 0) return;
	int step = 1 + wf_step_ext;
	for (int y = top + h - 1; y >= top + step; y--)
		memcpy(vram + (size_t)y * STRIDE + left, vram + (size_t)(y - step) * STRIDE + left, SCOPE_W * 4);
	const frame_t *fr = &c->hist[c->head];
	for (int x = 0; x < SCOPE_W; x++) {
		int v = level_at(fr, x, SCOPE_W, c->zoom2d);
		uint32_t col = 0xFF000000 | (v > 128 ? ((v - 128) * 2) << 16 : 0) | (v << 8 > 0xFF00 ? 0xFF00 : v << 8) | (255 - v);
		for (int s = 0; s < step; s++) pixel(vram, left + x, top + s, col, ROWS);
	}
	c->fresh_wf = 0;
}

/* 3D: one line a stored frame, the oldest at the back (top), the newest in front */
void DrawScope3D(uint32_t *vram, int ch, int draw, int top, int left, int width, int height)
{
	chan_t *c = chan(ch);
	int w = width < SCOPE_W ? width : SCOPE_W, h = height < S3D_H ? height : S3D_H;
	if (!vram || !draw || w <= 0 || h <= 0) return;
	clear(vram, top, left, w, h, ROWS);
	if (!c->count) return;
	narrow_band(c, vram, top, left, h, ROWS);
	int lines = c->count, gap = (h / 2) / HIST, amp = h / 2;
	uint32_t col = color_of(c->color);
	for (int k = lines - 1; k >= 0; k--) {       /* k = age */
		const frame_t *fr = &c->hist[(c->head - k + HIST) % HIST];
		int base = top + h - 1 - k * gap, shift = k * gap / 2;
		uint32_t shade = premul(col, 255 - k * 200 / HIST);
		int py = -1;
		for (int x = 0; x < w - shift; x++) {
			int y = base - level_at(fr, x * (SCOPE_W - 1) / (w - 1), SCOPE_W, c->zoom3d) * amp / 255;
			vline(vram, left + shift + x, py < 0 ? y : py, y, shade, ROWS);
			py = y;
		}
	}
}

/* the filter graph's wave (FilterWindow's graph, FILTER_W x FILTER_ROWS, shown unscaled from its top-left corner): the
 * newest frame's AF FFT (0..4 kHz) over the graph's width, filled from the bottom in the channel's colour darkened,
 * as high as the graph (expand: the large graph) */
void DrawAudioFilter(uint32_t *vram, int ch, int top, int left, int expand)
{
	chan_t *c = chan(ch);
	int h = expand ? FILTER_H_LARGE : FILTER_H_SMALL;
	if (!vram) return;
	clear(vram, top, left, FILTER_W, h, FILTER_ROWS);
	if (!c->count) return;
	const uint8_t *d = c->hist[c->head].fft;
	for (int x = 0; x < FILTER_W; x++)
		vline(vram, left + x, top + h - 1, top + h - 1 - d[x * 255 / (FILTER_W - 1)] * (h - 1) / 255,
		      premul(color_of(c->color), 0x60) | 0xFF000000, FILTER_ROWS);
}

static void af_line(int ch, uint32_t *vram, int top, int left, int h, int osc)
{
	chan_t *c = chan(ch);
	if (!vram) return;
	clear(vram, top, left, AF_W, h, ROWS);
	if (!c->count) return;
	const uint8_t *d = osc ? c->hist[c->head].osc : c->hist[c->head].fft;
	int py = -1;
	for (int x = 0; x < AF_W; x++) {
		int y = top + h - 1 - d[x * 255 / (AF_W - 1)] * (h - 1) / 255;
		vline(vram, left + x, py < 0 ? y : py, y, color_of(c->color), ROWS);
		py = y;
	}
}

void DrawScopeAF_FFT(uint32_t *vram, int ch, int top, int left) { af_line(ch, vram, top, left, AF_FFT_H, 0); }
void DrawScopeAF_OSC(uint32_t *vram, int ch, int top, int left) { af_line(ch, vram, top, left, AF_OSC_H, 1); }

void SetColor(int ch, int color, int narrow_color) { chan(ch)->color = color; chan(ch)->narrow_color = narrow_color; }
void SetWfSpeed(int ch, int speed) { (void)ch; (void)speed; }
void SetWfStepExt(int ext) { wf_step_ext = ext < 0 ? 0 : (ext > 7 ? 7 : ext); }
void Set3DHistorySpeed(int ch, int speed) { chan(ch)->hist_speed = speed; }
void SetPeak(int ch, int peak_level) { chan(ch)->peak_level = peak_level; memset(chan(ch)->peak, 0, sizeof chan(ch)->peak); }
void SetPeakTable(int peak_level, int rate) { if (peak_level >= 0 && peak_level < 8) peak_rate[peak_level] = rate; }
void SetZoom2D(int ch, int zoom) { chan(ch)->zoom2d = zoom; }
void SetZoom3D(int ch, int zoom) { chan(ch)->zoom3d = zoom; }
void SetHold(int ch, int hold) { chan(ch)->hold = hold; }

/* span index of a frame of channel band; 0xFF when the frame is of the other channel */
uint8_t GetSpan(const uint8_t *frameData, int band)
{
	if (!frameData || frameData[0] != (band ? 1 : 0)) return 0xFF;
	return frameData[1];
}

/* the stored frames go; the settings stay */
void ClearData(void)
{
	for (int i = 0; i < 2; i++) {
		chans[i].head = chans[i].count = chans[i].fresh_wf = 0;
		memset(chans[i].peak, 0, sizeof chans[i].peak);
	}
}
