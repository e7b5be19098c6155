/*
 * Gives a target its score multiplier from its TargetData type at start: Low 2, Avg 3, High 5, and
 * 1 otherwise. It also sets its child sprite from the same data.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    [SerializeField] private TargetData data;
    private int multiplier;

    void Start()
    {
        switch(data.type)
        {
            case TargetData.TargetType.Low:
                multiplier = 2;
                break;

            case TargetData.TargetType.Avg:
                multiplier = 3;
                break;

            case TargetData.TargetType.High:
                multiplier = 5;
                break;

            default:
                multiplier = 1;
                break;
        }

        // set skin
        GetComponentInChildren<SpriteRenderer>().sprite = data.sprite;
    }
    
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider col)
    {
        print("target col" + col.name);
    }

    public int GetMultiplier()
    {
        // Returns 0 if called before Start has set it.
        return multiplier;
    }
}
