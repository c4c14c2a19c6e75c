/*
 * Plain data record for a role: its name, diamond price, quality, level, attack, health and their
 * growth rates.
 */
using System.Xml.Serialization;
using UnityEngine;

public class RoleInfo
{
    public string Name;
    public int DiamondPrice;
    public string Quality;
    public int Level;
    public float Atk;
    public float Hp;
    public float AtkGrowth;
    public float HpGrowth;
}
