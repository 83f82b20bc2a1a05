using UnityEngine;

/// <summary>
/// Flies at the player when close and off cooldown, otherwise drifts back to where it spawned.
/// Damage comes from the attack circle and from trigger contact.
/// </summary>
public class FlyingEnemy : MonoBehaviour
{
    [SerializeField] private float speed;           //скорость полета
    private Transform target;       //наш перс
    [SerializeField] private float startDistance;   //дистанция начала преследования
    [SerializeField] private Vector2 startPosition;     //начальное положение
    [SerializeField] private string collisionTag;

    [SerializeField] private float damage;              //атака по игроку
    [SerializeField] private float attackRange;

    [SerializeField] private LayerMask layer;     //контакт только с перс
    [SerializeField] private float timeBtwAttack;
    [SerializeField] private float startTimeBtwAttack;  //перерыв между атаками

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        // Replaces the inspector value, so the home point is always the spawn position.
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()      //дистанц между перс и объектом (нашим враг)
    {
        // Chasing needs the cooldown to be over as well, so after an attack the enemy heads home
        // until timeBtwAttack reaches 0.
        if (Vector2.Distance(transform.position, target.position) < startDistance && timeBtwAttack <= 0)
        {     //долетает до перса
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);

        }
        else if (Vector2.Distance(transform.position, startPosition) > 0.5f)
        {     // если между позиций объекта и нахождением 1-ой позиции > 0.5f   возвращается назад
            transform.position = Vector2.MoveTowards(transform.position, startPosition, speed * Time.deltaTime);
        }
        // Attack only fires when the two positions are exactly equal. The cooldown only counts
        // down while they differ.
        if (Vector2.Distance(transform.position, target.position) <= 0)
        {
            if (timeBtwAttack <= 0)
            {
                Attack();
            }
        }
        else
        {
            if (timeBtwAttack > 0)
            {
                timeBtwAttack -= Time.deltaTime;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(collisionTag))
        {         //Проигрок получил урон если он колизнул снарядом
            // The object with collisionTag must have a Health component.
            other.gameObject.GetComponent<Health>().TakeDamage(damage);
        }
    }
    private void OnDrawGizmosSelected()
    {     //радиус атаки
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
    private void Attack()
    {
        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, attackRange, layer);
        foreach (Collider2D enemyCollider in enemies)
        {      //масив из колайдеров     забираем компонент healt 
            enemyCollider.GetComponent<Health>().TakeDamage(damage);    //наноситим урон объекту,который получил компонент
        }
        // Restarting the cooldown also blocks chasing for startTimeBtwAttack seconds.
        timeBtwAttack = startTimeBtwAttack;
    }
}
