/*
 * Applies one power's stat changes to the Planete in planete_script. Each public method calls that
 * planete's increase methods, which start gradual coroutines on the Planete rather than changing
 * values at once. Some methods also play a ParticleSystem on this object or on its first child.
 * Planete.SpawnPrefabEvents sets planete_script on the spawned root right after instantiating it,
 * and DestroyEvent removes the object.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{

    public Planete planete_script;

    public void Meteorite(){

        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        planete_script.increaseAtmosphere(7);
        planete_script.increasePlante(-6);
        planete_script.increaseAnimaux(-12);
        planete_script.increasePopulation(-8);

    }

    public void Volcan(){
        GetComponent<ParticleSystem>().Play();
        planete_script.increaseAtmosphere(7);
        planete_script.increaseTemperature(2);

    }

    public void VentSolaire(){
        planete_script.increaseAtmosphere(-10);
        planete_script.increaseTemperature(4);
    }

    public void Pluie(){
        planete_script.increaseTemperature(-2);
        planete_script.increasePrecipitation(10);
        planete_script.increasePlante(5);
    }

    public void Secheresse(){
        planete_script.increasePrecipitation(-8);
        planete_script.increasePlante(-4);
    }


    public void Soleil(){
        planete_script.increaseTemperature(4);
        planete_script.increasePrecipitation(-3);
        planete_script.increasePlante(3);
    }

    public void Virus(){
        planete_script.increaseAnimaux(Random.Range(-5, -15));
    }

    public void Reproduction(){
        GetComponent<ParticleSystem>().Play();
        planete_script.increaseAnimaux(5);
    }

    public void Eclipse(){
        // Only the spawned root's AnimationEvents receives planete_script from
        // Planete.SpawnPrefabEvents, so this copy, on a child object, reads it from its parent
        // before using it.
        planete_script = transform.parent.GetComponent<AnimationEvents>().planete_script;
        planete_script.increaseTemperature(-6);
        planete_script.increasePrecipitation(3);


    }

    public void DestroyEvent()
    {
        Destroy(this.gameObject);
    }
}
