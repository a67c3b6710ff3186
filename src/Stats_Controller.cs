/*
 * Keeps a health value clamped between 0 and maxHealth; unlike Enemy_Stats and Player_Stats,
 * reaching zero triggers nothing here.
 */
using UnityEngine;

public class Stats_Controller : MonoBehaviour
{
    public int currentHealth;
    public int maxHealth;
    public int defense;

    public void updateHealth(int changeValue)
    {
        currentHealth = currentHealth + changeValue;
        if (currentHealth < 0)
        {
            currentHealth = 0;
        }
        else if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }
}
