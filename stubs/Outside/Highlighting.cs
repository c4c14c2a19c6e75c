// Stand-in for the Highlighting System: HighlightableObject (the outline on a renderer) and
// CompoundObjectController (makes its object's outline flash between two colours).
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
	// The outline colour currently shown.
	public Color highlightColor;
}

// The game sets the fields right after AddComponent, so they are read in Start and Update.
public class CompoundObjectController : MonoBehaviour
{
	public Color flashingStartColor = Color.green;
	public Color flashingEndColor = Color.red;
	public float flashingDelay = 2.5f;
	const float flashingFreq = 2f;

	HighlightableObject ho;
	float lapsed = 0f;

	void Start()
	{
		ho = GetComponent<HighlightableObject>();
		if (!ho)
			ho = gameObject.AddComponent<HighlightableObject>();
		ho.highlightColor = flashingStartColor;
	}

	void Update()
	{
		lapsed += Time.deltaTime;
		if (lapsed < flashingDelay)
			return;
		// Ping-pong between the two colours, flashingFreq times a second.
		float t = (lapsed - flashingDelay) * flashingFreq % 2f;
		t = t > 1f ? 2f - t : t;
		ho.highlightColor = new Color(Mathf.Lerp(flashingStartColor.r, flashingEndColor.r, t), Mathf.Lerp(flashingStartColor.g, flashingEndColor.g, t),
			Mathf.Lerp(flashingStartColor.b, flashingEndColor.b, t), Mathf.Lerp(flashingStartColor.a, flashingEndColor.a, t));
	}
}
