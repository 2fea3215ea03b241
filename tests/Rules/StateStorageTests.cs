// StateStorage: values saved as XML in PlayerPrefs, read back in this run and after a restart.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Saves values of several types through StateStorage, then reads them back in two passes: first
/// within this run, then after EngineHost.Reset reloads PlayerPrefs from the file. Values beyond
/// the int range, a list, a string, a bool and a list of CFurniture all come back, though the
/// furniture's game object, property dictionary and player ID set come back empty.
/// </summary>
public class StateStorageTests
{
    [Fact]
    public void RoundTrips_InMemory_AndFromTheFile()
    {
        GameRun.Reset(GameRun.NewSaveFolder());
        // The game object, callback, property entry and player ID are filled so the checks below
        // show they are not brought back.
        var bed = new CFurniture { ID = 10100, CurLevel = 2, MaxLevel = 3, FurnitureObject = new GameObject("Bed"), RoleCountAction = n => { } };
        bed.ArticlePropertyDictionary[ArticlePropertyType_Enum.MoneyType] = 1.5f;
        bed.InteractivePalyerIDSet.Add(4);
        var furniture = new List<CFurniture> { bed, new CFurniture { ID = 10200, CurLevel = 0, MaxLevel = 1 } };

        Assert.False(StateStorage.HasKey("coins"));
        // The second save of coins overwrites the first; 9000000000 is beyond the int range, as
        // 4000000000 is for the uint below.
        StateStorage.SaveData<long>("coins", 1L);
        StateStorage.SaveData<long>("coins", 9000000000L);
        StateStorage.SaveData<uint>("diamonds", 4000000000u);
        StateStorage.SaveData("tasks", new List<ushort> { 3, 7 });
        StateStorage.SaveData("time", "2024-05-01 10:30:00");
        StateStorage.SaveData("guide", true);
        StateStorage.SaveData("furniture", furniture);

        for (int run = 0; run < 2; run++)
        {
            if (run == 1)
                EngineHost.Reset();  // a new process: PlayerPrefs come back from the file
            Assert.True(StateStorage.HasKey("coins"));
            Assert.Equal(9000000000L, StateStorage.LoadData<long>("coins"));
            Assert.Equal(4000000000u, StateStorage.LoadData<uint>("diamonds"));
            Assert.Equal(new ushort[] { 3, 7 }, StateStorage.LoadData<List<ushort>>("tasks"));
            Assert.Equal("2024-05-01 10:30:00", StateStorage.LoadData<string>("time"));
            Assert.True(StateStorage.LoadData<bool>("guide"));
            List<CFurniture> back = StateStorage.LoadData<List<CFurniture>>("furniture");
            Assert.Equal(new[] { (10100, 2, 3), (10200, 0, 1) }, back.ConvertAll(f => (f.ID, f.CurLevel, f.MaxLevel)));
            Assert.Null(back[0].FurnitureObject);
            Assert.Empty(back[0].ArticlePropertyDictionary);
            Assert.Empty(back[0].InteractivePalyerIDSet);
        }
    }
}
