/*
 * Serializable pair of a chest type and an int.
 */
using UnityEngine;

[System.Serializable]
public class CHEST_DATA {
	public CHEST_TYPE chestType;
	public int 	randomValue;
}
