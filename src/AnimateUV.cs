/*
 * Scrolls the texture of a child LineRenderer that is drawn between two points, stepping its
 * vertical offset through tilesY rows on a fixed schedule while Global.isRun is set. SetLightData
 * places the line and scales its texture to the line's length. Start applies the same placement,
 * so values set before Start are used there, and later calls apply them again.
 */
using UnityEngine;

public class AnimateUV : MonoBehaviour
{
    public UnityEngine.LineRenderer lineRender = null;
    public int tilesX = 1;
    public int tilesY = 1;
    public float cyclesTime = 1f;
    private float stepTime;
    private float lapsedTime;
    public int stepIndex;
    public float tempOfff;
    private float curOffset = 0.2f;
    private Vector3 originPos;
    private Vector3 targetPos;
    private float lightLenght;
    // Use this for initialization
    void Start()
    {
        if (tilesX < 1)
        {
            tilesX = 1;
        }
        if (tilesY < 1)
        {
            tilesY = 1;
        }
        lineRender = GetComponentInChildren<LineRenderer>();
        // One step's duration, for example cyclesTime 1 with 1 by 5 tiles gives 0.2; since Update
        // adds 0.02 per frame whatever the frame time, the offset then steps every 10 frames.
        stepTime = cyclesTime / (tilesX * tilesY);
        if (lineRender)
        {
            lineRender.SetPosition(0, originPos);
            lineRender.SetPosition(1, targetPos);
            foreach (var material in lineRender.materials)
            {
                material.SetTextureScale("_MainTex", new Vector2(lightLenght / 60, 0.2f));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!Global.isRun)
        {
            return;
        }
        if (lineRender)
        {
            lapsedTime += 0.02f;
            if (lapsedTime > stepTime)
            {
                lapsedTime -= stepTime;
                foreach (var material in lineRender.materials)
                {
                    // stepIndex rises once per material, so with several materials each one lands
                    // on a different row in the same step; with tilesY 5 the offsets run 0, 0.2,
                    // 0.4, 0.6, 0.8, then wrap to 0.
                    stepIndex++;
                    curOffset = 0.2f * (stepIndex % tilesY);
                    material.SetTextureOffset("_MainTex", new Vector2(tempOfff, curOffset));
                }
            }
        }
    }

    public void SetTiling(float scaleX, float scaleY)
    {
        if (lineRender)
        {
            foreach (var material in lineRender.materials)
            {
                material.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
            }
        }
    }

    public void SetLightData(float lenth, Vector3 origin, Vector3 target)
    {
        lightLenght = lenth;
        originPos = origin;
        targetPos = target;
        // Copying the origin height keeps the line level. The texture then repeats lenth/60 times
        // along it, for example a length of 120 gives 2 repeats.
        targetPos.y = originPos.y;
        if (lineRender)
        {
            lineRender.SetPosition(0, originPos);
            lineRender.SetPosition(1, targetPos);
            foreach (var material in lineRender.materials)
            {
                material.SetTextureScale("_MainTex", new Vector2(lightLenght / 60, 0.2f));
            }
        }
    }
}
