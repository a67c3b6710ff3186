/*
 * Tracks enemy health: negative changes deal damage and positive ones heal, and the result is
 * clamped to 0..maxHealth.
 */
using UnityEngine;

public class Enemy_Stats : MonoBehaviour
{
    #region Health/Defense variables
    public int currentHealth;
    public int maxHealth;
    public int defense;
    #endregion


    Enemy_Controller myController;
    private void Awake()
    {
        myController = GetComponent<Enemy_Controller>();
        currentHealth = maxHealth;
    }

    public void UpdateHealth(int changeValue)
    {
        currentHealth = currentHealth + changeValue;
        // Example: 3 health and a change of -5 gives -2, which is stored as 0, and the enemy is
        // destroyed.
        if(currentHealth <= 0)
        {
            currentHealth = 0;
            myController.Death();
        }
        else if(currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }
}
