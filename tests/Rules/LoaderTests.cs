// The table loaders' parsing rules, on small tables written into a temporary csv bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Checks how each table manager reads its csv: Tables writes name and text pairs into a fresh
/// assets folder and resets the game onto it, then a manager's load method parses the rows and its
/// getters are asserted. Together the cases show the shared rules: the first two lines are skipped
/// as headers, empty items in pipe lists are dropped, a cell that does not parse gives zero, and a
/// second row with a known key makes the load throw ArgumentException. Most managers look rows up
/// by ID, while the schedule and guide managers hand back whole lists.
/// </summary>
public class LoaderTests
{
    // Writes each table as csv/NAME.txt in a new assets folder and resets the game onto it.
    static void Tables(params string[] nameAndText)
    {
        // Two folders are made: root receives the csv files and is passed to Reset as the assets
        // folder, while a second new folder is the save folder.
        string root = GameRun.NewSaveFolder();
        Directory.CreateDirectory(Path.Combine(root, "csv"));
        // Arguments come in name and text pairs, so the loop steps by two; an odd count would
        // index past the end after the last name.
        for (int i = 0; i < nameAndText.Length; i += 2)
            File.WriteAllText(Path.Combine(root, "csv", nameAndText[i] + ".txt"), nameAndText[i + 1]);
        GameRun.Reset(GameRun.NewSaveFolder(), root);
    }

    [Fact]
    public void Map_PipeLists_BadCells_HeaderRows_AndLineEnds()
    {
        // Row 1 is a header even though it parses; CRLF line ends and trailing blank lines.
        Tables("MapCsv", "ID,Name\r\n98,H,i,s,0,f,1,2,0,0,1,d\r\n"
            + "1,Station,i,Map_1,x,f,101||102|,4|4|z,0.5,bad,7,desc\r\n\r\n\n");
        var mgr = new CMapDataMgr();
        mgr.LoadGameMapDataFile();
        // Row 98 parses as a map but is the second line, so it is skipped with the header.
        Assert.False(mgr.GetMapData(98, out _));
        Assert.True(mgr.GetMapData(1, out CMapData map));
        Assert.Equal("Map_1", map.ScenePerfab);
        // The lock cell x does not parse, so the condition is 0.
        Assert.Equal(0, map.LockConditon);
        // 101||102| keeps only the numbers; the empty items between and after the pipes are
        // skipped.
        Assert.Equal(new[] { 101, 102 }, map.DefaultBuildIDList);
        // 4|4|z keeps the repeated 4 but drops z.
        Assert.Equal(new[] { 4, 4 }, map.LockBuildIDList);
        Assert.Equal(0.5f, map.CostRate);
        // The cell bad gives 0.
        Assert.Equal(0f, map.UpCostRate);
        Assert.Equal(7, map.TaskStartID);
        Assert.Equal("desc", map.Describe);
    }

    [Fact]
    public void Building_EncodedObjectIDs_ActionQueue_AndTypeLookup()
    {
        Tables("BuidingCsv", "h\n98,H,i,l,b,1,1,0,0,0,1#0,1,1,d\n"
            + "1,Dorm,i,l,b,5|5|7,5||9|x,,abc,1,3#1|4|x#2|5#y,6,1,beds\n"
            + "2,Garage,i,l,b,,,1,500,0,,4,4,truck\n"
            + "3,Hall,i,l,b,5,,0,0,0,,0,1,hall\n");
        var mgr = new CBuildingDataMgr();
        mgr.LoadBuidingDataFile();
        Assert.False(mgr.GetBuidingData(98, out _));

        Assert.True(mgr.GetBuidingData(1, out CBuildingData dorm));
        // Repeats count on across the default and the current list: 5, 5, 7 then 5, 9.
        Assert.Equal(new[] { 500, 501, 700 }, dorm.DefaultObjectIDList);
        // Each ID is multiplied by 100 and numbered by how many times it has already appeared in
        // this building: 5 gives 500 and 501, then 502 in the second list, while 9 gives 900, and
        // x and the empty item are dropped.
        Assert.Equal(new[] { 502, 900 }, dorm.ObjectIDList);
        // An empty NeedBuidID cell and the money cell abc both give 0.
        Assert.Equal(0, dorm.NeedBuidID);
        Assert.Equal(0, dorm.Money);
        Assert.Equal(1, dorm.Actiontype);
        // The queue 3#1|4|x#2|5#y yields key and value pairs: a missing or bad value gives 0, as
        // for 4 and 5#y, while x#2, whose key does not parse, is dropped.
        Assert.Equal(new[] { new KeyValuePair<int, int>(3, 1), new KeyValuePair<int, int>(4, 0), new KeyValuePair<int, int>(5, 0) }, dorm.ActionQueenList);
        Assert.Equal(6, dorm.MaxMember);
        Assert.Equal("beds", dorm.DesDescribe);

        Assert.True(mgr.GetBuidingData(2, out CBuildingData garage));
        Assert.Empty(garage.DefaultObjectIDList);
        Assert.Empty(garage.ActionQueenList);
        Assert.Equal(1, garage.NeedBuidID);
        Assert.Equal(500, garage.Money);
        // The count of repeats is per building.
        Assert.True(mgr.GetBuidingData(3, out CBuildingData hall));
        Assert.Equal(new[] { 500 }, hall.DefaultObjectIDList);

        // The type is the cell before the description: Dorm and Hall hold 1 and Garage holds 4, so
        // type 1 gives IDs 1 and 3.
        Assert.True(mgr.GetBuildingData(1, out List<CBuildingData> type1));
        Assert.Equal(new[] { 1, 3 }, type1.Select(b => b.ID).OrderBy(i => i));
        // A type with no buildings still returns true, with an empty list.
        Assert.True(mgr.GetBuildingData(2, out List<CBuildingData> none));
        Assert.Empty(none);
    }

