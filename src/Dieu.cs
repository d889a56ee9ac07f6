/*
 * Holds the player's mana: Start fills it to manaMax, and each frame it grows by a manaRegen share
 * of itself per second plus 0.1 per second, clamped at manaMax.
 */
using UnityEngine;

public class Dieu : MonoBehaviour
{
    public float manaRegen = 0.05f;
    public float manaMax = 10;
    public float mana;


    void Start()
    {
        mana = manaMax;
    }

    void Update()
    {
        regenMana(Time.deltaTime);
    }

    void regenMana(float time){
        float divmana = manaRegen*time;
        mana  = mana*(1+divmana)+0.1f*time > manaMax ? manaMax : mana*(1+divmana)+0.1f*time;
    }
}
