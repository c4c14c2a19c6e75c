// Stand-in for NGUI 3's helpers: NGUITools, NGUIMath and RealTime.
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSource;

	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f);
	}

	// Plays the clip on one shared, engine-wide AudioSource.
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null)
			return null;
		if (!mSource)
		{
			GameObject go = new GameObject();
			go.name = "NGUI Sound";
			Object.DontDestroyOnLoad(go);
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.clip = clip;
		mSource.volume = volume;
		mSource.Play();
		return mSource;
	}

	// The stand-in cameras have no culling mask: the first enabled camera on an active object of that layer.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (GameObject go in GameObject.all)
		{
			Camera cam = go.layer == layer && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
			if (cam && cam.enabled)
				return cam;
		}
		return null;
	}

	// An instance of prefab under parent, on the parent's layer, with its local pose reset.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Unparents a GameObject at once, so its old parent no longer lists it, then destroys it at the end of the frame.
	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go)
			go.transform.parent = null;
		if (obj)
			Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go)
			go.SetActive(state);
	}
}

public static class NGUIMath
{
	// A UV rectangle (0..1, origin bottom-left) to pixels of a width x height texture (origin top-left).
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		float xMin = rect.x * width, xMax = (rect.x + rect.width) * width;
		float yMin = (1f - rect.y - rect.height) * height, yMax = (1f - rect.y) * height;
		if (round)
		{
			xMin = (float)System.Math.Round(xMin); xMax = (float)System.Math.Round(xMax);
			yMin = (float)System.Math.Round(yMin); yMax = (float)System.Math.Round(yMax);
		}
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}

	// Pixels of a width x height texture (origin top-left) to a UV rectangle (0..1, origin bottom-left).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		Rect final = rect;
		if (width != 0 && height != 0)
		{
			final.x = rect.x / width;
			final.y = 1f - (rect.y + rect.height) / height;
			final.width = rect.width / width;
			final.height = rect.height / height;
		}
		return final;
	}
}

public static class RealTime
{
	// The frame's step regardless of Time.timeScale (the game sets timeScale only to 0.5 and 1).
	public static float deltaTime
	{
		get { return Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f; }
	}
}
