/*
 * Reads the task table into a dictionary keyed by task ID and answers lookups by that ID.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class CTaskDataMgr
{
    private readonly Dictionary<int, CTaskData> TaskDataDictionary = new Dictionary<int, CTaskData>();

    public void LoadTaskDataFile()
    {
        int nValue = 0;
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "TaskCsv.txt", out outList);
        int nLenth = outList.Count;
        CTaskData taskData = null;
        // Rows 0 and 1 are not loaded as data; number cells that do not parse leave 0.
        for (int i = 2; i < nLenth; i++)
        {
            // 文本数据转换成实际数据
            taskData = new CTaskData();
            int.TryParse(outList[i][(int)ETaskAttri.ID], out taskData.ID);
            taskData.Name = outList[i][(int)ETaskAttri.Name];
            if (int.TryParse(outList[i][(int)ETaskAttri.Type], out nValue))
            {
                taskData.Type = (TaskType_Enum)nValue;
            }
            int.TryParse(outList[i][(int)ETaskAttri.BuildType], out taskData.BuildType);
            int.TryParse(outList[i][(int)ETaskAttri.ObjectID], out taskData.ObjectID);
            int.TryParse(outList[i][(int)ETaskAttri.ObjectParam], out taskData.ObjectParam);
            int.TryParse(outList[i][(int)ETaskAttri.TargetNum], out taskData.TargetNum);
            int.TryParse(outList[i][(int)ETaskAttri.Money], out taskData.Money);
            int.TryParse(outList[i][(int)ETaskAttri.Diamond], out taskData.Diamond);
            taskData.Description = outList[i][(int)ETaskAttri.Description];
            taskData.Briefing = outList[i][(int)ETaskAttri.Briefing];

            // A repeated task ID makes Add throw.
            TaskDataDictionary.Add(taskData.ID, taskData);
        }
    }

    /// <summary>
    /// Returns false and a null record for an unknown task ID, such as 0 or one past the table's
    /// last task.
    /// </summary>
    public bool GetTaskData(int ID, out CTaskData OutTaskData)
    {
        OutTaskData = null;
        if (TaskDataDictionary.ContainsKey(ID))
        {
            OutTaskData = TaskDataDictionary[ID];
            return true;
        }
        return false;
    }
}
