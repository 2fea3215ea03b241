/*
 * Reads the tips table into a dictionary keyed by tip ID. A tip's text is either shown as it is
 * or used as a format string filled with the caller's arguments.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class CTipsDataMgr
{
    private readonly Dictionary<uint, TipsData> TipsDataDictionary = new Dictionary<uint, TipsData>();

    public void LoadTipsCsvFile()
    {
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "TipsCsv.txt", out outList);
        int nLenth = outList.Count;
        TipsData tipsData = null;
        // The first two rows are not read as data; a row whose ID cell does not parse gets ID 0.
        for (int i = 2; i < nLenth; i++)
        {
            // 文本数据转换成实际数据
            tipsData = new TipsData();
            uint.TryParse(outList[i][(int)ETipsAttri.ID], out tipsData.TipsID);
            tipsData.TipsText = outList[i][(int)ETipsAttri.TipsText];

            // A repeated tip ID makes Add throw.
            TipsDataDictionary.Add(tipsData.TipsID, tipsData);
        }
    }

    /// <summary>
    /// Returns null for an unknown tip ID.
    /// </summary>
    public TipsData GetTipsData(uint ID)
    {
        TipsData OutTipsData = null;
        TipsDataDictionary.TryGetValue(ID, out OutTipsData);
        return OutTipsData;
    }

    /// <summary>
    /// The tip's text formatted with the arguments, e.g. "{0}/h" with 5 gives "5/h"; an unknown
    /// tip ID gives an empty string.
    /// </summary>
    public string GetTipsText(uint ID, params object[] args)
    {
        TipsData CurTipsData = GetTipsData(ID);
        if (CurTipsData == null)
        {
            return string.Empty;
        }
        return string.Format(CurTipsData.TipsText, args);
    }
}
