#!/usr/bin/env python3
"""Writes the binary data sheets (Assets/StreamingAssets/ds/*.bytes) from their readable sources
(Assets/StreamingAssets/src/*.json), in the layout each DataManager reader expects.

Every sheet:  i64 header | i32 L | L bytes (descriptive block, empty here) | i32 N | N rows
(the dungeon and daily dungeon sheets hold a second such block after the first).
i32 = 4-byte little-endian int, str = i16 byte length + UTF-8 bytes.

A source file is {"header": <int, optional>, "rows": [ {field: value, ...}, ... ]}
(two-section sheets: {"groups": [...], "rows": [...]}). A field left out is 0 or "".
Usage: python3 tools/datatables/build.py   (from the repository root or anywhere)
"""
import json
import os
import struct
import sys

ROOT = os.path.abspath(os.path.join(os.path.dirname(__file__), "..", ".."))
SRC = os.path.join(ROOT, "Assets", "StreamingAssets", "src")
OUT = os.path.join(ROOT, "Assets", "StreamingAssets", "ds")

# Field kinds: ("i", name) int; ("s", name) string; ("i", name, n) n ints from a list;
# ("s", name, n) n strings; ("g", name, n, [fields]) n groups from a list of objects.
SPAWN = [("i", "ItemTID"), ("i", "Rare"), ("i", "Grade"), ("i", "Level"), ("i", "SkillLevel"),
         ("i", "AttackExt"), ("i", "DefExt"), ("i", "HPExt"), ("i", "DisplayID"), ("i", "ScaleRate"),
         ("i", "PassiveSkillID"), ("i", "Boss"), ("i", "PhaseID")]
DROP4 = [("i", "ItemTID"), ("i", "Min"), ("i", "Max"), ("i", "Prob")]
ITEM2 = [("i", "ItemTID"), ("i", "Count")]
STAGE = [("i", "Index"), ("i", "World"), ("i", "Theme"), ("i", "UserLevel"), ("s", "StageNameID"),
         ("s", "StoryID"), ("s", "ChapterNameID"), ("s", "Thumbnail"), ("s", "MapName"), ("i", "X"),
         ("i", "Y"), ("i", "Energy"), ("i", "PhaseTime"), ("i", "PhaseEndSkill"), ("s", "Bgm")]
BOSS_A = [("i", "BossTID"), ("i", "BossRare"), ("i", "BossGrade"), ("i", "BossLevel"),
          ("i", "BossSkillLevel"), ("i", "BossAtkExt"), ("i", "BossDefExt"), ("i", "BossHPExt"),
          ("i", "RaidHP"), ("i", "HPUpPerLevel"), ("i", "MinLevel"), ("i", "MaxLevel"),
          ("i", "BossDisplayID"), ("i", "BossScaleRate"), ("i", "BossPassiveSkillID"), ("i", "BossFlag"),
          ("i", "BossPhaseID"), ("g", "Passive", 9, [("i", "ID"), ("i", "Time")]),
          ("i", "BasicReward"), ("i", "BasicAmount"), ("i", "PointPerPoint"), ("i", "PointMax")]
MONSTER = [("i", "Stage")] + SPAWN
STAGEDROP = [("i", "Stage"), ("i", "Group"), ("g", "Drop", 11, DROP4)]

