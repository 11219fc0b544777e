#!/usr/bin/env python3
"""Writes the placeholder XACT files that AudioManager opens, in the layout MonoGame's
AudioEngine, WaveBank and SoundBank read: one settings file with the categories Global, Default
and Music, and for each of the se and bgm banks a wave bank holding one short silent wave and a
sound bank whose cues (the ones the game plays) all play it.
Run it from this folder; the files it wrote ship beside it."""
import struct

SE_CUES = """se_block_fix se_block_land se_block_plop se_cancel se_cheer_l se_cheer_s se_cursor
se_decide se_del_jewel se_del_stone se_delete se_game_clear se_game_over_1 se_game_over_2 se_go
se_levelup se_lock se_merge_l se_merge_s se_ready se_start se_warning""".split()
BGM_CUES = "bgm_menu bgm_normal bgm_hard bgm_another".split()
CATEGORIES = ["Global", "Default", "Music"]
ZERO_DB = 0xB4          # volume byte that reads as 0 dB
RATE = 8000             # 16-bit mono PCM
SILENCE = bytes(RATE // 20 * 2)  # 50 ms


def settings():
    header_size = 77
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, ZERO_DB, 0x02) for _ in CATEGORIES)
    names = b"".join(n.encode() + b"\0" for n in CATEGORIES)
    cats_offset = header_size
    names_offset = cats_offset + len(cats)
    head = b"XGSF" + struct.pack("<HHHIIB", 45, 42, 0, 0, 0, 1)
    head += struct.pack("<HHHHHHH", len(CATEGORIES), 0, 0, 0, 0, 0, 0)
    head += struct.pack("<11I", cats_offset, 0, 0, 0, 0, 0, names_offset, 0, 0, 0, 0)
    assert len(head) == header_size
    return head + cats + names


def wave_bank(name):
    header_size = 4 + 4 + 4 + 5 * 8
    data_size = 4 + 4 + 64 + 4 + 4 + 4
    meta_offset = header_size + data_size
    play_offset = meta_offset + 24
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)  # PCM, 1 channel, block align 2, 16 bit
    segments = [(header_size, data_size), (meta_offset, 24), (0, 0), (0, 0), (play_offset, len(SILENCE))]
    out = b"WBND" + struct.pack("<ii", 46, 44)
    out += b"".join(struct.pack("<ii", o, l) for o, l in segments)
    out += struct.pack("<ii", 0, 1) + name.encode().ljust(64, b"\0") + struct.pack("<iii", 24, 64, 4)
    out += struct.pack("<iIiiii", 0, fmt & 0xFFFFFFFF, 0, len(SILENCE), 0, 0)
    return out + SILENCE


def sound_bank(bank, cues, category):
    header_size = 74
    bank_names = bank.encode().ljust(64, b"\0")
    cue_names = b"".join(c.encode() + b"\0" for c in cues)
    bank_offset = header_size
    names_offset = bank_offset + len(bank_names)
    cues_offset = names_offset + len(cue_names)
    sound_offset = cues_offset + 5 * len(cues)
    head = b"SDBK" + struct.pack("<HHHIIB", 46, 43, 0, 0, 0, 1)
    head += struct.pack("<HHHHBHHH", len(cues), 0, 0, len(cues), 1, 1, len(cue_names), 0)
    head += struct.pack("<10I", cues_offset, 0, names_offset, 0, 0, 0, bank_offset, 0, 0, sound_offset)
    assert len(head) == header_size
    simple = b"".join(struct.pack("<BI", 0, sound_offset) for _ in cues)
    sound = struct.pack("<BHBhBHHB", 0, category, ZERO_DB, 0, 0, 0, 0, 0)  # track 0 of wave bank 0
    return head + bank_names + cue_names + simple + sound


if __name__ == "__main__":
    files = {
        "JewelryMasterLight.xgs": settings(),
        "se.xwb": wave_bank("se"),
        "bgm.xwb": wave_bank("bgm"),
        "se.xsb": sound_bank("se", SE_CUES, CATEGORIES.index("Default")),
        "bgm.xsb": sound_bank("bgm", BGM_CUES, CATEGORIES.index("Music")),
    }
    for name, data in files.items():
        with open(name, "wb") as f:
            f.write(data)
