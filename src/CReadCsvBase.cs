/*
 * Reads a table from a text asset in an asset bundle: one row per line, cells split on commas,
 * nothing unquoted or trimmed. Rows 0 and 1 are the table's header rows, which the loaders skip.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using XLua;

[Hotfix]
public class CReadCsvBase
{
    /// <summary>
    /// Fills OutList with every line of FileName in the bundle, split on commas. Empty lines at the
    /// end of the file are left out; "1,a\r\n2,b\n\n" gives [1, a] and [2, b].
    /// </summary>
    public static void ReaderCsvDataFromAB(string AssetBundleName, string FileName, out List<string[]> OutList)
    {
        OutList = new List<string[]>();
        AssetBundle CurAssetBundle = AssetBundleManager.GetAssetBundle(AssetBundleName);
        TextAsset CsvText = CurAssetBundle.LoadAsset<TextAsset>(FileName);

        List<string> LineList = new List<string>(Regex.Split(CsvText.text, "\r?\n"));
        // 去掉文件末尾的空行
        while (LineList.Count > 0 && LineList[LineList.Count - 1].Length == 0)
        {
            LineList.RemoveAt(LineList.Count - 1);
        }

        foreach (string Line in LineList)
        {
            OutList.Add(Line.Split(','));
        }
    }
}
