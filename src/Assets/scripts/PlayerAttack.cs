/*
 * Turns the attack input into a melee hit on enemies near attackPos. It keeps a cooldown between
 * hits and a three-step combo counter that it sends to the animator.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public float timeBtwAttack;
    public float startTimeBtwAttack;
    public float comboContTime;
    public float startComboContTime;
    public int combo;
    public Transform attackPos;         //перс атакует\выбор,куда атаковать
	public LayerMask enemy;
	public float attackRange;           //расстояние(где перс),куда атаковать
	public float damage;
    public Animator anim;               //аниматор

    void Update()
    {
        // The combo window only counts down once the cooldown has run out, so it is effectively
        // paused during each cooldown.
        if (timeBtwAttack <= 0)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(SettingsMenu.Key("Attack", KeyCode.Q)))     //атака мышкой 
            {
                // Presses inside the window step combo through 0, 1 and 2, then it wraps to 0; the
                // animator receives 1, 2 and 3.
                if(comboContTime <= 0 || combo > 1)
                {
                    combo = 0;
                }
                else
                {
                    combo ++;
					
				}
                comboContTime = startComboContTime;
                anim.SetInteger("combo", combo + 1);
                anim.SetTrigger("AtackUUU");

                Attack();
                
                
            }
            if(comboContTime >= 0)
            {
                comboContTime -= Time.deltaTime;
            }

        }
        else
        {
            timeBtwAttack -= Time.deltaTime;
        }
    }
    private void OnDrawGizmosSelected()             //для визуализации атаки в unity(увидим какая дистанция)
	{
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(attackPos.position, attackRange);
	}
	private void Attack()
    {
        // Every collider on the enemy layers in range must carry EnemyHealth. The cooldown
        // restarts after each swing even if nothing was hit.
        Collider2D[] enemies = Physics2D.OverlapCircleAll(attackPos.position, attackRange, enemy);
        foreach(Collider2D enemyCollider in enemies)
        {      //масив из колайдеров     забираем компонент healt 
            enemyCollider.GetComponent<EnemyHealth>().TakeDamage(damage);    //наноситим урон объекту,который получил компонент
        }
        timeBtwAttack = startTimeBtwAttack;
    }


}
