/*
 * Deals a fixed damage amount through the Health component of any object that collides with this
 * one and carries the configured tag.
 */
using UnityEngine;

public class CollisionDamage : MonoBehaviour
{
    public float colisionDamage;    
    public string colisionTag;
    
    void Start()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == colisionTag){         //Проигрок получил урон если он колизнул снарядом
            collision.gameObject.GetComponent<Health>().TakeDamage(colisionDamage);
        }
    }
    private void Update()
    {

    }
}
