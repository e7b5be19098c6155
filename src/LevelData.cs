/*
 * Asset giving a level's target distance and its associated arrow data.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "Level Data")]
public class LevelData : ScriptableObject {
    public int target_distance;
    public ArrowData given_arrow_data;
}
