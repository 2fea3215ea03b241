/*
 * Reads the tutorial table into a list with one CGuideData per row, kept in table order. Empty
 * cells are skipped so those fields keep their defaults.
 */
using System.Collections.Generic;
using XLua;


[Hotfix]
public class CGuideDataMgr
{
    private List<CGuideData> GuideDataList = new List<CGuideData>();

    public void LoadGuideDataFile()
    {
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "Guide.txt", out outList);
        int nLenth = outList.Count;
        CGuideData guideData = null;
        for (int i = 2; i < nLenth; i++)
        {
            // 文本数据转换成实际数据
            guideData = new CGuideData();

            // The empty check keeps defaults such as ShowDirection -1. A non-empty cell that fails
            // to parse still overwrites the field with 0 or false, because TryParse writes the
            // default on failure.
            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.UIEnum]))
                int.TryParse(outList[i][(int)EGuideAttri.UIEnum], out guideData.UIEnum);

            guideData.UIPath = outList[i][(int)EGuideAttri.UIPath];

            // bool.TryParse accepts only true or false, in any letter case.
            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.Transparent]))
                bool.TryParse(outList[i][(int)EGuideAttri.Transparent], out guideData.Transparent);

            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.ShowDirection]))
                int.TryParse(outList[i][(int)EGuideAttri.ShowDirection], out guideData.ShowDirection);

            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.Shape]))
                int.TryParse(outList[i][(int)EGuideAttri.Shape], out guideData.Shape);

            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.ShapeScale]))
                float.TryParse(outList[i][(int)EGuideAttri.ShapeScale], out guideData.ShapeScale);

            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.ScaleTime]))
                float.TryParse(outList[i][(int)EGuideAttri.ScaleTime], out guideData.ScaleTime);

            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.MoveType]))
                int.TryParse(outList[i][(int)EGuideAttri.MoveType], out guideData.MoveType);

            if (!string.IsNullOrEmpty(outList[i][(int)EGuideAttri.MoveTime]))
                float.TryParse(outList[i][(int)EGuideAttri.MoveTime], out guideData.MoveTime);

            // Rows are appended in table order, so a step's list index is its row position minus
            // two.
            GuideDataList.Add(guideData);
        }
    }

    /// <summary>
    /// Hands out the stored list itself, not a copy, so changes made by the caller alter the loaded
    /// data.
    /// </summary>
    public void GetGuideData(out List<CGuideData> OutGuideDataList)
    {
        OutGuideDataList = GuideDataList;
    }
}
