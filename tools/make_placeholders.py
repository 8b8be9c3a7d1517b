#!/usr/bin/env python3
"""Writes the game's placeholder content: plain single-colour PNG textures and silent XACT sound banks.

The original art and sound are missing. Every texture here is one flat colour at the size the code reads it at,
and every sound cue plays a silent 16-bit mono PCM wave. Run from anywhere: python3 tools/make_placeholders.py
"""
import os, struct, zlib

CONTENT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "Example", "Content")

# name: (width, height, (r, g, b))
CELL, TOWER, ENEMY = (32, 32), (320, 64), (128, 128)
TEXTURES = {
    "BackgroundTallGrass": CELL + ((70, 120, 50),), "BackgroundTrees1": CELL + ((40, 90, 40),),
    "BackgroundTrees2": CELL + ((30, 70, 45),), "CellStart": CELL + ((60, 90, 220),), "CellExit": CELL + ((230, 200, 40),),
    "BuildWall": CELL + ((140, 140, 140),), "BuildAxe1": CELL + ((200, 60, 40),),
    "BuildLance1": CELL + ((50, 110, 220),), "BuildSword1": CELL + ((160, 70, 200),),
    "ButtonEndTurn": (56, 40, (40, 160, 60)), "ButtonLevelUp": (56, 40, (60, 130, 200)),
    "ButtonClassUp": (56, 40, (200, 140, 40)), "ButtonDisband": (56, 40, (180, 50, 50)),
    "ScreenWin": (400, 200, (40, 180, 80)), "ScreenLose": (400, 200, (150, 20, 20)),
    "TowerWall": TOWER + ((140, 140, 140),),
}
for weapon, colour in (("Axe", (200, 60, 40)), ("Lance", (50, 110, 220)), ("Sword", (160, 70, 200))):
    for tower in ("1", "2_1", "2_2", "3_1a", "3_1b", "3_2a", "3_2b"):
        TEXTURES["Tower" + weapon + tower] = TOWER + (colour,)
    for rank in "123":
        TEXTURES["Enemy" + weapon + rank] = ENEMY + ((240, 240, 240),)
        TEXTURES["Projectile" + weapon + rank] = (16, 16, (250, 230, 60))
for rank in "1234":
    TEXTURES["EnemyNoWeapon" + rank] = ENEMY + ((255, 255, 255),)


def png(width, height, rgb):
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    rows = b"".join(b"\0" + bytes(rgb) * width for _ in range(height))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(rows, 9)) + chunk(b"IEND", b""))


MUSIC = ["MusicBuilding", "MusicDefending", "MusicWin", "MusicLose"]
EFFECTS = ["PhaseChange", "Select", "Unselect", "DestroyTower", "LevelUp", "ClassUp", "Error", "LoseLife",
           "Blocked", "Hit", "EnemyDeath", "AxeSwing", "LanceSwing", "SwordSwing"]
CATEGORIES = ["Global", "Default", "Music"]
# name, flags (1 public, 4 cue instance), initial, minimum, maximum
VARIABLES = [("NumCueInstances", 5, 0, 0, 1024), ("Distance", 5, 0, 0, 1e9), ("DopplerPitchScalar", 5, 1, 0, 4),
             ("OrientationAngle", 5, 0, -180, 180), ("SpeedOfSound", 1, 343.5, 0, 1e9)]
BANK, RATE = b"Wave Bank", 22050
WAVES = [RATE, RATE * 3]  # samples: a one-second effect wave and a longer music wave


def names(items):
    return b"".join(n.encode() + b"\0" for n in items)


def xgs():
    header_size = 77
    categories = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0xFFFF, 0xB4, 3 if c == "Music" else 2)
                          for c in CATEGORIES)
    variables = b"".join(struct.pack("<Bfff", f, i, lo, hi) for _, f, i, lo, hi in VARIABLES)
    cat_off = header_size
    var_off = cat_off + len(categories)
    cat_names_off = var_off + len(variables)
    var_names_off = cat_names_off + len(names(CATEGORIES))
    none = 0xFFFFFFFF
    header = (b"XGSF" + struct.pack("<HHHQBHHIHHH", 46, 42, 0, 0, 3, len(CATEGORIES), len(VARIABLES), 0, 0, 0, 0)
              + struct.pack("<II", cat_off, var_off) + struct.pack("<4I", *[none] * 4)
              + struct.pack("<II", cat_names_off, var_names_off) + struct.pack("<3I", *[none] * 3))
    assert len(header) == header_size
    return header + categories + variables + names(CATEGORIES) + names(v[0] for v in VARIABLES)


def xwb():
    data = [b"\0\0" * samples for samples in WAVES]
    meta_off = 52 + 96
    data_off = meta_off + 24 * len(WAVES)
    bank = struct.pack("<II64sIIIIQ", 0, len(WAVES), BANK, 24, 64, 4, 0, 0)
    meta, offset = b"", 0
    for samples, wave in zip(WAVES, data):
        fmt = 0 | 1 << 2 | RATE << 5 | 2 << 23 | 1 << 31
        meta += struct.pack("<IIIIII", samples << 4, fmt, offset, len(wave), 0, 0)
        offset += len(wave)
    segments = [(52, 96), (meta_off, len(meta)), (data_off, 0), (data_off, 0), (data_off, offset)]
    header = b"WBND" + struct.pack("<II", 46, 44) + b"".join(struct.pack("<II", *s) for s in segments)
    return header + bank + meta + b"".join(data)


def xsb():
    cues = EFFECTS + MUSIC
    cue_off = 202
    sound_off = cue_off + 5 * len(cues)
    names_off = sound_off + 12 * len(cues)
    cue_names = names(cues)
    none = 0xFFFFFFFF
    header = (b"SDBK" + struct.pack("<HHHQBHHHHBHHH", 46, 43, 0, 0, 3, len(cues), 0, 0, len(cues), 1, len(cues),
                                    len(cue_names), 0)
              + struct.pack("<III", cue_off, none, names_off) + struct.pack("<3I", *[none] * 3)
              + struct.pack("<I", 138) + struct.pack("<2I", none, none) + struct.pack("<I", sound_off)
              + struct.pack("64s", b"Sound Bank") + struct.pack("64s", BANK))
    assert len(header) == cue_off
    records = b"".join(struct.pack("<BI", 0, sound_off + 12 * i) for i in range(len(cues)))
    sounds = b"".join(struct.pack("<BHBhBHHB", 0, 2 if c in MUSIC else 1, 0xB4, 0, 0, 12, 1 if c in MUSIC else 0, 0)
                      for c in cues)
    return header + records + sounds + cue_names


def write(path, data):
    path = os.path.join(CONTENT, path)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(data)


for name, (width, height, rgb) in TEXTURES.items():
    write(os.path.join("Textures", name + ".png"), png(width, height, rgb))
write(os.path.join("SoundEffects", "Audio.xgs"), xgs())
write(os.path.join("SoundEffects", "Wave Bank.xwb"), xwb())
write(os.path.join("SoundEffects", "Sound Bank.xsb"), xsb())
