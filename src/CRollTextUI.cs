/*
 * Shows short notices on the prompt layer: each text is a RollText prefab from the UI bundle that
 * rises and is then destroyed, so several notices can be up at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class CRollTextUI
{
    /// <summary>
    /// 飘字上升的距离
    /// </summary>
    private const float RollDistance = 200.0f;
    /// <summary>
    /// 飘字上升的时间
    /// </summary>
    private const float RollTime = 1.5f;

    private static CRollTextUI RollTextUI = null;

    private CRollTextUI()
    {
    }

    public static CRollTextUI Instance
    {
        get
        {
            if (RollTextUI == null)
            {
                RollTextUI = new CRollTextUI();
            }
            return RollTextUI;
        }
    }

    /// <summary>
    /// 添加竖直飘字: the prefab's "Text" child shows the text, which rises RollDistance over
    /// RollTime seconds and is then destroyed.
    /// </summary>
    public void AddVerticalRollText(string RollText)
    {
        AssetBundle UIAsset = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        GameObject RollObject = GameMain.instantiate(UIAsset.LoadAsset<Object>("RollText")) as GameObject;
        RollObject.transform.SetParent(GameMain.PromptUIPointTransform, false);
        RollObject.transform.SetAsLastSibling();
        RollObject.transform.Find("Text").GetComponent<Text>().text = RollText;

        RollObject.transform.DOLocalMoveY(RollObject.transform.localPosition.y + RollDistance, RollTime).OnComplete(() =>
        {
            Object.Destroy(RollObject);
        });
    }
}
