# Makes the fonts FontStore embeds (ZalsaRen.Embed.Font.*.ttf): the maker's fonts are not free, so each is
# Debian's DejaVu Sans Mono (fonts-dejavu-core) under the family name the code looks for.
import struct, sys, os
src, out = sys.argv[1], sys.argv[2]
FONTS = {
    '015_YM_TEXT_V1_hf_200610': '015_YM_TEXT', '016_YM_TEXT_V1_hf_200612': '016_YM_TEXT',
    '025_YM_TEXT_V1_hf_200310pixel': '025_YM_TYEXT', '02_YM_TEXT_V1_190408': '02_YM_TEXT',
    '03_YM_TEXT_V1_220906': '03_YM_TEXT', '03SUB_YM_TEXT_200706': '03SUB_YM_TEXT',
    '045_YM_TEXT_V1_hf_190603': '045_YM_TEXT', '045SUB_YM_TEXT_hf_200706': '045SUB_YM_TEXT',
    '055_YM_TEXT_hf_200817': '055_YM_TEXT', '055SUB_YM_TEXT_hf_200817': '055SUB_YM_TEXT',
    '065_YS_TEXT_11x13+a1d4_Sla0_191001': '065_YS_TEXT', '065_YM_TEXT_11x13+a1d4_191001': '065_YM_TEXT',
    '066_YM_TEXT_11x13+a1d4_Space1_191107': '066_YM_TEXT', '066_YS_TEXT_11x13+a1d4_Sla0Space1_191107': '066_YS_TEXT',
    '067_YM_TEXT_11x13+a1d4_Space2_191107': '067_YM_TEXT', '067_YS_TEXT_11x13+a1d4_Sla0Space2_191107': '067_YS_TEXT',
    '065B_YM_TEXT_11x13+a1d4_191128': '065B_YM_TEXT', '065B_YS_TEXT_11x13+a1d4_Sla0_191128': '065B_YS_TEXT',
    '066B_YM_TEXT_11x13+a1d4_Space1_191128': '066B_YM_TEXT', '066B_YS_TEXT_11x13+a1d4_Sla0Space1_191128': '066B_YS_TEXT',
    '067B_YM_TEXT_11x13+a1d4_Space2_191128': '067B_YM_TEXT', '067B_YS_TEXT_11x13+a1d4_Sla0Space2_191128': '067B_YS_TEXT',
    '0B_YM_BTN_190409pm': '0B_YM_BTN', '11_YM_0610_V1_190416': '11_YM_0610', '12_YM_0614_V1_190822': '12_YM_0614',
    '13_YM_0916_V1_200205': '13_YM_0916', '14_YM_1008_200713': '14_YM_1008', '15_YM_0710_V1_190930': '15_YM_0710',
    '15_YS_0710_V1_190930_slashed0': '15_YS_0710', '16_YM_0912_V1_220909': '16_YM_0912', '18_YM_1410_V1_190929': '18_YM_1410',
    'KO101_Freq_Regular_T3_190805': 'KO101_Freq-Regu_I', 'KO101_MEM-TAG_Ita_Sla0_V1_190709': 'KO101_MEM-TAG_Ita_Sla0',
    'KO101N_MEM-TAG_Ita_Nor0_V1_191114': 'KO101N_MEM-TAG_Ita_Nor0', 'KO101_Freq-24pxh_I_200422': 'KO101_Freq-24pxh_I',
    'KO101_24pxh_MEM-TAG_Ita_Sla0_200901': 'KO101_24pxh_MEM-TAG_Ita_Sla0',
}
data = open(src, 'rb').read()
num = struct.unpack('>H', data[4:6])[0]
tables = {}
for i in range(num):
    tag, _, off, ln = struct.unpack('>4sIII', data[12 + 16 * i: 28 + 16 * i])
    tables[tag] = data[off: off + ln]
def name_table(family):
    names = [(1, family), (2, 'Regular'), (3, family), (4, family), (6, family.replace(' ', ''))]
    recs, strs = b'', b''
    for pid, eid, lid, enc in ((1, 0, 0, 'latin-1'), (3, 1, 0x409, 'utf-16-be')):
        for nid, s in names:
            b = s.encode(enc)
            recs += struct.pack('>6H', pid, eid, lid, nid, len(b), len(strs))
            strs += b
    n = len(recs) // 12
    return struct.pack('>3H', 0, n, 6 + 12 * n) + recs + strs
def checksum(b):
    b += b'\0' * (-len(b) % 4)
    return sum(struct.unpack('>%dI' % (len(b) // 4), b)) & 0xffffffff
os.makedirs(out, exist_ok=True)
for fname, family in FONTS.items():
    t = dict(tables)
    t[b'name'] = name_table(family)
    tags = sorted(t)
    off = 12 + 16 * len(tags)
    head, body = data[:12], b''
    for tag in tags:
        b = t[tag]
        head += struct.pack('>4sIII', tag, checksum(b), off + len(body), len(b))
        body += b + b'\0' * (-len(b) % 4)
    open(os.path.join(out, fname + '.ttf'), 'wb').write(head + body)
