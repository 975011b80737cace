/*
 * Relays an attack animation event to Enemy, which applies damage through it.
 */
using System;
using UnityEngine;

public class EnemyAttackAnimEvent : MonoBehaviour
{
    public event Action OnEnemyDamage;
    public void AttackEvent()
    {
        Debug.Log("damage");
        OnEnemyDamage?.Invoke();
    }
}
