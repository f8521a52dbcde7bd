/*
 * Fires the animator's "IsShot" trigger on Awake and again each time ShootCooldown seconds (8 by
 * default) accumulate. Calling Shoot resets the timer, which pushes the next trigger a full
 * cooldown away.
 */
using UnityEngine;

public class ShipBoomAC : MonoBehaviour
{
    private Animator animator;
    public float timer = 0;
    public float ShootCooldown = 8;

    void Awake()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("IsShot");
    }
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= ShootCooldown)
        {
            animator.SetTrigger("IsShot");
            timer = 0;
        }
    }
    public void Shoot()
    {
        timer = 0;
    }
}
