/*
 * Asset pairing an arrow's icon sprite with the prefab it spawns.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "Arrow Data")]
public class ArrowData : ScriptableObject {
    public Sprite icon;
    public GameObject weapon;
}
