/*
 * Plain data record for a pet: its name, diamond price, quality and two named effects with their
 * values as strings.
 */
using System.Xml.Serialization;
using UnityEngine;

public class PetInfo
{
    public string Name;
    public int DiamondPrice;
    public string Quality;
    public string Effect1;
    public string Effect1Val;
    public string Effect2;
    public string Effect2Val;
}
