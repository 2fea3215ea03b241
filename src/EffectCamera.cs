/*
 * Applies one full-screen post effect at a time to the camera image. ShowEffect records the effect
 * and enables the component so Unity calls OnRenderImage, which blits the source through that
 * effect's material. Hide disables the component again.
 */
using UnityEngine;

public class EffectCamera : MonoBehaviour
{
    private enEffectCameraType mCurrEffect;
    Material materialBlack
    {
        get {
            // The material is built on first use and then reused on later frames.
            if (mMaterialBlack==null)
            {
                Shader shader = Shader.Find("FX/BlackTransparent");
                mMaterialBlack = new Material(shader);
            }
            return mMaterialBlack;
        }
    }

    Material materialMotion
    {
        get
        {
            if (mMaterialMotion == null)
            {
                Shader shader = Shader.Find("FX/MotionBlur");
                mMaterialMotion = new Material(shader);
            }
            return mMaterialMotion;
        }
    }

    Material mMaterialBlack;
    Material mMaterialMotion;

    public void ShowEffect(enEffectCameraType _type)
    {
        mCurrEffect = _type;
        enabled = true;
    }

    public void Hide(enEffectCameraType _type)
    {
        // Hiding an effect other than the current one does nothing, so one caller cannot cancel
        // another's effect; passing None hides whatever is showing.
        if (mCurrEffect == _type || _type == enEffectCameraType.None)
        {
            mCurrEffect = enEffectCameraType.None;
            enabled = false;
        }
    }

    void OnRenderImage(RenderTexture sourceTectrue, RenderTexture destTexture)
    {
        switch (mCurrEffect)  
        {
            case enEffectCameraType.Black:
                Graphics.Blit(sourceTectrue, destTexture, materialBlack);
                break;
            case enEffectCameraType.MotionBlur:
                Graphics.Blit(sourceTectrue, destTexture, materialMotion);
                break;
            default:
                break;
        }
    }
}
