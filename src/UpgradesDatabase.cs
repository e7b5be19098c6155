/*
 * Holds the force, aiming and earnings upgrade level arrays set in the inspector; the saved
 * upgrade indices index into them. A static flag keeps the first instance across scene loads and
 * destroys later copies.
 */
using UnityEngine;

public class UpgradesDatabase : Singleton<UpgradesDatabase>
{
    static bool spawned = false;

    [SerializeField]
    public UpgradeForce[] upgrades_force;       // arrow force upgrades

    [SerializeField]
    public UpgradeAiming[] upgrades_aiming;     // arrow aiming upgrades

    [SerializeField]
    public UpgradeEarnings[] upgrades_earnings; // offline earnings upgrades

    private void Awake()
    {
        if (!spawned)
        {
            spawned = true;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
