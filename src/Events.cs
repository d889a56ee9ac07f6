/*
 * Fires random planet powers at no mana cost. Timer counts time_left down, and at zero it shortens
 * the cycle by 3% and re-arms events. While armed, Update rolls at most once per second through
 * the CooldownEvent coroutine. The first successful roll picks a name from the planet's unlocked
 * powers, runs it through PowerManagement and disarms events until the next cycle, so at most one
 * event fires per cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Events : MonoBehaviour
{

    public List<string> power_available;
    Planete planete;

    public bool events_can_happen;
    bool cooldown_event;

    public float time_event_max = 20;
    public float time_left;

    public AudioSource sonSource;
    
    // Start is called before the first frame update
    void Start()
    {
        planete = GetComponent<Planete>();
        time_left = time_event_max;
        events_can_happen = true;
        cooldown_event = true;
        
        sonSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        Timer();
        if(events_can_happen && cooldown_event){
            EventHappening();
            StartCoroutine(CooldownEvent());
        }

    }

    public void TriggerEvent(){

        // This is the Planete's own list, not a copy, so powers unlocked by checkEtat are picked
        // up at once.
        power_available = planete.powers;
        PowerManagement(RandomPower());
    }

    void PowerManagement(string power){

        // Names must match the strings Planete adds to powers; any other string does nothing.
        switch(power){

            case("Volcan"):
                planete.Volcan(false);
                break;

            case("Eclipse"):
                planete.Eclipse(false);
                break;

            case("Vent Solaire"):
                planete.VentSolaire(false);
                break;

            case("Pluie"):
                planete.Pluie(false);
                break;

            case("Secheresse"):
                planete.Secheresse(false);
                break;

            case("Soleil"):
                planete.Soleil(false);
                break;

            case("Virus"):
                planete.Virus(false);
                break;

            case("Reproduction"):
                planete.Reproduction(false);
                break;

            case("Meteorite"):
                planete.Meteorite(false);
                break;
        }
    }

    public string RandomPower(){
        
        // Random.Range with ints excludes the max, so every index from 0 to Count - 1 can come
        // out; Planete.Start puts three names in the list.
        int index = Random.Range(0, power_available.Count);
        return power_available[index];
    }


    public void EventHappening(){
        // The chance per roll is 1 in (int)time_left: with 10.6 seconds left this is Range(0, 10),
        // one in ten. Under one second left the cast gives 0, Range(0, 0) returns 0, and the event
        // always fires.
        if(Random.Range(0, (int) time_left) == 0){
            TriggerEvent();
            events_can_happen = false;

        }
    }

    /// <summary>
    /// Clearing cooldown_event for one scaled second limits EventHappening to one roll per second
    /// instead of one per frame.
    /// </summary>
    IEnumerator CooldownEvent(){
        cooldown_event = false;
        yield return new WaitForSeconds(1);
        cooldown_event = true;
    }

    void Timer(){
        time_left -= Time.deltaTime;
        if(time_left <= 0){
            // Each cycle is 3% shorter than the last, e.g. 20, 19.4, 18.818 seconds, so events
            // come ever sooner.
            time_event_max *= 0.97f;
            time_left = time_event_max;
            events_can_happen = true;
        }
    }

}
