/*
 * Asset data for one force upgrade level: its cost and force value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Upgrade Force Data")]
public class UpgradeForce : ScriptableObject
{
    public int cost;

    public float force;
}