    [Fact]
    public void Object_Levels_AttributeRatios_RelatedRole_AndFlags()
    {
        Tables("ObjCsv", "h\n98,H,1,0,p,i,,,,,,,,,,,,\n"
            + "101,Bed,1,200,p,i,1#0.5|2#0.25|3,2.5,s,e,12|3,as,ao,1,1,TRUE,sh,d\n"
            + "101,Bed,2,300,p,i,,,s,e,7,,,x,,yes,sh,d2\n");
        var mgr = new CObjectDataMgr();
        mgr.LoadObjectDataFile();
        // Objects are keyed by ID and level together; the max level is the highest level read for
        // an ID, and the skipped row 98 leaves 0.
        Assert.Equal(0, mgr.GetObjectMaxLevel(98));
        Assert.Equal(2, mgr.GetObjectMaxLevel(101));
        Assert.False(mgr.GetObjectData(101, 3, out _));

        Assert.True(mgr.GetObjectData(101, 1, out CObjectData one));
        Assert.Equal(200L, one.Money);
        // 1#0.5|2#0.25|3 keeps only pairs with a ratio; the bare 3 is dropped, unlike a bare key
        // in the building action queue.
        Assert.Equal(new Dictionary<int, float> { { 1, 0.5f }, { 2, 0.25f } }, one.AttributeDictionary);
        Assert.Equal(2.5f, one.Time);
        Assert.Equal("s", one.StartAction);
        // 12|3 splits into the related role ID and its count.
        Assert.Equal((12, 3), (one.RelatedRoleId, one.RelatedRoleNumber));
        Assert.Equal(("as", "ao"), (one.RelatedRoleStartAction, one.RelatedRoleEndAction));
        Assert.Equal((1, 1), (one.EventType, one.ObjectType));
        // TRUE reads as true, while yes in the next row reads as false.
        Assert.True(one.bTimeUI);
        Assert.Equal("sh", one.ShadowPrefab);

        Assert.True(mgr.GetObjectData(101, 2, out CObjectData two));
        Assert.Empty(two.AttributeDictionary);
        // The empty time cell gives 0, the lone 7 gives role 7 with count 0, and the event cell x
        // gives 0.
        Assert.Equal(0f, two.Time);
        Assert.Equal((7, 0), (two.RelatedRoleId, two.RelatedRoleNumber));
        Assert.Equal((0, 0), (two.EventType, two.ObjectType));
        Assert.False(two.bTimeUI);
        Assert.Equal("d2", two.Describe);
    }

    [Fact]
    public void Schedule_PackedTimes()
    {
        Tables("DailyScheduleCsv", "h\n98,H,1,1|0,1#0,0\n"
            + "1,Rest,1,8|30,9#0|18#30|x#5|,-1\n"
            + "2,Bad,2,8|x,,3\n");
        var mgr = new CDailyScheduleDataMgr();
        mgr.LoadDailyScheduleDataFile();
        mgr.GetDailyScheduleData(out List<CDailyScheduleData> list);
        Assert.Equal(new[] { 1, 2 }, list.Select(d => d.EventID).OrderBy(i => i));
        CDailyScheduleData rest = list.First(d => d.EventID == 1), bad = list.First(d => d.EventID == 2);
        // Times are packed as hours times 100 plus minutes: 8|30 gives 830.
        Assert.Equal(("Rest", 1, 830, -1), (rest.EventName, rest.BuildingType, rest.OpenTime, rest.ObjectType));
        // 9#0 and 18#30 give 900 and 1830; x#5 and the trailing empty item are dropped.
        Assert.Equal(new[] { 900, 1830 }, rest.OperationTimeList);
        // 8|x does not parse, so the open time is 0.
        Assert.Equal((0, 3), (bad.OpenTime, bad.ObjectType));
        Assert.Empty(bad.OperationTimeList);
    }

