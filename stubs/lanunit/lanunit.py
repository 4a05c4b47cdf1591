#!/usr/bin/env python3
"""Stand-in LAN unit (SCU-LAN10) with its radio (FTDX10 / FT-710), for the ZalsaRen remote program.

Start:  python3 stubs/lanunit/lanunit.py --user USER --password PASS
        [--control 50000 --cat 50001 --audio 50002 --scope 50003] [--model FTDX10|FT710] [--cat-rate BPS] [--log]
Listens on 127.0.0.1 only (UDP). The program's library side is stubs/RemoteShare.c.

Wire protocol (every UDP datagram, both ways; little-endian):
  0  'Z' 'R'            magic
  2  u8   type          see below
  3  u8   dev           device index (RemoteShare.device_index_n: 1 USB_CAT, 2 USB_AUDIO, 6 DIN_SPI_IN)
  4  u32  sid           session id (0 before login)
  8  u16  seq           packet id / audio sequence
  10 u16  n             length of the data that follows
  12 data[n]
 program -> unit                                     unit -> program
  01 LOGIN    "user\\0password\\0" (control)        81 LOGIN_ANS   i32 result; sid in the header
  02 LOGOUT   u32 option (control)                  82 LOGOUT_ANS  i32 result
  03 HCHK     none; on the scope path dev = 6       83 HCHK_ANSWER none (same path)
  04 DEV_OPEN u16 port, u32 bps (0 if not CAT)      84 OPEN_ANS    i32 result, u32 bps, u8 k, u32 bps[k]
  05 DEV_CONNECT none, on the device's own path     85 CONNECT_ANS i32 result (on that path)
  06 CAT_WRITE u16 delay_ms, CAT text (CAT path)    86 CAT_DATA    records: u16 len + one response with its ';'
  07 CAT_RATE u32 bps (CAT path)                    87 RATE_ANS    as OPEN_ANS
  08 AUDIO    audio data (audio path)               88 AUDIO_DATA  audio data
  09 UNIT_CMD text (control)                        89 UNIT_TEXT   text ("Ready", "Receive", "Error")
  0A UNIT_PAGE u16 page, u8 type, u8 ack, bytes                    8A PK_DATA     scope frame (scope path)
 Results (C# CmdError): 0 SUCCESS, 1 AUTH (user/password), 2 SESSION (bad sid), 3 DEVICE (port/device not open).
 UNIT_CMD "state" (any sid) answers UNIT_TEXT with the radio's whole state ("FA=014250000 FB=… MD0=2 …").
 HCHK is answered only for the session's sid. CAT_WRITE with the packet id and text of the one before it
 (the program sends each twice) is dropped.
Audio data: u32 rate, u8 channels, u8 format (0 PCM 16-bit LE, 1 u-law), u8 resend, u8 0, u16 play latency,
  u16 rec latency, samples (frame offset 24 = GetPcmDataOffsetConst). The program's first AUDIO frame (no
  samples) sets rate and format; the unit then sends 20 ms of computed audio (2 channels, L = R) every 20 ms and counts the
  microphone frames that carry samples; while transmitting it sends back the microphone samples (the radio's TX monitor).
Scope frame (PK_DATA data, at most 4096 bytes; what ScopeRead returns and MUST_FAST2.SaveStore takes):
  0 u8 ch (0 VFO-A, 1 VFO-B)  1 u8 span index (SS x5, 0=1k .. 9=1M)  2 u8 display mode (SS x6)  3 u8 hold (SS x8)
  4 u32 start frequency Hz    8 u32 span Hz    12 u16 N spectrum points (1024)   14 u8 ref level + 30 (SS x4, dB)
  15 u8 0    16 u8[N] spectrum (0 floor .. 255)    16+N u8[256] AF FFT (0..4 kHz)    16+N+256 u8[256] AF scope
  (oscilloscope, 128 = zero). Sent for both VFOs every 100 ms while the radio is on.
UNIT_CMD "putfile catcmd_table" answers "Ready"; the UNIT_PAGE that follows (the binary CAT table) "Receive".
Radio: every CAT command sets or reads its state (VFO A/B, modes, power PS, TX, AI and each "command +
  selector" value); with AI1 each change is reported (FA/FB with IF/OI and the scope centre FD x00, MD with IF/OI,
  every other value as its answer). Scope start: FD x01 (cursor mode) moves only when the VFO leaves the span,
  FD x02 (fix mode) is set by the program; the frame's start frequency follows SS x6. SPMT2+BCC answers an SPM meter frame with its BCC (S from the band's carriers, PO/ALC/COMP... in TX).
  The antenna's SWR (default 1.2) is set with UNIT_CMD "swr 3.5" (any sid): in TX the SPM frame's SWR byte is
  255 * (SWR - 1) / (SWR + 1), and SWR >= 3 is HI-SWR: RI0 answers it (FTDX10 "RI0h;", FT-710 the 2nd digit), and
  with AI1 each change of it (TX or swr) is reported as RI0.
  FTDX10 RID (what the program asks after TX) answers the TX state.
  JPnnnn for its own model (0010 FTDX10, 0710 FT-710) answers the bank's spec bytes, ?; for another.
  E8 answers the memory bank (encoded with a random key, AH068H / AH080H layout by model), E9 replaces it when
  its SUM checks, MRnnn reads a channel. Powered off (PS0) it answers only PS. With --cat-rate the radio only
  hears CAT sent at that rate (EX030101); without it, it follows the unit's rate.
"""
import argparse
import math
import random
import select
import socket
import struct
import sys
import time

