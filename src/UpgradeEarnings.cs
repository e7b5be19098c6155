/*
 * Asset data for one offline earnings level: its cost and the score earned per hour.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Offline Earnings Data")]
public class UpgradeEarnings : ScriptableObject
{
    public int cost;

    public int score_per_hour;
}
