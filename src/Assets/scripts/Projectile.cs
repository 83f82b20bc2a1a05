using UnityEngine;

public class Projectile : MonoBehaviour
{

	/// <summary>
	/// Lifetime in seconds.
	/// </summary>
	private float counter = 2f;
	private Rigidbody2D _rigidbody;         //снаряд
	public float speed;
	private Transform player;               //запись траектории полета,Transform(запись траектории) - запись player
	public string collisionTag;
	public float damage;

	void Start()
    {
		_rigidbody = GetComponent<Rigidbody2D>();    //получении rididbody снарядом (fireball or arrow)
		player = GameObject.FindGameObjectWithTag("Player").transform ;      //траектория след = траектория перса в момент выстрела в перс
		Vector3 distance = player.position - transform.position;      //разность между позиции перса и расстояния выстрела
		// Aimed once at spawn, not homing. Speed is fixed whatever the distance.
		_rigidbody.velocity = new Vector2(distance.x, distance.y).normalized * speed;       //направляет к перс с опред скоростью
		// This is the angle of the player-to-projectile vector, which is the flight direction
		// turned 180°.
		float angle = Mathf.Atan2(-distance.y, -distance.x) * Mathf.Rad2Deg;       //знчение угла между 

		transform.rotation = Quaternion.Euler(0, 0, angle);     //направление полета снаряда
	}

    void Update()
    {
		if (counter < 0)
		{
			Destroy(gameObject);            //сброс снаряда
		}
		else
		{
			counter -= Time.deltaTime;      //сброс через 2 секунд
		}
	}
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(collisionTag))     //если взаимодействует с перс то снаряд удаляется
        {
			// Destroy takes effect at end of frame, so the damage call below still runs.
			Destroy(gameObject);       
            other.gameObject.GetComponent<Health>().TakeDamage(damage);         //перс получает урон
        }
        // Ground destroys the projectile even if it never reached the player.
        if (other.CompareTag("Ground"))     //если взаимодействует с ground то destroy наш снаряд
        {
			Destroy(gameObject);
		}
    }
}
