/*
 * Asset data for one aiming upgrade level: its cost, rotation range and rotation speed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Upgrade Aiming Data")]
public class UpgradeAiming : ScriptableObject
{
    public int cost;

    public float rotate_range;

    public float rotate_speed;
}
