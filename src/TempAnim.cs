/*
 * Every 0.2 seconds of running game time, flips the child trail's texture offset between rows 0
 * and 0.5 at x 0.5. A TrailRenderer must sit in the children, since Start takes it from there.
 */
using UnityEngine;

public class TempAnim : MonoBehaviour {
    private float lapsedTime;
    public UnityEngine.TrailRenderer tempMat;
    public int index = 0;
    private float offset = 0.5f;

	// Use this for initialization
	void Start () {
        tempMat = GetComponentInChildren<TrailRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        if (!Global.isRun)
        {
            return;
        }
        lapsedTime += Time.deltaTime;
        if (lapsedTime >= 0.2f)
        {
            lapsedTime -= 0.2f;
            foreach (var material in tempMat.materials)
            {
                index++;
                offset = 0.5f * (index % 2);
                material.SetTextureOffset("_MainTex", new Vector2(0.5f, offset));
            }
        }
	}
}
