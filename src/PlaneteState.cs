/*
 * Swaps the planet sprite to match Planete's indicators and crossfades the change. PlaneteForm
 * checks its rules in a fixed priority, so heat at 80 or more shows fire even when other rules
 * also hold. The etat field remembers the sprite in use, so a change happens once rather than
 * every frame. Each change first calls Clone, which copies the planet with its old sprite and
 * fades the copy out over about a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaneteState : MonoBehaviour
{
    // Start is called before the first frame update

    private string etat = "";
    public GameObject planete;
    Planete planete_script;

    SpriteRenderer planete_sprite;

    public Sprite planete_normal;
    public Sprite planete_fire;
    public Sprite planete_freeze;
    public Sprite planete_dark;
    public Sprite planete_water;
    public Sprite planete_herb;

    void Start()
    {
        // Planete is read from this object, while the sprite belongs to the separate planete
        // object.
        planete_script = GetComponent<Planete>(); 
        planete_sprite = planete.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        PlaneteForm();        
    }

    void PlaneteForm()
    {
        if(planete_script.temperature >= 80)
        {
            if(etat != "fire")
            {
                Clone();
                planete_sprite.sprite = planete_fire;
                etat = "fire";
            }
        }

        else if(planete_script.atmosphere >= 80)
        {
            if(etat != "dark")
            {
                Clone();
                planete_sprite.sprite = planete_dark;
                etat = "dark";
            }
        }

        else if(planete_script.atmosphere < 20)
        {
            // Thin and thick atmosphere share the dark sprite, so moving from one to the other
            // keeps etat at dark and changes nothing.
            if(etat != "dark")
            {
                Clone();
                planete_sprite.sprite = planete_dark;
                etat = "dark";
            }
        }

        else if(planete_script.temperature < 20)
        {
            if(etat != "freeze")
            {
                Clone();
                planete_sprite.sprite = planete_freeze;
                etat = "freeze";
            }
        }

        else if(planete_script.plante >= 80)
        {
            if(etat != "herb")
            {
                Clone();
                planete_sprite.sprite = planete_herb;
                etat = "herb";
            }
        }

        else if(planete_script.precipitation >= 80)
        {
            if(etat != "water")
            {
                Clone();
                planete_sprite.sprite = planete_water;
                etat = "water";
            }
        }


        else if(planete_script.temperature < 80 && planete_script.temperature >= 20 && planete_script.atmosphere < 80 && planete_script.population < 80 && planete_script.animaux < 80 && planete_script.plante < 80 && planete_script.precipitation < 80)
        {
            // Reached only when every indicator is below 80 and temperature and atmosphere are not
            // below 20. With population or animaux at 80 or more, no branch matches and the last
            // sprite stays.
            if(etat != "normal")
            {
                Clone();
                planete_sprite.sprite = planete_normal;
                etat = "normal";    
            }
        }


    } 

    void Clone()
    {
        // Cloning before the sprite is replaced keeps the old look on the copy, which then fades
        // over the new one.
        GameObject clone = Instantiate(planete);
        clone.transform.position = new Vector3(clone.transform.position.x, clone.transform.position.y, 0);
        StartCoroutine(SpriteFade(clone));
    }

    IEnumerator SpriteFade(GameObject sprite)
    {
        SpriteRenderer sprite_renderer = sprite.GetComponent<SpriteRenderer>();

        // Alpha drops by 0.1 every 0.1 scaled seconds, about ten steps from full opacity, and the
        // copy is destroyed once alpha reaches 0 or below.
        while(sprite_renderer.color.a > 0)
        {
            Color alpha = sprite_renderer.color;
            alpha.a -= 0.1f;
            sprite_renderer.color = alpha;
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(sprite);

    }
}
