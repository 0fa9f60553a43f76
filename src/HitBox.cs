/*
 * Resolves a punch when this hitbox, a child of the attacking Player, touches another Player.
 * Shapes beat each other in a cycle: 0 beats 2, 1 beats 0 and 2 beats 1. Equal shapes only push
 * the target back, and a winning shape damages it. A losing shape does nothing: no animation,
 * sound or effect.
 */
using UnityEngine;

public class HitBox : MonoBehaviour
{

    public Transform hitEffect;

	void Start () {
	}

	void Update () {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            Player targetPlayer = other.GetComponent<Player>();
            // The attacker's Player is read from the parent, whose forward direction is also the
            // push direction in both outcomes.
            Player currentPlayer = transform.parent.GetComponent<Player>();

            if (currentPlayer.CurrentShape == targetPlayer.CurrentShape)
            {
                currentPlayer.Attack();
                // Bounce only pushes, so the target loses no life and is not stunned.
                targetPlayer.Bounce(transform.parent.forward);
                Instantiate(hitEffect, other.transform.position, Quaternion.identity);
            }
            else
            {
                switch (currentPlayer.CurrentShape)
                {
                    case 0:
                        if (targetPlayer.CurrentShape == 2)
                        {
                            currentPlayer.Attack();
                            // TakeDamage stuns the target, removes life and may end the round.
                            targetPlayer.TakeDamage(transform.parent.forward);
                            Instantiate(hitEffect, other.transform.position, Quaternion.identity);
                        }
                        break;
                    case 1:
                        if (targetPlayer.CurrentShape == 0)
                        {
                            currentPlayer.Attack();
                            targetPlayer.TakeDamage(transform.parent.forward);
                            Instantiate(hitEffect, other.transform.position, Quaternion.identity);
                        }
                        break;
                    case 2:
                        if (targetPlayer.CurrentShape == 1)
                        {
                            currentPlayer.Attack();
                            targetPlayer.TakeDamage(transform.parent.forward);
                            Instantiate(hitEffect, other.transform.position, Quaternion.identity);
                        }
                        break;
                }
            }
        }
    }
}