T_LOGIN, T_LOGOUT, T_HCHK, T_OPEN, T_CONNECT, T_CAT, T_RATE, T_AUDIO, T_UCMD, T_UPAGE = range(1, 11)
A_LOGIN, A_LOGOUT, A_HCHK, A_OPEN, A_CONNECT, A_CAT, A_RATE, A_AUDIO, A_TEXT, A_SCOPE = range(0x81, 0x8B)
USB_CAT, USB_AUDIO, DIN_SPI_IN = 1, 2, 6
RATES = [4800, 9600, 19200, 38400, 115200]
NPTS = 1024
SPANS = [1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000]
LOWER = set('178')   # LSB, CW-L, DATA-L: the audio tone is below the dial

# CAT commands kept as "selector + value": name -> (selector length, default value)
GENERIC = {
    'AG': (1, '128'), 'AN': (1, '10'), 'RA': (1, '0'), 'PA': (1, '0'), 'RF': (1, '6'), 'SH': (1, '010'),
    'IS': (1, '0+0000'), 'GT': (1, '1'), 'VX': (0, '0'), 'VG': (0, '050'), 'VD': (0, '05'), 'AV': (0, '050'),
    'MG': (0, '050'), 'PR': (1, '0'), 'BI': (0, '0'), 'ML': (1, '050'), 'CS': (0, '0'), 'SY': (0, '0'),
    'ST': (0, '0'), 'TS': (0, '0'), 'CO': (2, '0000'), 'CF': (3, '00000'), 'BC': (1, '0'), 'FR': (0, '00'),
    'FT': (0, '0'), 'MS': (0, '00'), 'BP': (2, '000'), 'RT': (0, '0'), 'XT': (0, '0'), 'SQ': (1, '000'),
    'NR': (1, '0'), 'NB': (1, '0'), 'RG': (1, '255'), 'SS': (2, '00000'), 'OS': (1, '0'), 'CT': (1, '0'),
    'CN': (2, '012'), 'KP': (0, '10'), 'KS': (0, '020'), 'AO': (0, '050'), 'PL': (0, '050'), 'PC': (0, '100'),
    'NL': (1, '000'), 'RL': (1, '00'), 'VS': (0, '0'), 'AS': (1, '000'), 'FD': (3, '014000000'),
    'AC': (0, '000'), 'MN': (0, '000'),
}
DEFAULTS = {'SS04': '+00.0', 'SS14': '+00.0', 'SS05': '50000', 'SS15': '50000', 'CF001': '+0000', 'CF101': '+0000',
            'FD100': '007000000', 'FD102': '007000000', 'ML0': '000'}


def bcc(b):
    return bytes([sum(b) & 0xFF])