SHEETS = [
    ("text", [("s", "Key"), ("s", "Value")]),
    ("character", [("i", "ID"), ("s", "Name"), ("i", "JobType"), ("i", "SubJobType"), ("i", "MaxGrade"),
                   ("i", "Tear"), ("i", "StartRare"), ("i", "Playable"), ("i", "StatBase", 9),
                   ("i", "MoveTime"), ("i", "BodySize"),
                   ("g", "Skill", 8, [("i", "TID"), ("i", "UseGrade")]),
                   ("s", "ResourceFile"), ("i", "DisplayID"), ("i", "IconID"), ("s", "NameID"),
                   ("s", "DescID"), ("s", "GetMethodID")]),
    ("itemequip", [("i", "ID"), ("s", "Name"), ("i", "ItemType"), ("i", "EquipmentType"), ("i", "Rare"),
                   ("i", "ReqSubJob"), ("i", "ReqLevel"), ("i", "ItemMaxCount"), ("i", "UnEquipTicket"),
                   ("i", "UnEquipPay"), ("i", "Money"), ("i", "ExpandOptionCount"), ("i", "UpgradeType"),
                   ("i", "UpgradeMaxLevel"), ("i", "DefaultOptionTID", 3), ("i", "AddtiveSkill"),
                   ("i", "UpperItem"), ("i", "IconID"), ("s", "NameID"), ("s", "DescID")]),
    ("itemetc", [("i", "ID"), ("s", "Name"), ("i", "ItemType"), ("i", "ItemTypeCount"), ("i", "Rare"),
                 ("i", "ItemMaxCount"), ("i", "EXP"), ("i", "EXPMoney"), ("i", "SellGold"), ("i", "IconID"),
                 ("s", "NameID"), ("s", "DescID"), ("i", "Drop", 60)]),
    ("itemupgraderequirement", [("i", "ID"), ("s", "Name"), ("i", "Grade"), ("i", "UpgradeType"),
                                ("i", "ItemMaxCount"), ("i", "EXP"), ("i", "EXPMoney"), ("i", "Money"),
                                ("i", "CombineMoney"), ("g", "Stat", 5, [("i", "Type"), ("i", "Base")]),
                                ("g", "Req", 4, ITEM2), ("i", "IconID"), ("s", "NameID"), ("s", "DescID")]),
    ("itemcostume", [("i", "ID"), ("s", "Name"), ("i", "Character"), ("i", "Rare"), ("i", "ItemMaxCount"),
                     ("i", "AcquisitionType"), ("g", "Stat", 5, [("i", "Type"), ("i", "Base")]),
                     ("i", "DisplayID"), ("i", "IconID"), ("s", "NameID"), ("s", "NickNameID"), ("s", "DescID")]),
    ("skill", [("i", "ID"), ("s", "Name"), ("i", "FamilyID"), ("i", "MaxLevel"), ("i", "BaseLevel"),
               ("i", "TriggerType"), ("i", "SkillType"), ("i", "IdentityType"), ("i", "UseType"),
               ("i", "UseRange"), ("i", "UseRangeExtend"), ("i", "UseDistance"), ("i", "MaxTarget"),
               ("i", "MoveFlag"), ("i", "IsLoop"), ("i", "LoopCount"), ("i", "UseRate"), ("i", "UseRateExtend"),
               ("i", "CastingTime"), ("i", "AnimationTime"), ("i", "DelayTime"), ("i", "CoolingTime"),
               ("i", "HoldingTime"), ("i", "HoldingTimeExtend"), ("i", "HoldingCount"), ("i", "AbnormalType"),
               ("i", "TargetClassType"), ("i", "SearchType"), ("i", "IsBuff"), ("i", "ActionPlayRate"),
               ("i", "ActionPlayRateExtend"), ("i", "UseRagePoint"), ("i", "UseForcePoint"), ("i", "UseHP"),
               ("i", "ActionBaseParam"), ("i", "ActionBaseParamExtend"), ("i", "ActionBaseParam2"),
               ("i", "ActionBaseParam2Extend"), ("i", "LinkSkillTID"), ("i", "SkillAdditionalTID"),
               ("i", "IconID"), ("i", "EffectType"), ("i", "SkillAnimationID"), ("s", "TargetEffect"),
               ("s", "Projectile"), ("s", "HitEffect"), ("s", "BuffEffect"), ("i", "HitEffectPos"),
               ("i", "BuffEffectPos"), ("i", "ProjectileMoveTime"), ("s", "NameID"), ("s", "DescID"),
               ("i", "CameraShake")]),
    ("skilladditional", [("i", "ID"), ("i", "LinkSkillID"), ("i", "Time"), ("i", "UpTime"), ("i", "DownTime"),
                         ("i", "Dist")]),
    ("chexp", [("i", "Level"), ("i", "NextExp"), ("i", "Unused1"), ("i", "Unused2")]),
    ("userexp", [("i", "Level"), ("i", "NextExp"), ("i", "Benefit", 20)]),
    ("vipexp", [("i", "Level"), ("i", "NextExp"), ("s", "Name"), ("i", "Benefit", 20),
                ("g", "Reward", 5, ITEM2), ("s", "DescID")]),
    ("achievement", [("i", "TID"), ("i", "MainType"), ("i", "UserLevel"), ("i", "SubType"), ("i", "Value1"),
                     ("i", "Value2"), ("i", "ItemTID1"), ("i", "ItemCount1"), ("i", "ItemTID2"), ("i", "ItemCount2"),
                     ("i", "WDay", 7), ("s", "TitleID"), ("s", "DescID"), ("s", "GoogleID")]),
    ("billing", [("i", "TID"), ("i", "Market"), ("s", "NameID"), ("i", "ActionType"), ("i", "DisplayID"),
                 ("i", "PriceItemID"), ("s", "Price"), ("s", "ProductID"), ("i", "LimitMainID"),
                 ("i", "LimitSubID"), ("i", "LimitMaxBuyCount"), ("i", "MinVipLevel"), ("i", "MinLevel"),
                 ("i", "MaxLevel"), ("i", "Per"), ("i", "ViewType"), ("s", "BackTextureID"), ("i", "SendMail"),
                 ("i", "VIPEXP"), ("g", "Item", 6, [("i", "ItemTID"), ("s", "Sprite"), ("i", "Count")])]),
    ("equipmentlevel", [("i", "Level"), ("i", "ExpLegacy"), ("i", "ExpE"), ("i", "ExpD"), ("i", "ExpC"),
                        ("i", "ExpB"), ("i", "ExpA"), ("i", "ExpS"), ("i", "ExpTemp")]),
    ("equipmentoption", [("i", "ID"), ("s", "Name"),
                         ("g", "Option", 10, [("i", "Type"), ("i", "BaseMin"), ("i", "BaseMax"),
                                              ("i", "BaseMultiple"), ("i", "Expand"), ("i", "Probability")])]),
    ("equipmentdismantle", [("i", "TID"), ("i", "Rare"), ("i", "ItemType"), ("i", "ReqLevelMin"),
                            ("i", "ReqLevelMax"), ("i", "GamePoint"), ("g", "Drop", 5, DROP4)]),
    ("equipmentmagical", [("i", "TID"), ("i", "MagicalType"), ("i", "ReqLevel"), ("i", "EquipmentType"),
                          ("i", "GamePoint"), ("g", "Material", 3, ITEM2), ("i", "OptionTID")]),
    ("upgradecharacterrequirement", [("i", "Index"), ("i", "SubJob"), ("i", "Step"),
                                     ("g", "Req", 6, [("i", "Level"), ("i", "ItemID")])]),
    ("uprarecharacterrequirement", [("i", "Tear"), ("i", "ReqCount", 5), ("i", "ChangeCount")]),
    ("upcharacterpotential", [("i", "Value", 21)]),
    ("transcendenceitem", [("i", "ID"), ("i", "Grade"), ("i", "EquipItemGrade"), ("i", "Type"),
                           ("i", "RequiredItem"), ("i", "RequiredItemCount"), ("i", "Probability"),
                           ("i", "RateOfSuccess"), ("i", "GoldAmount")]),
    ("forgedata", [("i", "ID"), ("i", "Rare"), ("i", "Type"), ("i", "RequiredItem"), ("i", "ResultItem"),
                   ("i", "RequiredMaterial"), ("i", "RequiredMaterialCount"), ("i", "PayGold"),
                   ("i", "RequiredGauge")]),
    ("forgeupgrade", [("i", "ID"), ("i", "RequiredRare"), ("i", "RequiredType"), ("i", "RequiredGauge"),
                      ("i", "RequiredMaterial"), ("i", "RequiredMaterialCount"), ("i", "PayGold"),
                      ("i", "ResultItem"), ("s", "InfoDesc")]),
    ("stage", STAGE),
    ("stagemonster", MONSTER),
    ("stagedrop", STAGEDROP),
    ("minestage", STAGE + [("i", "ImmediateClear")]),
    ("minestagemonster", MONSTER),
    ("minestagedrop", STAGEDROP),
    ("eventstage", STAGE),
    ("eventstagemonster", MONSTER),
    ("eventstagedrop", STAGEDROP),
    ("raid", [("i", "Index"), ("s", "NameID"), ("s", "DescID"), ("s", "Thumbnail"), ("s", "MapName"),
              ("s", "Bgm"), ("i", "PlayCountMax"), ("i", "WDay", 7), ("i", "SpawnTime"), ("i", "WaitTime")] + BOSS_A),
    ("raidreward", [("i", "Index"), ("i", "Raid"), ("i", "Type"), ("i", "Min"), ("i", "Max"),
                    ("g", "Reward", 2, [("i", "Type"), ("i", "Amount")])]),
    ("tutorial", [("i", "TID"), ("i", "ItemTID"), ("i", "ItemCount"), ("i", "Argument", 9)]),
    ("tutorialstage", [("i", "Index"), ("s", "MapName"), ("i", "PhaseTime"), ("i", "PhaseEndSkill"),
                       ("s", "Bgm"), ("g", "Reward", 5, [("i", "ItemID"), ("i", "Count")])]),
    ("tutorialmonster", MONSTER + [("i", "HP"), ("i", "SP")]),
    ("clientconfig", [("i", "TID"), ("i", "RageHit"), ("i", "RageCritHit"), ("i", "RageSkillHit"),
                      ("i", "RageAttack"), ("i", "RageDead"), ("i", "ForceAttack"), ("i", "ForceCritAttack"),
                      ("i", "ForceDead"), ("i", "AggravationCheckTime"), ("i", "AggravationSubValue"),
                      ("i", "CritRate", 4), ("s", "BuffEffectID", 21), ("i", "FriendUnitRemainTime"),
                      ("i", "DragEffTimeRate"), ("i", "SkillLv5ExtendRate"), ("i", "ArenaSkillID", 3),
                      ("i", "CriticalMax"), ("i", "DodgeMax"), ("i", "ConquestSkillID", 3),
                      ("i", "BattleTime", 8)]),
    ("summoncharacter", [("i", "ID"), ("i", "CharacterTID"), ("i", "ATKAddV"), ("i", "DEFAddV"), ("i", "HPAddV")]),
    ("dungeon", [("groups", [("i", "Index"), ("s", "NameID"), ("s", "DescID"), ("s", "EnemyDescID"),
                             ("i", "WDay", 7)]),
                 ("rows", [("i", "Index"), ("i", "Group"), ("s", "MapName"), ("i", "UserLevel"), ("i", "Energy"),
                           ("i", "PhaseTime"), ("i", "PhaseEndSkill"), ("s", "Bgm"), ("s", "EffectDescID")])]),
    ("dungeonmonster", [("i", "Dungeon")] + SPAWN),
    ("dungeondrop", [("i", "Dungeon"), ("g", "Drop", 10, DROP4)]),
    ("dailydungeon", None),  # same layout as dungeon
    ("dailydungeonmonster", [("i", "Dungeon")] + SPAWN),
    ("dailydungeondrop", [("i", "Dungeon"), ("g", "Drop", 10, DROP4)]),
    ("skytower", [("i", "TID"), ("i", "LevelLimit"), ("s", "NameID"), ("s", "StoryID"), ("s", "Thumbnail"),
                  ("s", "MapName"), ("i", "PhaseTime"), ("i", "PhaseEndSkill"), ("s", "Bgm")]),
    ("skytowermonster", [("i", "Conquest")] + SPAWN),
    ("skytowerreward", [("i", "Conquest"), ("g", "Reward", 6, ITEM2)]),
    ("skytowerraid", [("i", "Index"), ("s", "NameID"), ("s", "DescID"), ("s", "Thumbnail"), ("s", "MapName"),
                      ("s", "Bgm"), ("i", "PlayCountMax"), ("i", "SpawnTime")] + BOSS_A),
    ("skytowerrecover", [("i", "Index"), ("i", "Effect"), ("i", "Percent"), ("i", "PPM")]),
    ("filteringchat", [("s", "Word")]),
    ("filteringnickname", [("s", "Word")]),
    ("attendancereward", [("i", "Index"), ("i", "Type"), ("i", "Month"), ("i", "Day"), ("i", "LevelVIP"),
                          ("i", "ItemTID"), ("i", "Count")]),
    ("dailyreward", [("i", "ID"), ("i", "ReRecvTime"), ("i", "RecvPossibleCount"),
                     ("g", "Reward", 2, [("i", "Type"), ("i", "Count")]), ("s", "Name"), ("s", "Desc")]),
    ("exploreenemy", [("i", "Stage"), ("i", "MinLv"), ("i", "MaxLv"), ("s", "Map"), ("s", "Bgm"),
                      ("i", "MinGold"), ("i", "MaxGold"), ("i", "Reward1"), ("i", "Reward2")]),
    ("exploreenemymonster", MONSTER),
    ("connectreward", [("i", "ID"), ("i", "ReqTime"), ("g", "Reward", 2, ITEM2)]),
    ("goldrecharge", [("i", "ID"), ("i", "Multi"), ("i", "Per")]),
    ("guildlevel", [("i", "Key"), ("i", "Level"), ("i", "Exp"), ("i", "SP"), ("i", "Unused1"), ("i", "Unused2")]),
    ("guildseasonreward", [("i", "ID"), ("i", "Type"), ("i", "TypeValue"), ("i", "SymbolID"),
                           ("g", "Reward", 2, [("i", "TID"), ("i", "Count")])]),
    ("event", [("i", "EventIndex"), ("i", "GoodsIndex"), ("i", "DisplayIndex"), ("i", "BuyCount"),
               ("i", "SellTID"), ("i", "Price"), ("i", "ItemTID"), ("i", "Number"), ("i", "IconID"),
               ("s", "NameID"), ("s", "DescID")]),
    ("heroscroll", [("i", "ID"), ("i", "MakeItem"), ("i", "JobType"), ("i", "ReqCount"), ("s", "Desc"),
                    ("s", "StoneDesc")]),
    ("evolution", [("i", "ID"), ("i", "MakeItem"), ("i", "ReqCount"), ("s", "Desc"), ("s", "StoneDesc")]),
    ("postnickname", [("i", "Idx"), ("s", "Name"), ("s", "SprName"), ("s", "PostNickname", 3)]),
    ("minigameboard", [("i", "Idx"), ("g", "Item", 2, ITEM2)]),
    ("minigamereward", [("i", "FinishCount"), ("g", "Item", 2, ITEM2)]),
    ("minigamecatch", [("i", "Idx"), ("g", "Item", 2, ITEM2)]),
    ("specialmission", [("i", "ID"), ("i", "Mission"), ("i", "Type"), ("i", "IconID"), ("i", "Req", 4),
                        ("i", "ItemID"), ("i", "ItemCount"), ("s", "NameID"), ("s", "DescID")]),
    ("sevendayattendance", [("i", "Type"), ("i", "Day"), ("g", "Reward", 3, [("i", "ID"), ("i", "Count")])]),
    ("worldarenareward", [("i", "Grade"), ("i", "PriceAmount"), ("i", "Score"), ("i", "RankMax")]),
    ("missionpackage", [("i", "PackageID"), ("i", "ID"), ("i", "MissionType"), ("i", "IconID"), ("i", "Req", 4),
                        ("g", "Item", 6, [("i", "ItemTID"), ("s", "Img"), ("i", "Count")]), ("s", "NameID")]),
    ("invitereward", [("i", "Index"), ("i", "InviteCount"), ("i", "ItemTID"), ("i", "RewardCount")]),
]

