/*
 * Singleton holding the arrow data assets assigned in the Inspector.
 */
using UnityEngine;

using Singleton;

public class ArrowDatabase : Singleton<ArrowDatabase> {
    [SerializeField]
    public ArrowData[] arrow_data;

    private void Start () {

    }

    private void Update () {

    }
}
