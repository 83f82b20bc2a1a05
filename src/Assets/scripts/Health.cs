/*
 * Tracks the player's health, heal charges and death screen, and takes damage from enemies and
 * projectiles through TakeDamage. Each frame it copies PlayerControle.isDashing so that a dash
 * blocks damage, and every hit that lands starts a timed invulnerability window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    public Image HealthBar;
	public Image staminaBar;
	public Image manaBar;
	public Image healBar;
    public float MaxHealth;
    public float health;
    public float getHeal;
    public float stamina;
    public float mana;
    public int healPoints;
    private bool IsDashInvincible;
    private bool isDamageInvulnerable;
    private Rigidbody2D _rigidBody;
    private bool isDashing;

    [SerializeField] private GameObject deathScreen;
    [SerializeField] private int invince;


    void Start()
    {
        deathScreen.SetActive(false);
        _rigidBody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // The heal key only works while charges remain. Each press spends one charge, adds
        // getHeal, and then caps health at MaxHealth.
        if(healPoints > 0)
        {
            if(Input.GetKeyUp(SettingsMenu.Key("Heal", KeyCode.E)))
            {
                healPoints -= 1;
                Healing(getHeal);
            }
            if(health > MaxHealth)
            {
                health = MaxHealth;
            }
        }
        isDashing = GetComponent<PlayerControle>().isDashing;
        DashInvincibility();
    }
    /// <summary>
    /// Damage is ignored during a dash or the post-hit window, but the death check runs whether or
    /// not damage was applied.
    /// </summary>
    public void TakeDamage(float damage)        //какой урон получится перс
    {
        if (!IsDashInvincible && !isDamageInvulnerable)
        {
            health -= damage;
            // The bar fill is health divided by 100, so it reads full at 100 health whatever
            // MaxHealth is; for example, 75 health gives 0.75.
            HealthBar.fillAmount = health / 100;        //Health Ui update
            StartCoroutine(GetInvincibility());

        }
        if (health <= 0)
        {
            deathScreen.SetActive(true);
            Destroy(gameObject);
        }
    }
    public void Healing(float Heal)
    {
        health += Heal;
        HealthBar.fillAmount = health / 100;        //Health Ui update

    }
    void DashInvincibility()
    {
        if (isDashing)
        {
            IsDashInvincible = true;
        }
        else
        {
            IsDashInvincible = false;
        }
    }
    /// <summary>
    /// Blocks further damage for invince seconds after a hit.
    /// </summary>
    IEnumerator GetInvincibility()
    {
        isDamageInvulnerable = true;
        yield return new WaitForSeconds(invince);
        isDamageInvulnerable = false;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("DeathFloor"))
        {
            Destroy(gameObject);
            deathScreen.SetActive(true);
        }
    }
    
}
