/*
 * Aims and fires the arrow. Drag input rotates the bow within yaw and pitch limits, and a hold
 * timer ping-pongs the launch power while pulling the arrow back. A random wobble drifts the arrow
 * root around the aimed rotation until launch. Launch fires only once and only when the power is
 * high enough; it hands force and spin to the arrow and raises ArrowLaunchedEvent. Force and
 * wobble values come from upgrade levels saved in PlayerPrefs and looked up in the upgrades
 * database.
 */
using UnityEngine;

public class BowLauncher : MonoBehaviour {
    public event System.Action<Transform> ArrowLaunchedEvent;

    [Header ("Arrow")]
    [SerializeField]
    private Arrow arrow;
    [SerializeField]
    private Transform arrow_pos;
    [SerializeField]
    private Transform arrow_root;

    [Header ("Launcher Params")]
    private float launch_speed = 500f;
    [SerializeField]
    private float rotate_speed = 100f;
    [SerializeField]
    private float change_dir_speed = 5f;
    [SerializeField]
    private float hor_ang_range = 75f;
    [SerializeField]
    private float ver_ang_max = 75f, ver_ang_min = 0f;
    [SerializeField]
    private float force_range = 2f;
    [SerializeField]
    private float min_launch_speed = 100f;

    [Header ("Random rotattion")]
    private float rand_rot_range = 5f;
    private float rand_rot_speed = 1f;
    private Quaternion quat_cur, quat_tar;

    private Vector3 ver_dir = Vector3.zero, init_arrow_pos;
    private float force_mult = 1f;
    private bool has_launched;

    private void Start () {
        Init ();
    }

    private void Update () {
        if (Input.GetKeyDown (KeyCode.Space)) {
            Launch ();
        }

        if (!has_launched) {
            UpdateRandomRotation ();
        }
    }

    private void Init () {
        PlayerControl.Instance.ChangeDirectionEvent += OnChangeVerDirection;
        PlayerControl.Instance.ParamsSetEvent += OnParamsSet;
        PlayerControl.Instance.ChangeTouchTimeEvent += OnChangeTouchTime;

        int ind_up_force = PlayerPrefs.GetInt ("UpgradeForce", 0);
        int ind_up_aiming = PlayerPrefs.GetInt ("UpgradeAiming", 0);
        InitForceSpeed (ind_up_force);
        InitAiming (ind_up_aiming);

        quat_tar = transform.rotation;
        init_arrow_pos = arrow_root.position;
    }

    public void InitArrow (GameObject _ar) {
        // Replaces the arrow's second child with the new weapon; an arrow with one or no children
        // is left unchanged.
        if (arrow.transform.childCount > 1) {
            Destroy (arrow.transform.GetChild (1).gameObject);
            GameObject weapon = Instantiate (_ar, arrow.transform);
            weapon.transform.localPosition = Vector3.zero;
            weapon.transform.SetAsLastSibling();
        }
    }

    public void InitForceSpeed (int ind_up) {
        UpgradeForce _data = UpgradesDatabase.Instance.upgrades_force [ind_up];
        launch_speed = _data.force;
        print ("new force: " + launch_speed);
    }

    public void InitAiming (int ind_up) {
        UpgradeAiming _data = UpgradesDatabase.Instance.upgrades_aiming [ind_up];
        rand_rot_range = _data.rotate_range;
        rand_rot_speed = _data.rotate_speed;
    }

    private void OnDisable () {

    }

    public void OnChangeVerDirection (Vector3 dir) {
        if (has_launched) return;

        dir *= change_dir_speed;

        Vector3 left_rot = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler (left_rot.x + dir.x, left_rot.y + -dir.y, left_rot.z + dir.z);

        Vector3 eul = transform.rotation.eulerAngles;
        // Euler Y runs from 0 to 360, so right turns past hor_ang_range clamp to it and left turns
        // clamp to 360 minus it; with 75, yaw stays within -75 to 75.
        if (eul.y > hor_ang_range && eul.y < 180) eul.y = hor_ang_range;
        else if (eul.y >= 180 && eul.y < 360 - hor_ang_range) eul.y = 360 - hor_ang_range;

        // Positive X pitches down, so downward pitch is capped at ver_ang_min and upward pitch at
        // ver_ang_max, at most 75 degrees up with the defaults.
        if (eul.x < 180 && eul.x > ver_ang_min) eul.x = ver_ang_min;
        else if (eul.x >= 180 && eul.x <= 360 - ver_ang_max) eul.x = 360 - ver_ang_max;
        transform.rotation = Quaternion.Euler (eul.x, eul.y, eul.z);

        // quat_cur is the aimed rotation that the random wobble centres on.
        quat_cur = transform.rotation;
    }

    private void UpdateRandomRotation () {
        arrow_root.transform.rotation = Quaternion.RotateTowards (arrow_root.transform.rotation, quat_tar, rand_rot_speed * Time.deltaTime);

        float dist_ang = Quaternion.Angle (arrow_root.transform.rotation, quat_tar);
        // A new target within ±rand_rot_range on X and Y around quat_cur is picked when the root
        // comes within 2 degrees of the current target or ends up farther than the range from it.
        if (dist_ang < 2f || dist_ang > rand_rot_range) {
            Vector3 eul = quat_cur.eulerAngles;
            float xeul = Random.Range (-rand_rot_range, rand_rot_range);
            float yeul = Random.Range (-rand_rot_range, rand_rot_range);
            quat_tar = Quaternion.Euler (eul.x + xeul, eul.y + yeul, 0f);
        }
    }

    private void OnChangeTouchTime (float time) {
        if (has_launched) return;

        // PingPong makes power rise and fall during the hold: 0 at the start, 1 after two seconds,
        // 0 again at four; the Lerp from 0 to 1 leaves the value unchanged.
        force_mult = Mathf.Lerp (0, 1, Mathf.PingPong (0.5f * time, 1f));
        UIController.Instance.UpdateLaunchPower (force_mult);

        arrow_root.position = init_arrow_pos - (arrow_root.transform.forward * force_range * force_mult);
    }

    public void OnParamsSet () {
        if (has_launched) return;

        print ("launcher OnParamsSet");
        Launch ();
    }

    public void Launch () {
        if (has_launched) return;

        // For example, with launch_speed 500 and min_launch_speed 100, power below 0.2 does
        // nothing and the bow stays ready for another try.
        if (launch_speed * force_mult >= min_launch_speed) {
            has_launched = true;
            arrow.GetLaunched (arrow.transform.forward * launch_speed * force_mult, rotate_speed * force_mult);
            if (ArrowLaunchedEvent != null) {
                ArrowLaunchedEvent (arrow.transform);
            }
        }
    }
}
