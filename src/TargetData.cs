/*
 * Asset data for a target: its tier type and display sprite.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Target Data")]
public class TargetData : ScriptableObject
{
    public enum TargetType { Low, Avg, High}

    public TargetType type;

    public Sprite sprite;
}
