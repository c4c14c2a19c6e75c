using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds escort settings and path points. Start and Update do nothing.
/// </summary>
public class Escape : MonoBehaviour
{
	public int escortCount = 5;
	
	public float teamExistTime = 120;
	private List<GameObject> teamList = new List<GameObject>();
	private float teamSpeed = 0.3f;
	
	public Transform startPoint;
	public GameObject prefabEscortTeam;
	
	public List<GameObject> pathPointList = new List<GameObject>();
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
