/*
 * Sets the attached Light's intensity from a curve sampled at the in-game hour, which the game
 * time manager pushes in through a registered callback.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LightManager : MonoBehaviour
{
    public AnimationCurve IntensityCurve;
    private Light CurLight;
    void Start()
    {
        CurLight = this.GetComponent<Light>();
        CGameTimeManger.GameTimeManger.RegisteredUpdateLightActoin(UpdateLightIntensity);

    }

    private void UpdateLightIntensity(float Time)
    {
        if (CurLight == null || IntensityCurve == null)
            return;

        // Hours outside 0–24 are clamped first, so 25.5 samples the curve at 24.
        CurLight.intensity = IntensityCurve.Evaluate(Mathf.Clamp(Time,0,Constants.C_HOUR_PER_DAY));
    }

}