# The daily dungeon sheet has the dungeon sheet's layout.
SHEETS[[n for n, _ in SHEETS].index("dailydungeon")] = ("dailydungeon", dict(SHEETS)["dungeon"])


def put_int(out, value):
    out += struct.pack("<i", int(value))


def put_str(out, value):
    data = str(value).encode("utf-8")
    if len(data) > 32767:
        raise ValueError("string too long")
    out += struct.pack("<h", len(data))
    out += data


def put_fields(out, fields, row, where):
    for field in fields:
        kind, name = field[0], field[1]
        value = row.get(name)
        if kind == "g":
            count, sub = field[2], field[3]
            items = value or []
            if len(items) > count:
                raise ValueError("%s: %s holds more than %d entries" % (where, name, count))
            for k in range(count):
                put_fields(out, sub, items[k] if k < len(items) else {}, where)
        elif len(field) == 3:
            count = field[2]
            items = value or []
            if len(items) > count:
                raise ValueError("%s: %s holds more than %d values" % (where, name, count))
            for k in range(count):
                item = items[k] if k < len(items) else None
                if kind == "i":
                    put_int(out, item or 0)
                else:
                    put_str(out, item or "")
        elif kind == "i":
            put_int(out, value or 0)
        else:
            put_str(out, value if value is not None else "")


def is_sections(layout):
    return isinstance(layout[0][1], list)


def build_sheet(name, layout, source):
    out = bytearray()
    out += struct.pack("<q", int(source.get("header", 1)))
    sections = layout if is_sections(layout) else [("rows", layout)]
    for key, fields in sections:
        rows = source.get(key, [])
        put_int(out, 0)          # descriptive block length (the block is empty)
        put_int(out, len(rows))
        for n, row in enumerate(rows):
            put_fields(out, fields, row, "%s.%s[%d]" % (name, key, n))
    return bytes(out)


def main():
    os.makedirs(OUT, exist_ok=True)
    for name, layout in SHEETS:
        path = os.path.join(SRC, name + ".json")
        source = {}
        if os.path.exists(path):
            with open(path, encoding="utf-8") as f:
                source = json.load(f)
        data = build_sheet(name, layout, source)
        with open(os.path.join(OUT, name + ".bytes"), "wb") as f:
            f.write(data)
        counts = [len(source.get(k, [])) for k, _ in (layout if is_sections(layout) else [("rows", 0)])]
        print("%-30s %6d bytes  rows %s" % (name, len(data), "/".join(map(str, counts))))
    return 0


if __name__ == "__main__":
    sys.exit(main())
