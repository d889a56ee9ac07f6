/*
 * Mirrors Planete's indicators and Dieu's mana into sliders each frame and shows controls as
 * stages unlock. Start hides the fauna, flora, humidity and population sliders, through their
 * parent objects, along with the buttons of powers that are not available at stage 1.
 * activeIndicateur reveals each group when Planete.etat reaches the stage at which checkEtat adds
 * those powers. The temperature and atmosphere sliders are never hidden here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    // Start is called before the first frame update
    public Slider slider_temperature;
    public Slider slider_population;
    public Slider slider_atmosphere;
    public Slider slider_plante;
    public Slider slider_humidite;
    public Slider slider_animaux;
    public Slider slider_mana;
    public Button button_pluie;
    public Button button_secheresse;
    public Button button_soleil;
    public Button button_virus;
    public Button button_reproduction;
    public Button button_meteorite;
    
    public Planete planete;
    void Start()
    {   
        
        
        slider_mana.maxValue = GetComponent<Dieu>().manaMax;
        // Overwrites any Inspector value, so Planete must sit on this same object, alongside Dieu.
        planete = GetComponent<Planete>();
        slider_animaux.transform.parent.gameObject.SetActive(false);
        slider_plante.transform.parent.gameObject.SetActive(false);
        slider_humidite.transform.parent.gameObject.SetActive(false);
        slider_population.transform.parent.gameObject.SetActive(false);
        button_pluie.gameObject.SetActive(false);
        button_secheresse.gameObject.SetActive(false);
        button_soleil.gameObject.SetActive(false);
        button_virus.gameObject.SetActive(false);
        button_reproduction.gameObject.SetActive(false);
        button_meteorite.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        slider_temperature.value = planete.temperature;
        slider_population.value = planete.population;
        slider_atmosphere.value = planete.atmosphere;
        slider_plante.value = planete.plante;
        slider_humidite.value = planete.precipitation;
        slider_animaux.value = planete.animaux;
        // Refreshed each frame because checkEtat adds 2 to manaMax per stage, taking it from 10 up
        // to 18.
        slider_mana.maxValue = GetComponent<Dieu>().manaMax;
        slider_mana.value = GetComponent<Dieu>().mana;
        activeIndicateur();

    }

    public void activeIndicateur()
    {
        // Exact == tests are enough: nothing here hides these objects again, and checkEtat raises
        // etat by at most one per frame, so each stage value is seen in at least one Update.
        if(planete.etat == 2)
        {
            slider_humidite.transform.parent.gameObject.SetActive(true);
            button_pluie.gameObject.SetActive(true);
            button_secheresse.gameObject.SetActive(true);
        }

        if(planete.etat == 3)
        {
            slider_plante.transform.parent.gameObject.SetActive(true);
            button_soleil.gameObject.SetActive(true);

        }

        if(planete.etat == 4)
        {
            slider_animaux.transform.parent.gameObject.SetActive(true);
            button_virus.gameObject.SetActive(true);
            button_reproduction.gameObject.SetActive(true);
        }

        if(planete.etat == 5)
        {
            slider_population.transform.parent.gameObject.SetActive(true);
            button_meteorite.gameObject.SetActive(true);
        }
    }
}
