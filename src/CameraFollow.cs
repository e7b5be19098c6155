/*
 * Eases the camera each physics step toward a fixed offset from the launched arrow; it starts
 * following only once StartFollow supplies a target.
 */
using UnityEngine;
using Singleton;

public class CameraFollow : Singleton<CameraFollow> {
    private Transform target;
    [SerializeField]
    private float follow_speed;
    [SerializeField]
    private Vector3 init_offs;
    [SerializeField]
    private Transform back_limit;

    private bool is_following;
    private Vector3 vel = Vector3.zero;

    private void Start () {

    }

    private void FixedUpdate () {
        if (is_following) {
            Follow ();
        }
    }

    public void StartFollow (Transform _target) {
        target = _target;
        is_following = true;
    }

    private void Follow () {
        Vector3 targetPosition = target.position + init_offs;
        if (targetPosition.z < back_limit.position.z) {
        }
        // follow_speed acts as a per-step fraction: 0.1 closes a tenth of the remaining gap each
        // FixedUpdate.
        transform.position = Vector3.Lerp (transform.position, targetPosition, follow_speed);
    }
}
