/*
 * Tracks an enemy's health: each hit spawns the damage effect at the enemy's position and lowers
 * health, and health at zero or below fires the animator's Death trigger.
 */
using UnityEngine;


public class EnemyHealth : MonoBehaviour
{
    public float eMaxHealth;
    public float ehealth;
    private Animator animator;
    public GameObject damageTakenEffect;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void TakeDamage(float damage)
    {
        Instantiate(damageTakenEffect, transform.position, Quaternion.identity);
        ehealth -= damage;
        if (ehealth <= 0)
        {
            animator.SetTrigger("Death");
        }
    }
    private void DestroyEnemy()
    {
        Destroy(gameObject);
    }
}
