/*
 * Scrolls the renderer's material texture and fades its tint alpha along a curve in repeating
 * cycles. Start derives per-second rates from the durations; each Update advances progress tU and
 * tV by RealTime.deltaTime, clamps them to ±1, writes offset and alpha, then resets finished axes
 * to zero, with an optional pause between cycles.
 */
using UnityEngine;

public class UI_Mesh_TextrueMove : MonoBehaviour
{
    public string colorName = "_TintColor";

    public UISprite uiSprite;
    

    public Vector2 Offset = new Vector2(0.5f, 0.0f);


    public float alphaMaxVal = 0.5f; //Alpha最大值
    public float uDuration = -1.5f;//水平的移动速率
    public float vDuration = 0f;//垂直的移动速率
    public  float delay = 0f;//动画循环播放的间隔时间
    public float CurveOverTime = 1f;

    public AnimationCurve animationCurve = AnimationCurve.Linear(0, 1, 1, 1);
    private Material mat;
    private Color color;
    private Vector2 textureOffset = new Vector2(0, 0);
    float tU = 0;
    float tV = 0;
    float speedU = 0;
    float speedV = 0;

    float mDelay;
    float alpha;

	// Use this for initialization
	void Start () 
    {
        mat = renderer.material;
        mat.renderQueue = 3090;
        color = mat.GetColor(colorName);
        if (uDuration != 0)
        {
            // A uDuration of -1.5 gives a speedU of about -0.667, so tU reaches -1 after 1.5
            // seconds; a zero duration leaves that axis fixed.
            speedU = 1 / uDuration;
        }
        if (vDuration != 0)
        {
            speedV = 1 / vDuration;
        }
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        // While a pause is pending nothing is written, so the last offset and alpha stay as they
        // were.
        if (mDelay > 0)
        {
            mDelay -= RealTime.deltaTime;
            return;
        }
        if (speedU != 0)
        {
            tU = tU + RealTime.deltaTime * speedU;
            if (Mathf.Abs(tU) >= 1)
            {
                tU = Mathf.Clamp(tU, -1, 1);
            }   
            
        }
        if (speedV != 0)
        {
            tV = tV + RealTime.deltaTime * speedV;
            if (Mathf.Abs(tV) >= 1)
            {
                tV = Mathf.Clamp(tV, -1, 1);
            }   
        }

        
        if (speedU != 0 && speedV != 0) 
        {
            // With both axes moving, the pause starts only when both reach the end, and alpha
            // follows the product of both progresses.
            if (Mathf.Abs(tU) >= 1 && Mathf.Abs(tV) >= 1) { mDelay = delay; }
            alpha = animationCurve.Evaluate(Mathf.Abs(tU / CurveOverTime) * Mathf.Abs(tV / CurveOverTime));

        } 
        else 
        {
            // With one axis moving, its end starts the pause and alpha follows its progress alone.
            if (Mathf.Abs(tU) >= 1 || Mathf.Abs(tV) >= 1) { mDelay = delay; }
            if (speedU != 0) { alpha = animationCurve.Evaluate(Mathf.Abs(tU / CurveOverTime)); }
            if (speedV != 0) { alpha = animationCurve.Evaluate(Mathf.Abs(tV / CurveOverTime));  } 
        }
        textureOffset = new Vector2(tU + Offset.x, tV + Offset.y);
        mat.mainTextureOffset = textureOffset;
        
        // Curve output is scaled so alpha tops out at alphaMaxVal, 0.5 by default.
        alpha = alpha * alphaMaxVal;
        mat.SetColor(colorName, new Color(color.r, color.g, color.b, alpha));

        // Resetting after the write means the frame at full travel is drawn before the next cycle
        // starts from zero.
        if (Mathf.Abs(tU) >= 1)
        {
            tU = 0;
        }
        if (Mathf.Abs(tV) >= 1)
        {
            tV = 0;
        }
	}
}