    [Fact]
    public void Guide_EmptyCellsKeepDefaults_BadCellsGiveZero_RowsInOrder()
    {
        Tables("Guide", "h\n0,Header,true,2,1,1,1,0,1\n"
            + "-3,Hello,,,,,,,60\n"
            + "1,Main/Button,True,x,1,1.5,0.5,0,0.25\n");
        var mgr = new CGuideDataMgr();
        mgr.LoadGuideDataFile();
        mgr.GetGuideData(out List<CGuideData> steps);
        // Both header lines are skipped, leaving the two steps in file order.
        Assert.Equal(2, steps.Count);
        // The empty cells leave Transparent false and ShowDirection -1, while the last cell sets
        // MoveTime 60.
        Assert.Equal((-3, "Hello", false, -1, 60f), (steps[0].UIEnum, steps[0].UIPath, steps[0].Transparent, steps[0].ShowDirection, steps[0].MoveTime));
        // The ShowDirection cell x gives 0, not the -1 an empty cell keeps.
        Assert.Equal((1, true, 0, 1), (steps[1].UIEnum, steps[1].Transparent, steps[1].ShowDirection, steps[1].Shape));
        Assert.Equal((1.5f, 0.5f, 0, 0.25f), (steps[1].ShapeScale, steps[1].ScaleTime, steps[1].MoveType, steps[1].MoveTime));
    }

    [Fact]
    public void Task_Role_Tips_Audio_Columns()
    {
        Tables("TaskCsv", "h\n98,H,1,1,1,1,1,1,1,d,b\n1,Bed,1,3,101,2,4,200,0,Upgrade,Bed {0}/{1}\n2,Room,x,2,0,0,1,0,5,Unlock,Room\n",
            "RoleCsv", "h\n98,H,1,1\n1,Role_Fireman,3,6.5\n2,Role_Cook,bad,\n",
            "TipsCsv", "h\n98,H\n2000,{0}/h\n",
            "AudioCsv", "h\n98,H\n1000,Sound_Click\n");
        // All four managers come from the shared CGameDataMgr instance and read the folder Tables
        // just wrote.
        var data = CGameDataMgr.Instance;
        data.TaskDataMgr.LoadTaskDataFile();
        data.RoleDataMgr.LoadRoleDataFile();
        data.TipsDataMgr.LoadTipsCsvFile();
        data.AudioDataMgr.LoadAudioDataFile();

        Assert.False(data.TaskDataMgr.GetTaskData(98, out _));
        Assert.True(data.TaskDataMgr.GetTaskData(1, out CTaskData bed));
        // The type cell 1 gives ObjectUpgrade, and the following cells fill build type, object,
        // parameter, target count, money and diamonds in that order.
        Assert.Equal((TaskType_Enum.ObjectUpgrade, 3, 101, 2, 4, 200, 0), (bed.Type, bed.BuildType, bed.ObjectID, bed.ObjectParam, bed.TargetNum, bed.Money, bed.Diamond));
        Assert.Equal(("Upgrade", "Bed {0}/{1}"), (bed.Description, bed.Briefing));
        Assert.True(data.TaskDataMgr.GetTaskData(2, out CTaskData room));
        // The type cell x leaves the enum's default.
        Assert.Equal((default(TaskType_Enum), 5), (room.Type, room.Diamond));
        Assert.False(data.TaskDataMgr.GetTaskData(3, out _));

        Assert.False(data.RoleDataMgr.GetRoleData(98, out _));
        Assert.True(data.RoleDataMgr.GetRoleData(1, out CRoleData fireman));
        Assert.Equal(("Role_Fireman", 3f, 6.5f), (fireman.Prefab, fireman.Speed, fireman.RunSpeed));
        Assert.True(data.RoleDataMgr.GetRoleData(2, out CRoleData cook));
        // bad and an empty cell give 0 for both speeds.
        Assert.Equal((0f, 0f), (cook.Speed, cook.RunSpeed));

        Assert.Null(data.TipsDataMgr.GetTipsData(98));
        // Tip text is formatted with the given arguments, so {0}/h with 5 gives 5/h, and an
        // unknown ID gives an empty string.
        Assert.Equal("5/h", data.TipsDataMgr.GetTipsText(2000, 5));
        Assert.Equal("", data.TipsDataMgr.GetTipsText(2001, 5));
        Assert.False(data.AudioDataMgr.GetAudioData(98, out _));
        Assert.True(data.AudioDataMgr.GetAudioData(1000, out CAudioData click));
        Assert.Equal("Sound_Click", click.AudioName);
    }