class Radio:
    """The radio's state; every CAT answer is computed from it."""

    def __init__(self, model, cat_rate):
        self.model = model
        self.fa, self.fb = 14245000, 7100000   # VFO-A hears the carrier at 14.245621 MHz
        self.md = {'0': '2', '1': '1'}
        self.power = True
        self.tx = 0
        self.swr = 1.2
        self.ai = False
        self.rate_fixed = cat_rate
        self.vals = {}
        self.mem_len = 10674 if model == 'FT710' else 10573
        self.bank = self.new_bank()
        self.ex = {'030101': str(RATES.index(cat_rate) if cat_rate in RATES else 3), '040101': '0'}
        self.mic_frames = 0
        self.last_mic = 0.0
        self.vt = {'0': [0, 0], '1': [0, 0]}
        self.cursor('0', [])
        self.cursor('1', [])

    # -- memory bank (E8 / E9): decoded AH068H (FTDX10) / AH080H (FT-710) layout --
    # byte 0 random key, user data from 1; SUM (last byte) = sum of bytes 5..-2; channel i at CH0 + 90 i:
    # mode = low nibble of its byte 0, frequency = big-endian u32 at +74
    def ch_offset(self, i):
        return (1 + 6 + 117 + 16 if self.model == 'FT710' else 1 + 38) + 90 * i

    def ch_used(self, i):
        if self.model == 'FT710':
            return self.bank[1 + 6 + i] == 1
        return bool(self.bank[1 + 6 + i // 8] & (1 << i % 8)) and bool(self.bank[1 + 22 + i // 8] & (1 << i % 8))

    def new_bank(self):
        b = bytearray(self.mem_len - 3)
        b[3:5] = b'\x01\x08'   # spec (what JP answers): PWR HF
        for i, (f, m) in enumerate([(7074000, 1), (14074000, 1), (21074000, 1), (50313000, 1)]):
            o = self.ch_offset(i)
            b[o] = m
            b[o + 74:o + 78] = struct.pack('>I', f)
            if self.model == 'FT710':
                b[1 + 6 + i] = 1
            else:
                b[1 + 6 + i // 8] |= 1 << i % 8
                b[1 + 22 + i // 8] |= 1 << i % 8
        b[-1] = sum(b[5:-1]) & 0xFF
        return b

    def mem_read(self, ch):
        i = ch - 1
        if not 0 <= i < 99 or not self.ch_used(i):
            return '?;'
        o = self.ch_offset(i)
        f = struct.unpack('>I', bytes(self.bank[o + 74:o + 78]))[0]
        modes = '12375D4B8CAF69E' if self.model == 'FT710' else '12375469C8CA'
        m = self.bank[o] & 0x0F
        return 'MR%03d%09d+000000%s000000;' % (ch, f, modes[m] if m < len(modes) else '2')

    # -- the band: carriers at fixed pseudo-random places (a few a 10 kHz) --
    @staticmethod
    def carriers(lo, hi):
        out = []
        for blk in range(int(lo) // 10000, int(hi) // 10000 + 1):
            rnd = random.Random(blk * 7919)
            for _ in range(rnd.randint(0, 3)):
                out.append((blk * 10000 + rnd.randint(0, 9999), rnd.uniform(10, 60)))
        return out

    def gain_db(self, sub):
        att = int(self.get('RA', sub)[0] or 0) * 6
        amp = int(self.get('PA', sub)[0] or 0) * 10
        rf = int(self.get('RG', sub) or 255)
        return amp - att - (255 - rf) * 30.0 / 255

    def signal_db(self, f, sub, bw=1500):
        """dB over the floor of the strongest carrier within bw of f."""
        best = 0.0
        for c, lvl in self.carriers(f - bw, f + bw):
            if abs(c - f) <= bw:
                best = max(best, lvl + self.gain_db(sub))
        return max(best, 0.0)

    # -- values --
    def get(self, cmd, sel):
        key = cmd + sel
        if key in self.vals:
            return self.vals[key]
        if cmd == 'FD' and sel[2:] == '0':   # scope centre (FD x00): the VFO
            return '%09d' % self.freq(sel[0])
        return DEFAULTS.get(key, GENERIC[cmd][1])

    def freq(self, sub):
        return self.fa if sub == '0' else self.fb

    def info(self, sub):
        """IF (VFO-A) / OI (VFO-B) answer: ch, freq, clar offset, rx/tx clar, mode, 0, ctcss, tone, shift."""
        clar = self.get('CF', sub + '01')
        onoff = self.get('CF', sub + '00')
        return '%s001%09d%s%s%s%s0%s%02d%s;' % ('IF' if sub == '0' else 'OI', self.freq(sub), clar, onoff[0],
                                                 onoff[1], self.md[sub], self.get('CT', sub),
                                                 int(self.get('CN', sub + '0')) % 50, self.get('OS', sub))

    def meter(self):
        """SPM frame: S main, S sub, PO, SWR, COMP, ALC, VDD, ID, TEMP, CW det main/sub, BCC."""
        s = [min(255, int(self.signal_db(self.freq(x), x) * 4)) for x in '01']
        if self.tx:
            po = int(int(self.get('PC', '')) * 2.55)
            talk = time.time() - self.last_mic < 0.5
            alc = 60 if talk else 0
            comp = 80 if talk and self.get('PR', '0') == '1' else 0
            body = [0, 0, po, int(255 * (self.swr - 1) / (self.swr + 1)), comp, alc, 190, po // 2, 90, 0, 0]
        else:
            body = [s[0], s[1], 0, 0, 0, 0, 200, 10, 70, 0, 0]
        b = b'SPM' + bytes(body)
        return b + bcc(b) + b';'

    def hi_swr(self):
        return int(bool(self.tx) and self.swr >= 3)

    def ri(self, sel):
        busy = not self.tx and self.signal_db(self.fa, '0') > int(self.get('SQ', '0')) * 60 / 255   # not while transmitting
        if self.model == 'FT710':
            return 'RI%s%d0%d0%d0%d;' % (sel, self.hi_swr(), self.tx, int(self.get('ST', '')), int(busy))
        vals = {0: self.hi_swr(), 3: self.tx, 4: int(self.get('AC', '')[2]), 6: int(self.get('ST', '')), 7: int(busy), 13: self.tx}
        return 'RI%s%d;' % (sel, vals.get(int(sel, 16), 0))

    def busy(self):
        b = [int(self.signal_db(self.freq(x), x) > int(self.get('SQ', x)) * 60 / 255) for x in '01']
        return 'BY%d%d;' % (b[0], b[1])

    # -- CAT --
    def split(self, data):
        """the program's CAT bytes -> commands (binary ones by their length)"""
        out, i = [], 0
        while i < len(data):
            if data[i:i + 3] == b'SPM':
                n = 7
            elif data[i:i + 2] == b'E9':
                n = self.mem_len
            else:
                j = data.find(b';', i)
                n = (j - i + 1) if j >= 0 else len(data) - i
            out.append(data[i:i + n])
            i += n
        return out

    def cat(self, cmd):
        """one command -> (answers, AI reports)"""
        t = cmd.decode('latin-1')
        if not t.endswith(';'):
            return [], []
        body = t[:-1]
        c, arg = body[:2], body[2:]
        if c == 'PS':
            if arg:
                self.power = arg == '1'
                return [], [('PS%d;' % self.power).encode()] if self.ai else []
            return [('PS%d;' % self.power).encode()], []
        if not self.power:
            return [], []
        ans, rep = [], []
        if c == 'SP':
            if cmd[:3] == b'SPM' and len(cmd) == 7 and cmd[5:6] == bcc(cmd[:5]):
                ans.append(self.meter())
            return ans, rep
        if c == 'E9' and len(cmd) == self.mem_len:
            enc = cmd[2:-1]
            dec = bytearray([enc[0]] + [(x - enc[0]) & 0xFF for x in enc[1:]])
            if sum(dec[5:-1]) & 0xFF != dec[-1]:
                return [b'?;'], []
            self.bank = dec
            return [], []
        if c == 'E8' and not arg:
            key = random.randint(1, 255)
            return [b'E8' + bytes([key] + [(x + key) & 0xFF for x in self.bank[1:]]) + b';'], []
        if c == 'MR' and arg.isdigit():
            return [self.mem_read(int(arg)).encode()], []
        if c in ('FA', 'FB'):
            if arg:
                if not arg.isdigit():
                    return [b'?;'], []
                self.set_freq('0' if c == 'FA' else '1', int(arg), rep)
                return [], rep
            return [('%s%09d;' % (c, self.freq('0' if c == 'FA' else '1'))).encode()], []
        if c in ('IF', 'OI') and not arg:
            return [self.info('0' if c == 'IF' else '1').encode()], []
        if c == 'MD':
            if len(arg) == 1:
                return [('MD%s%s;' % (arg, self.md.get(arg, '2'))).encode()], []
            if len(arg) == 2 and arg[0] in '01':
                if self.md[arg[0]] != arg[1]:
                    self.md[arg[0]] = arg[1]
                    rep += [('MD%s;' % arg).encode(), self.info(arg[0]).encode()]
                return [], rep
        if c == 'AI':
            if arg:
                self.ai = arg == '1'
                return [], []
            return [('AI%d;' % self.ai).encode()], []
        if c == 'TX':
            if arg:
                hi = self.hi_swr()
                self.tx = int(arg) % 3
                rep.append(('TX%d;' % self.tx).encode())
                if self.hi_swr() != hi:
                    rep.append(self.ri('0').encode())
                return [], rep
            return [('TX%d;' % self.tx).encode()], []
        if c == 'ID':
            return [('ID%s;' % ('0800' if self.model == 'FT710' else '0761')).encode()], []
        if c == 'RI' and len(arg) == 1:
            return [self.ri(arg).encode()], []
        if c == 'BY':
            return [self.busy().encode()], []
        if c == 'RM' and len(arg) == 1:
            m = self.meter()
            v = {'1': m[3], '2': m[4] if self.tx else 0, '3': m[5], '4': m[6], '5': m[8], '6': m[7]}.get(arg, 0)
            return [('RM%s%03d000;' % (arg, v)).encode()], []
        if c == 'JP' and len(arg) == 4:
            if arg != ('0710' if self.model == 'FT710' else '0010'):
                return [b'?;'], []
            b1, b2 = self.bank[3], self.bank[4]   # the bank's spec bytes (P200/EXP/PWR/TS)
            return [('JP%s%02X%02X%02X%02X;' % (arg, b1, b2, ~b1 & 0xFF, ~b2 & 0xFF)).encode()], []
        if c == 'EX' and len(arg) >= 6:
            num, val = arg[:6], arg[6:]
            if val:
                self.ex[num] = val
                return [], [t.encode()] if self.ai else []
            return [('EX%s%s;' % (num, self.ex.get(num, '0'))).encode()], []
        if c in ('AB', 'BA', 'SV') and not arg:
            a, b = self.fa, self.fb
            if c == 'AB':
                self.set_freq('1', a, rep)
                self.md['1'] = self.md['0']
            elif c == 'BA':
                self.set_freq('0', b, rep)
                self.md['0'] = self.md['1']
            else:
                self.set_freq('0', b, rep)
                self.set_freq('1', a, rep)
                self.md['0'], self.md['1'] = self.md['1'], self.md['0']
                rep += [('MD%s%s;' % (s, self.md[s])).encode() for s in '01' if self.md['0'] != self.md['1']]
            rep += [self.info('0').encode(), self.info('1').encode()]
            return [], rep
        if c == 'EO' and len(arg) == 7:
            step = int(arg[4:]) * (1, 1000, 1000000)[int(arg[3]) % 3] * (-1 if arg[2] == '-' else 1)
            sub = '1' if arg[0] == '1' else '0'
            self.set_freq(sub, self.freq(sub) + step, rep)
            return [], rep
        if c in ('UP', 'DN') and not arg:
            self.set_freq('0', self.fa + (100 if c == 'UP' else -100), rep)
            return [], rep
        if c == 'VT' and arg:
            v = self.vt.setdefault(arg[0], [0, 0])
            if len(arg) > 1:
                v[0] = int(arg[1])
                if len(arg) > 2:
                    v[1] = max(0, min(100, v[1] + int(arg[2:])))
                rep.append(('VT%s%d%03d1;' % (arg[0], v[0], v[1])).encode())
                return [], rep if self.ai else []
            return [('VT%s%d%03d1;' % (arg[0], v[0], v[1])).encode()], []
        if c == 'ZI':
            return [], []
        if c in GENERIC:
            n = GENERIC[c][0]
            if len(arg) == n:
                return [(c + arg + self.get(c, arg) + ';').encode()], []
            if len(arg) > n:
                sel, val = arg[:n], arg[n:]
                if c == 'AN' and len(val) == 1:
                    val += '0'
                if c == 'RF' and val in '12345' and len(val) == 1:
                    val = '6789A'[int(val) - 1]
                if c == 'AC' and len(val) == 1:
                    val = '00' + val
                changed = self.get(c, sel) != val
                self.vals[c + sel] = val
                if changed:
                    rep.append((c + sel + val + ';').encode())
                    if c == 'SS':
                        self.cursor(sel[0], rep)
                    if c in ('CF', 'CT', 'CN', 'OS'):
                        rep.append(self.info(sel[0]).encode())
                return [], rep
        return [b'?;'], []

    def state(self):
        """the whole state as text: FA=.. FB=.. MD0=.. MD1=.. PS=.. TX=.. AI=.. and each value set"""
        items = [('FA', '%09d' % self.fa), ('FB', '%09d' % self.fb), ('MD0', self.md['0']), ('MD1', self.md['1']),
                 ('PS', str(int(self.power))), ('TX', str(self.tx)), ('AI', str(int(self.ai))),
                 ('MIC', str(self.mic_frames)), ('SWR', str(self.swr))]
        items += sorted(self.vals.items()) + [('EX' + k, v) for k, v in sorted(self.ex.items())]
        return ' '.join('%s=%s' % kv for kv in items)

    def set_freq(self, sub, f, rep):
        f = max(30000, min(75000000, f))
        if f != self.freq(sub):
            if sub == '0':
                self.fa = f
            else:
                self.fb = f
            rep += [('%s%09d;' % ('FA' if sub == '0' else 'FB', f)).encode(), self.info(sub).encode(),
                    ('FD%s00%09d;' % (sub, f)).encode()]
        self.cursor(sub, rep)

    def cursor(self, sub, rep):
        """cursor mode: the scope start (FD x01) moves only when the VFO leaves the span"""
        span, f, start = SPANS[int(self.get('SS', sub + '5')[0])], self.freq(sub), int(self.get('FD', sub + '01'))
        if not start <= f <= start + span:
            self.vals['FD' + sub + '01'] = '%09d' % (f - span // 2)
            rep.append(('FD%s01%09d;' % (sub, f - span // 2)).encode())

    # -- audio and scope computed from the state --
    def tone(self, sub='0'):
        """(frequency Hz, amplitude 0..1) of what the receiver hears"""
        f, lower = self.freq(sub), self.md[sub] in LOWER
        best = (0.0, 0.0)
        for c, lvl in self.carriers(f - 3000, f + 3000):
            d = (f - c) if lower else (c - f)
            if 200 <= d <= 3000 and lvl + self.gain_db(sub) > best[1]:
                best = (float(d), lvl + self.gain_db(sub))
        amp = min(1.0, max(0.0, best[1]) / 60.0)
        if self.get('FR', '')[int(sub)] == '1':
            amp = 0.0
        return best[0], amp

    def scope(self, ch):
        sub = str(ch)
        span_i = int(self.get('SS', sub + '5')[0])
        span = SPANS[span_i]
        disp = int(self.get('SS', sub + '6')[0], 16)
        if disp in (2, 9, 10, 11):   # fix: from the fix-start frequency (FD x02)
            start = int(self.get('FD', sub + '02'))
        elif disp in (1, 6, 7, 8):   # cursor: from the cursor start (FD x01)
            start = int(self.get('FD', sub + '01'))
        else:
            start = self.freq(sub) - span // 2
        try:
            ref = float(self.get('SS', sub + '4'))
        except ValueError:
            ref = 0.0
        pts = [15.0 + random.random() * 8 for _ in range(NPTS)]
        width = max(span / 400.0, 1.0)
        for c, lvl in self.carriers(start - span // 10, start + span + span // 10):
            x0 = (c - start) * NPTS / span
            a = lvl + self.gain_db(sub)
            for x in range(max(0, int(x0 - 8)), min(NPTS, int(x0 + 9))):
                pts[x] += a * math.exp(-((x - x0) * span / NPTS / width) ** 2)
        spec = bytes(max(0, min(255, int((p + ref) * 2.5))) for p in pts)
        tf, ta = self.tone(sub)
        att = int(self.get('SS', sub + '7')[0]) * 20   # AF FFT attenuator (SS x7)
        fft = bytes(max(0, min(255, int(20 + ta * 200 * math.exp(-((i * 4000 / 256 - tf) / 40) ** 2) - att)))
                    for i in range(256))
        osc = bytes(int(128 + 100 * ta * math.sin(2 * math.pi * tf * i / 16000)) for i in range(256))
        hold = int(self.get('SS', sub + '8')[0])
        head = struct.pack('<BBBBIIHBB', ch, span_i, disp, hold, max(0, start), span, NPTS, int(ref) + 30, 0)
        return head + spec + fft + osc


def ulaw(s):
    sign = 0x80 if s < 0 else 0
    x = min(-s if s < 0 else s, 32635) + 0x84
    exp = 7
    m = 0x4000
    while exp > 0 and not (x & m):
        exp -= 1
        m >>= 1
    return ~(sign | (exp << 4) | ((x >> (exp + 3)) & 0x0F)) & 0xFF


def samples_of(data):
    """an audio frame's samples (first channel) as 16-bit values"""
    ch, fmt, body = data[4] or 1, data[5], data[12:]
    if fmt == 1:
        vals = []
        for b in body:
            b = ~b & 0xFF
            v = (((b & 0x0F) << 3) + 0x84 << ((b >> 4) & 7)) - 0x84
            vals.append(-v if b & 0x80 else v)
    else:
        vals = list(struct.unpack('<%dh' % (len(body) // 2), body[:len(body) // 2 * 2]))
    return vals[::ch]


class Unit:
    def __init__(self, a):
        self.a = a
        self.radio = Radio(a.model, a.cat_rate)
        self.sock = {}
        for name in ('control', 'cat', 'audio', 'scope'):
            s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
            s.bind(('127.0.0.1', getattr(a, name)))
            self.sock[name] = s
        self.sid = 0
        self.ctrl_peer = None
        self.opened = {}       # dev -> port
        self.peer = {}         # dev -> address after DEV_CONNECT
        self.rate = RATES[-1]
        self.last_cat = None
        self.last_open, self.last_open_time = None, 0.0
        self.audio_fmt = None  # (rate, ulaw)
        self.audio_seq = 0
        self.phase = 0.0
        self.monitor = []      # microphone samples the radio transmits, played back while TX
        self.mic_count = 0
        self.last_mic_seq = None

    def send(self, name, addr, typ, dev=0, data=b'', seq=0, sid=None):
        sid = self.sid if sid is None else sid
        self.sock[name].sendto(struct.pack('<2sBBIHH', b'ZR', typ, dev, sid, seq, len(data)) + data, addr)

    def rates(self, result):
        return struct.pack('<iIB', result, self.rate, len(RATES)) + b''.join(struct.pack('<I', r) for r in RATES)

    def close(self):
        self.sid, self.opened, self.peer, self.audio_fmt, self.last_cat = 0, {}, {}, None, None
        self.last_open, self.last_open_time = None, 0.0

    def on_control(self, d, addr):
        typ, dev, sid, seq, n = struct.unpack_from('<BBIHH', d, 2)
        data = d[12:12 + n]
        if typ == T_LOGIN:
            parts = data.split(b'\0')
            ok = len(parts) >= 2 and parts[0].decode() == self.a.user and parts[1].decode() == self.a.password
            if ok:
                self.close()
                self.sid = random.randint(1, 0xFFFFFFFF)
                self.ctrl_peer = addr
                print('login %s sid=%08x' % (parts[0].decode(), self.sid), flush=True)
            else:
                print('login refused', flush=True)
            self.send('control', addr, A_LOGIN, 0, struct.pack('<i', 0 if ok else 1), sid=self.sid if ok else 0)
            return
        if typ == T_UCMD and data == b'state':
            self.send('control', addr, A_TEXT, 0, self.radio.state().encode(), sid=0)
            return
        if typ == T_UCMD and data.startswith(b'swr ') and data[4:].replace(b'.', b'', 1).isdigit():
            hi = self.radio.hi_swr()
            self.radio.swr = max(1.0, float(data[4:]))
            if self.radio.hi_swr() != hi and self.radio.ai and self.radio.power:
                self.send_cat([self.radio.ri('0').encode()])
            self.send('control', addr, A_TEXT, 0, b'Ready', sid=0)
            return
        if sid != self.sid or not self.sid:
            if typ in (T_LOGOUT, T_OPEN):
                self.send('control', addr, A_LOGOUT if typ == T_LOGOUT else A_OPEN, dev, struct.pack('<i', 2))
            return
        if typ == T_HCHK:
            self.send('control', addr, A_HCHK, dev)
        elif typ == T_LOGOUT:
            self.send('control', addr, A_LOGOUT, 0, struct.pack('<i', 0))
            print('logout sid=%08x mic frames=%d' % (self.sid, self.mic_count), flush=True)
            self.close()
        elif typ == T_OPEN:
            # the program sends each open twice, 10 ms apart: the copy gets no second answer
            if self.last_open == (dev, data) and time.time() - self.last_open_time < 1.0:
                return
            self.last_open, self.last_open_time = (dev, data), time.time()
            port, bps = struct.unpack_from('<HI', data)
            want = {USB_CAT: self.a.cat, USB_AUDIO: self.a.audio, DIN_SPI_IN: self.a.scope}.get(dev)
            if want is None or port != want:
                self.send('control', addr, A_OPEN, dev, self.rates(3))
                return
            self.opened[dev] = port
            if dev == USB_CAT and bps:
                self.rate = bps
            self.send('control', addr, A_OPEN, dev, self.rates(0))
        elif typ == T_UCMD:
            text = data.decode('latin-1').strip()
            self.send('control', addr, A_TEXT, 0, b'Ready' if text == 'putfile catcmd_table' else b'Error')
        elif typ == T_UPAGE:
            page, ptype, ack = struct.unpack_from('<HBB', data)
            if ack:
                self.send('control', addr, A_TEXT, 0, b'Receive')

    def connect(self, name, dev, d, addr):
        typ, pdev, sid, seq, n = struct.unpack_from('<BBIHH', d, 2)
        if typ == T_CONNECT:
            ok = self.sid and sid == self.sid and dev in self.opened
            if ok:
                self.peer[dev] = addr
            self.send(name, addr, A_CONNECT, dev, struct.pack('<i', 0 if ok else (2 if sid != self.sid else 3)))
            return None
        if typ == T_HCHK and self.sid and sid == self.sid:
            self.send(name, addr, A_HCHK, dev)
            return None
        if not self.sid or sid != self.sid or self.peer.get(dev) != addr:
            return None
        return typ, seq, d[12:12 + n]

    def on_cat(self, d, addr):
        r = self.connect('cat', USB_CAT, d, addr)
        if not r:
            return
        typ, seq, data = r
        if typ == T_RATE:
            self.rate = struct.unpack_from('<I', data)[0]
            self.send('cat', addr, A_RATE, USB_CAT, self.rates(0))
            return
        if typ != T_CAT or (seq, data) == self.last_cat:
            return
        self.last_cat = (seq, data)
        radio_rate = RATES[int(self.radio.ex['030101']) % len(RATES)] if self.radio.rate_fixed else self.rate
        if radio_rate != self.rate:
            return  # the radio hears noise at another rate
        out = []
        for cmd in self.radio.split(data[2:]):
            ans, rep = self.radio.cat(cmd)
            if self.a.log and not cmd.startswith((b'SP', b'E8', b'E9')):
                print('CAT %s -> %s' % (cmd.decode('latin-1'), b''.join(ans + rep).decode('latin-1')), flush=True)
            out += ans + (rep if self.radio.ai else [])
        self.send_cat(out)

    def send_cat(self, items):
        addr = self.peer.get(USB_CAT)
        if not items or not addr:
            return
        buf = b''
        for it in items:
            rec = struct.pack('<H', len(it)) + it
            if buf and len(buf) + len(rec) > 16000:
                self.send('cat', addr, A_CAT, USB_CAT, buf)
                buf = b''
            buf += rec
        self.send('cat', addr, A_CAT, USB_CAT, buf)

    def on_audio(self, d, addr):
        r = self.connect('audio', USB_AUDIO, d, addr)
        if not r or r[0] != T_AUDIO or len(r[2]) < 12:
            return
        seq, data = r[1], r[2]
        rate, ch, fmt = struct.unpack_from('<IBB', data)
        if self.audio_fmt is None or (len(data) == 12 and seq != self.last_mic_seq):
            self.audio_fmt = (rate or 16000, fmt)
        if len(data) > 12 and seq != self.last_mic_seq:
            self.mic_count += 1
            self.radio.mic_frames = self.mic_count
            self.radio.last_mic = time.time()
            if self.radio.tx:
                self.monitor = (self.monitor + samples_of(data))[-rate:]
        self.last_mic_seq = seq

    def on_scope(self, d, addr):
        self.connect('scope', DIN_SPI_IN, d, addr)

    def tick_audio(self):
        addr = self.peer.get(USB_AUDIO)
        if not addr or not self.audio_fmt:
            return
        rate, fmt = self.audio_fmt
        f, amp = self.radio.tone()
        if self.radio.tx or not self.radio.power:
            amp = 0.0
        agc = int(self.radio.get('AG', '0')) / 255.0
        n = rate // 50
        mon, self.monitor = (self.monitor[:n], self.monitor[n:]) if self.radio.tx else ([], [])
        mon += [0] * (n - len(mon))
        samples = []
        for i in range(n):
            self.phase += 2 * math.pi * f / rate
            v = int(amp * agc * 12000 * math.sin(self.phase) + random.uniform(-60, 60)) + mon[i]
            samples += [max(-32768, min(32767, v))] * 2   # L = R
        self.phase %= 2 * math.pi
        if fmt == 1:
            pcm = bytes(ulaw(s) for s in samples)
        else:
            pcm = struct.pack('<%dh' % len(samples), *samples)
        head = struct.pack('<IBBBBHH', rate, 2, fmt, 0, 0, 0, 0)
        self.audio_seq = (self.audio_seq + 1) & 0xFFFF
        self.send('audio', addr, A_AUDIO, USB_AUDIO, head + pcm, self.audio_seq)

    def tick_scope(self):
        addr = self.peer.get(DIN_SPI_IN)
        if not addr or not self.radio.power:
            return
        for ch in (0, 1):
            self.send('scope', addr, A_SCOPE, DIN_SPI_IN, self.radio.scope(ch))

    def run(self):
        by_sock = {self.sock[k]: getattr(self, 'on_' + k) for k in self.sock}
        t_audio = t_scope = time.time()
        print('lanunit: 127.0.0.1 control %d cat %d audio %d scope %d, user %s' %
              (self.a.control, self.a.cat, self.a.audio, self.a.scope, self.a.user), flush=True)
        while True:
            now = time.time()
            wait = max(0.0, min(t_audio, t_scope) - now)
            r, _, _ = select.select(list(by_sock), [], [], wait)
            for s in r:
                try:
                    d, addr = s.recvfrom(65536)
                except OSError:
                    continue
                if len(d) >= 12 and d[:2] == b'ZR' and struct.unpack_from('<H', d, 10)[0] <= len(d) - 12:
                    by_sock[s](d, addr)
            now = time.time()
            if now >= t_audio:
                self.tick_audio()
                t_audio = max(t_audio + 0.02, now - 0.1)
            if now >= t_scope:
                self.tick_scope()
                t_scope = now + 0.1


def main():
    p = argparse.ArgumentParser(description='Stand-in SCU-LAN10 LAN unit with its radio (127.0.0.1 only)')
    p.add_argument('--user', required=True)
    p.add_argument('--password', required=True)
    p.add_argument('--control', type=int, default=50000)
    p.add_argument('--cat', type=int, default=50001)
    p.add_argument('--audio', type=int, default=50002)
    p.add_argument('--scope', type=int, default=50003)
    p.add_argument('--model', choices=['FTDX10', 'FT710'], default='FTDX10')
    p.add_argument('--log', action='store_true', help='print each CAT command and its answer')
    p.add_argument('--cat-rate', type=int, default=0, choices=[0] + RATES, help="the radio's CAT rate (default: the unit's)")
    Unit(p.parse_args()).run()


if __name__ == '__main__':
    try:
        main()
    except KeyboardInterrupt:
        sys.exit(0)
