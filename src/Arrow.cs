/*
 * Flies an arrow by physics. It stays weightless until launched, then falls under gravity with its
 * nose following its velocity while it spins, and takes sideways nudges from player input. On its
 * first trigger contact it stops and reports the hit target's score multiplier.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public event System.Action<float> ArrowLandedEvent;

    private Rigidbody rb;
    private float rotate_speed;
    private bool is_launched, is_landed;

    [SerializeField]
    private float change_dir_speed = 1f;

    private void Awake () {
        Init ();
    }

    private void Start () {

    }

    private void Update () {
        if (is_launched && !is_landed) {
            UpdateFlying ();
        }
    }

    private void Init () {
        rb = GetComponent<Rigidbody> ();
        rb.useGravity = false;

        // Subscribed in Awake, so PlayerControl.Instance must be available when the arrow wakes.
        PlayerControl.Instance.ChangeDirectionEvent += OnChangeDirection;
    }

    private void OnChangeDirection (Vector3 dir) {
        if (is_launched && !is_landed) {
            // Only the input's vertical component is used, turned into a sideways world-X force; Y
            // and Z are zeroed.
            dir.x = dir.y;
            dir.y = dir.z = 0;
            rb.AddForce (dir * change_dir_speed);
        }
    }

    public void GetLaunched (Vector3 force, float _rot_speed) {
        print ("arrow GetLaunched");
        is_launched = true;
        rb.useGravity = true;
        rb.AddForce (force);
        rotate_speed = _rot_speed;
        CameraFollow.Instance.StartFollow (transform);
        transform.parent = null;
    }

    public void SetTransform (Vector3 drot) {
    }

    public void UpdateFlying () {
        Vector3 vel = rb.velocity;
        transform.LookAt (transform.position + vel);
        // LookAt resets the orientation every frame, so the roll applied afterward is an absolute
        // angle of elapsed time times rotate_speed, which gives a steady spin.
        transform.Rotate (0, 0, Time.time * -rotate_speed);
    }

    private void OnTriggerEnter (Collider col) {
        if (!is_landed) {
            print ("arrow col: " + col.name);
            is_landed = true;
            HitObstacle (col);
        }
    }

    private void HitObstacle (Collider col) {
        print ("arrow col");
        float mult = 1f;
        Target target = col.GetComponentInParent<Target> ();
        if (target != null) {
            // Colliders without a Target keep the default multiplier of 1.
            mult = target.GetMultiplier ();
        }

        if (ArrowLandedEvent != null) {
            ArrowLandedEvent.Invoke (mult);
        }

        rb.velocity = Vector3.zero;
        rb.useGravity = false;
    }
}