    [Fact]
    public void RepeatedIDs_Throw()
    {
        // Each table opens with two header lines, so both duplicates are real rows; for objects
        // the repeat is the same ID and level.
        Tables("MapCsv", "h\nh\n1,A,i,s,0,f,,,0,0,1,d\n1,B,i,s,0,f,,,0,0,1,d\n",
            "BuidingCsv", "h\nh\n1,A,i,l,b,,,0,0,0,,0,1,d\n1,B,i,l,b,,,0,0,0,,0,1,d\n",
            "ObjCsv", "h\nh\n5,A,1,0,p,i,,,,,,,,,,,,\n5,A,1,0,p,i,,,,,,,,,,,,\n",
            "DailyScheduleCsv", "h\nh\n1,A,1,8|0,,0\n1,B,1,8|0,,0\n",
            "TaskCsv", "h\nh\n1,A,1,1,1,1,1,1,1,d,b\n1,B,1,1,1,1,1,1,1,d,b\n",
            "RoleCsv", "h\nh\n1,A,1,1\n1,B,1,1\n",
            "TipsCsv", "h\nh\n1,A\n1,B\n",
            "AudioCsv", "h\nh\n1,A\n1,B\n",
            "EventCsv", "h\nh\n1,1,T,n,t,a,1,1,p\n1,1,T,n,t,a,1,1,p\n");
        // The second row with a known key stops the load with ArgumentException instead of
        // replacing the first.
        Assert.Throws<ArgumentException>(() => new CMapDataMgr().LoadGameMapDataFile());
        Assert.Throws<ArgumentException>(() => new CBuildingDataMgr().LoadBuidingDataFile());
        Assert.Throws<ArgumentException>(() => new CObjectDataMgr().LoadObjectDataFile());
        Assert.Throws<ArgumentException>(() => new CDailyScheduleDataMgr().LoadDailyScheduleDataFile());
        Assert.Throws<ArgumentException>(() => new CTaskDataMgr().LoadTaskDataFile());
        Assert.Throws<ArgumentException>(() => new CRoleDataMgr().LoadRoleDataFile());
        Assert.Throws<ArgumentException>(() => new CTipsDataMgr().LoadTipsCsvFile());
        Assert.Throws<ArgumentException>(() => new CAudioDataMgr().LoadAudioDataFile());
        Assert.Throws<ArgumentException>(() => new CEventDataMgr().LoadEventDataFile());
    }

    [Fact]
    public void Events_TypeLists_AndRandomDraw()
    {
        // Row 1 (a header) would otherwise fill the coin type.
        Tables("EventCsv", "h\n99,2,H,n,t,a,1,1,p\n"
            + "1,1,Kitten,n,t,a,1,3,p\n2,1,Tour,n,t,a,x,2.5,p\n3,3,Guests,n,t,a,1,5,p\n");
        var mgr = new CEventDataMgr();
        mgr.LoadEventDataFile();
        Assert.True(mgr.GetEventData(2, out CEventData tour));
        // Tour's type cell 1 gives EventType_Random and its reward cell x gives EventReward_None,
        // while 2.5 stays the reward parameter.
        Assert.Equal((EventType_Enum.EventType_Random, "Tour", EventReward_Type.EventReward_None, 2.5f), (tour.Type, tour.EventTilte, tour.RewardType, tour.RewardParam));
        // Once the header is skipped no row has the coin type, and 4 matches no row, so both draws
        // return null.
        Assert.Null(mgr.GetRandomEventDataByType(EventType_Enum.EventType_Coin));
        Assert.Null(mgr.GetRandomEventDataByType((EventType_Enum)4));
        // Guests is the only tourist event, so the draw returns it.
        Assert.Equal(3u, mgr.GetRandomEventDataByType(EventType_Enum.EventType_Tourrist).ID);
        var drawn = new HashSet<uint>();
        // Forty draws over the two random events are expected to return both IDs, 1 and 2.
        for (int i = 0; i < 40; i++)
            drawn.Add(mgr.GetRandomEventDataByType(EventType_Enum.EventType_Random).ID);
        Assert.Equal(new uint[] { 1, 2 }, drawn.OrderBy(i => i));
    }
}
