/*
 * Plain data record for a car: its name, diamond price, quality, level, four combat stats and two
 * growth rates.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CarInfo
{
	public string Name;
	public int DiamondPrice;
    public string Quality;
    public int Level;
    public float Atk;
    public float Def;
    public float Acc;
    public float Dex;
    public float AtkGrowth;
    public float DefGrowth;
}
