using UnityEngine;

public class LongDistanceEnemy : MonoBehaviour
{
	public float speed;         //скорость дистанц врага
    public GameObject projectile;          //переменная для переменной
	private Transform target;           //переменная за перс
	public Transform[] moveSpots;//плавное перемещение врагагеймобджекта (хранит в себе массив трансформ с кординатами )

	private float timeBtwShoot;
	public float startTimeBtwShoot;   //вренмя между выстрелами

	private int randomSpot;//наша текущая позиция отоносительно места



	private float timeBtwGo;
	public float startTimeBtwGo;//враг будет как бы двигаться

	private float waitTime;
	public float startWaitTime;

	public float stopDistance;
	public float shootDistance;//расстояние выстрела

	public float projectileDamage;



	[SerializeField] private Animator Anim;
	/// <summary>
	/// Patrol starts with a full wait and a random spot. Random.Range with ints excludes the upper
	/// bound, so moveSpots must not be empty.
	/// </summary>
	void Start()
	{
		waitTime = startWaitTime;//при старте игры ждем
		randomSpot = Random.Range(0, moveSpots.Length);//выбираем рандомную позицию
		target = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Update()
	{
		// Priority order: shoot, then shot cooldown, then the pause before moving, then patrol.
		// Only one of these runs per frame.
		if (Vector2.Distance(transform.position, target.position) < shootDistance && timeBtwShoot <= 0)//если дистанция объекта и перс - выстрелить
		{
			Anim.SetTrigger("AttackBow");
			timeBtwShoot = startTimeBtwShoot;
			// After a shot the enemy stands still for startTimeBtwShoot and then startTimeBtwGo
			// before it moves again.
			waitTime = startWaitTime;
			timeBtwGo = startTimeBtwGo;
		}
		else if (timeBtwShoot > 0)
		{
			timeBtwShoot -= Time.deltaTime;
		}
		else if (timeBtwGo > 0)
		{
			timeBtwGo -= Time.deltaTime;
		}
		else
		{ //мат функция     куда двигаемся   скорость   кадр (удоение)
			transform.position = Vector2.MoveTowards(transform.position, moveSpots[randomSpot].position, speed * Time.deltaTime);
			// Once within 0.5 of the spot, it waits waitTime and then picks a new one. The new
			// spot may be the same one.
			if (Vector2.Distance(transform.position, moveSpots[randomSpot].position) < 0.5f)//если дистанция не < 0,5 то продолжает двигаться
			{
				if (waitTime <= 0)
				{
					randomSpot = Random.Range(0, moveSpots.Length);
					waitTime = startWaitTime;
				}
				else
				{
					waitTime -= Time.deltaTime;
				}
			}

		}
		Flip();
	}
	private void Flip()            //разворот дистан врага
    {
		Vector3 scaler = transform.localScale;    
		// Abs forces the sign, so calling this every frame never toggles the scale back and forth.
		if (target.position.x > transform.position.x)
        {
			scaler.x = Mathf.Abs(scaler.x) * -1;
		}
		else
        {
			scaler.x = Mathf.Abs(scaler.x);       
        }
        transform.localScale = scaler;     
    }
	private void AttackBow()    //стрелять снарядом
    {
		// Spawns with no rotation. The projectile aims itself in its own Start.
		Instantiate(projectile, transform.position, Quaternion.identity);
	}
}
