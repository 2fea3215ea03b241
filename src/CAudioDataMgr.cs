/*
 * Reads the audio table into a dictionary keyed by audio ID and answers lookups by that ID.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class CAudioDataMgr
{
    private readonly Dictionary<uint, CAudioData> AudioDataDictionary = new Dictionary<uint, CAudioData>();

    public void LoadAudioDataFile()
    {
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "AudioCsv.txt", out outList);
        int nLenth = outList.Count;
        CAudioData audioData = null;
        // The first two rows are not read as data; a row whose ID cell does not parse gets ID 0.
        for (int i = 2; i < nLenth; i++)
        {
            // 文本数据转换成实际数据
            audioData = new CAudioData();
            uint.TryParse(outList[i][(int)EAudioAttribute.ID], out audioData.AudioID);
            audioData.AudioName = outList[i][(int)EAudioAttribute.Name];

            // Add throws on a repeated ID, so each ID must appear once in the table.
            AudioDataDictionary.Add(audioData.AudioID, audioData);
        }
    }

    public bool GetAudioData(uint ID, out CAudioData OutAudioData)
    {
        OutAudioData = null;
        if (AudioDataDictionary.ContainsKey(ID))
        {
            OutAudioData = AudioDataDictionary[ID];
            return true;
        }
        return false;
    }
}
