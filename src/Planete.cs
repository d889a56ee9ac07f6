/*
 * Simulates the planet's six indicators and the powers that act on them. Each frame, Update first
 * lets checkEtat raise the stage, then checkLose tests the stage's limits and loads scene 2 on
 * failure, and then the EtatN chain drifts every active indicator according to how far another
 * indicator is from 50. Powers come either from the player, paid with Dieu's mana through
 * canExecute, or from Events at no cost. Both spawn a prefab whose AnimationEvents calls the
 * increase methods, which step values by one unit per TIMER through coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Planete : MonoBehaviour
{
    /// <summary>
    /// Stage 1 to 5; each stage adds one indicator to drift and lose checks, and its powers to the
    /// event pool.
    /// </summary>
    public int etat = 1;
    /// <summary>
    /// Indicators count as balanced between 45 and 55, while Start sets them to 20 or 15, so each
    /// must be raised before a stage can be gained.
    /// </summary>
    public float temperature;
    public float population;
    public float atmosphere;
    public float plante;
    public float precipitation;
    public float animaux;
    Dieu dieu;

    /// <summary>
    /// Names of unlocked powers, read directly by Events; each string must match a case in
    /// Events.PowerManagement.
    /// </summary>
    public List<string> powers;

    public static int score;

    private bool lose;
    /// <summary>
    /// Drift per second per unit of distance from 50: an indicator 30 away moves the indicator that
    /// depends on it by 0.75 per second.
    /// </summary>
    const float INFLUENCE = 0.025f;

    public GameObject planete;


    public GameObject meteorite;

    public GameObject volcan;
    public GameObject vent_solaire;

    public GameObject pluie;
    public GameObject secheresse;

    public GameObject soleil;
    public GameObject virus;

    public GameObject reproduction;
    public GameObject eclipse;

    Spawn spawn;
    /// <summary>
    /// Balance band that checkEtat tests each active indicator against.
    /// </summary>
    public const int INDICATEUR_MIN = 45;
    public const int INDICATEUR_MAX = 55;
    
    /// <summary>
    /// Mana costs of the player-cast powers, paid in canExecute; Dieu.manaMax starts at 10 and
    /// gains 2 per stage.
    /// </summary>
    public const int VOLCAN = 2;
    public const int VENT_SOLAIRE = 2;
    public const int ECLIPSE = 2;
    public const int PLUIE = 3;
    public const int SECHERESSE = 3;
    public const int SOLEIL = 4;
    public const int VIRUS = 5;
    public const int REPRODUCTION = 5;
    public const int METEORITE = 6;
    /// <summary>
    /// Seconds between single-unit steps in the SmoothChange coroutines: a change of 7 takes seven
    /// steps, about 0.56 scaled seconds.
    /// </summary>
    const float TIMER = 0.08f;

    // Start is called before the first frame update
    void Start()
    {       
        temperature = 20;
        atmosphere = 20;
        precipitation = 20;
        plante = 15;
        animaux = 15;
        population = 20;
        dieu = GetComponent<Dieu>();
        // Stage 1 starts with three powers; checkEtat appends the rest as stages are gained.
        powers = new List<string> ();
        powers.Add("Volcan");
        powers.Add("Eclipse");
        powers.Add("Vent Solaire");
        lose = false;
        spawn = GetComponent<Spawn>();
        
    }

    // Update is called once per frame
    void Update()
    {
        // The stage is updated before the loss test, so a newly active indicator is checked in the
        // same frame it becomes active.
        checkEtat();
        checkLose();
        if(etat == 1){
            Etat1(Time.deltaTime);
        }
        else if(etat == 2){
            Etat2(Time.deltaTime);
        }
        else if(etat == 3){
            Etat3(Time.deltaTime);
        }
        else if(etat == 4){
            Etat4(Time.deltaTime);
        }
        else if(etat == 5){
            Etat5(Time.deltaTime);
        }
    }

    public float getValue(float v){
        // Both branches equal v - 50, a signed distance from 50: 20 gives -30 and 70 gives 20.
        return v>50? v-50: -(50-v);
    }

    public void Etat1(float time) {
        // Atmosphere below 50 cools the planet and above 50 warms it: at atmosphere 20,
        // temperature falls by 30 × 0.025 = 0.75 per second.
        temperature += getValue(atmosphere)*INFLUENCE*time;
        

    }
    public void Etat2(float time) {
        // Each stage runs the previous one first, so stage n applies n drifts in a fixed order,
        // and later drifts read values already moved this frame.
        Etat1(time);
        // Subtracted: heat above 50 dries the planet, and heat below 50 raises precipitation.
        precipitation -= getValue(temperature)*INFLUENCE*time;
    }
    public void Etat3(float time) {
        Etat2(time);
        plante += getValue(precipitation)*INFLUENCE*time;
    }
    public void Etat4(float time) {
        Etat3(time);
        animaux += getValue(plante)*INFLUENCE*time;
    }
    public void Etat5(float time){
        Etat4(time);
        population += getValue(animaux)*INFLUENCE*time;
        // Animals above 50 feed population growth and eat into flora by the same amount; below 50
        // they shrink population and let flora rise.
        plante -= getValue(animaux)*INFLUENCE*time;

    }

    /// <summary>
    /// Only one stage is gained per frame; all indicators active so far must lie in the
    /// INDICATEUR_MIN to INDICATEUR_MAX band.
    /// </summary>
    public void checkEtat(){
        if(etat == 1){
            if(temperature >= INDICATEUR_MIN && temperature <=INDICATEUR_MAX && atmosphere >= INDICATEUR_MIN && atmosphere <=INDICATEUR_MAX){
                etat = 2;
                dieu.manaMax+=2;
                powers.Add("Pluie");
                powers.Add("Secheresse");
            }
        }
        else if(etat == 2){
            if(temperature >= INDICATEUR_MIN && temperature <= INDICATEUR_MAX && atmosphere >= INDICATEUR_MIN && atmosphere <=INDICATEUR_MAX && precipitation >=INDICATEUR_MIN && precipitation <=INDICATEUR_MAX){
                etat = 3;
                dieu.manaMax+=2;
                powers.Add("Soleil");
            }
        }
        else if(etat == 3){
            if(temperature >= INDICATEUR_MIN && temperature <= INDICATEUR_MAX && atmosphere >= INDICATEUR_MIN && atmosphere <=INDICATEUR_MAX && precipitation >=INDICATEUR_MIN && precipitation <=INDICATEUR_MAX && plante>=INDICATEUR_MIN && plante <=INDICATEUR_MAX){
                etat = 4;
                dieu.manaMax+=2;
                powers.Add("Virus");
                powers.Add("Reproduction");
            }
        }
        else if(etat == 4){
            if(temperature >= INDICATEUR_MIN && temperature <= INDICATEUR_MAX && atmosphere >= INDICATEUR_MIN && atmosphere <=INDICATEUR_MAX && precipitation >=INDICATEUR_MIN && precipitation <=INDICATEUR_MAX && plante>=INDICATEUR_MIN && plante <=INDICATEUR_MAX && animaux>=INDICATEUR_MIN && animaux <=INDICATEUR_MAX){
                etat = 5;
                dieu.manaMax+=2;
                powers.Add("Meteorite");
            }
        }
    }

    /// <summary>
    /// Atmosphere, temperature and precipitation fail at 0 or 100, while flora, fauna and
    /// population fail only at 0. Each limit applies only from the stage that activates its
    /// indicator.
    /// </summary>
    public void checkLose(){
        if(etat >= 1){
            if(atmosphere <= 0 || atmosphere >= 100 || temperature <= 0 || temperature >= 100){
                lose = true;
            }
        }
        if(etat >=2){
            if(precipitation <= 0 || precipitation >= 100){
                lose = true;
            }
        }
        if(etat >= 3){
            if(plante <= 0)
                lose = true;
        }
        if(etat >= 4){
            if(animaux <= 0)
                lose = true;
        }
        if(etat >= 5){
            if(population <= 0)
                lose = true;
        }
        if(lose){
            // Time.timeScale is global and persists across scene loads, so it is reset here in
            // case TimeBehavior left the game paused or sped up.
            Time.timeScale = 1.0f;
            UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        }
        
    }

    public void increaseTemperature(float n)
    {
        // Each call starts its own coroutine, so overlapping calls run side by side and their
        // steps add up.
        StartCoroutine(SmoothChangeTemperature(n));
    }

    public void increaseAtmosphere(float n)
    {
        StartCoroutine(SmoothChangeAtmosphere(n));
    }

    public void increasePrecipitation(float n)
    {
        // Changes to an indicator that is not active at the current stage are dropped; for
        // example, Pluie's flora gain has no effect before stage 3.
        if(etat >= 2)
        {
            StartCoroutine(SmoothChangePrecipitation(n));
        }
    }

    public void increasePlante(float n)
    {
        if(etat >= 3)
        {
            StartCoroutine(SmoothChangePlante(n));
        }
    }

    public void increaseAnimaux(float n)
    {
        if(etat >= 4)
        {
            StartCoroutine(SmoothChangeAnimaux(n));
        }
    }

    public void increasePopulation(float n)
    {
        if(etat >= 5)
        {
            StartCoroutine(SmoothChangePopulation(n));

        }
    }

    IEnumerator SmoothChangeTemperature(float i)
    {
        // Takes ceil(|i|) steps of one unit: i = -6 gives six steps of -1 with a TIMER wait after
        // each, and i = 2.5 gives three. WaitForSeconds uses scaled time, so a paused game halts
        // the change and acceleration speeds it up.
        float j = 0;
        while (j < Mathf.Abs(i))
        {
            temperature += 1 * Mathf.Sign(i);
            yield return new WaitForSeconds(TIMER);
            j++;
        }
    }

    IEnumerator SmoothChangeAtmosphere(float i)
    {
        float j = 0;
        while (j < Mathf.Abs(i))
        {
            atmosphere += 1 * Mathf.Sign(i);
            yield return new WaitForSeconds(TIMER);
            j++;
        }
    }

    IEnumerator SmoothChangePrecipitation(float i)
    {
        float j = 0;
        while (j < Mathf.Abs(i))
        {
            precipitation += 1 * Mathf.Sign(i);
            yield return new WaitForSeconds(TIMER);
            j++;
        }
    }

    IEnumerator SmoothChangePlante(float i)
    {
        float j = 0;
        while (j < Mathf.Abs(i))
        {
            plante += 1 * Mathf.Sign(i);
            yield return new WaitForSeconds(TIMER);
            j++;
        }
    }

    IEnumerator SmoothChangeAnimaux(float i)
    {
        float j = 0;
        while (j < Mathf.Abs(i))
        {
            animaux += 1 * Mathf.Sign(i);
            yield return new WaitForSeconds(TIMER);
            j++;
        }
    }

    IEnumerator SmoothChangePopulation(float i)
    {
        float j = 0;
        while (j < Mathf.Abs(i))
        {
            population += 1 * Mathf.Sign(i);
            yield return new WaitForSeconds(TIMER);
            j++;
        }
    }


    /// <summary>
    /// A false useMana, as Events passes, always succeeds and costs nothing. Otherwise mana must be
    /// at least need and is then spent; for example, 3 mana cannot pay Soleil's 4 and is left
    /// untouched.
    /// </summary>
    public bool canExecute(float need, bool useMana){
        if(!useMana){
            return true;
        }
        if(dieu.mana >= need){
            dieu.mana -= need;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Max is exclusive: randomInt(0, 3) gives 0, 1 or 2.
    /// </summary>
    public int randomInt(int min, int max){
        return Random.Range(min, max);
    }
    
    /// <summary>
    /// Spawns the power's prefab only if canExecute allows it; the prefab's AnimationEvents applies
    /// the stat changes.
    /// </summary>
    public void Volcan(bool useMana) {
        if(canExecute(VOLCAN, useMana)){
            SpawnPrefabEvents(volcan);
        }
    }

    public void Eclipse(bool useMana) {
        if(canExecute(ECLIPSE, useMana)){
            SpawnPrefabEvents(eclipse);
        }
    }

    public void VentSolaire(bool useMana) {
        if(canExecute(VENT_SOLAIRE, useMana)){
            SpawnPrefabEvents(vent_solaire);
        }
    }

    public void Pluie(bool useMana) {
        if(canExecute(PLUIE, useMana)){
            SpawnPrefabEvents(pluie);
        }
    }

    public void Secheresse(bool useMana) {
        if(canExecute(SECHERESSE, useMana)){
            SpawnPrefabEvents(secheresse);
        }
    }

    public void Soleil(bool useMana) {
        if(canExecute(SOLEIL, useMana)){
            SpawnPrefabEvents(soleil);
        }
    }

    public void Virus(bool useMana) {
        if(canExecute(VIRUS, useMana)){
            SpawnPrefabEvents(virus);
        }
    }

    public void Reproduction(bool useMana) {
        if(canExecute(REPRODUCTION, useMana)){
            SpawnPrefabEvents(reproduction);
        }
    }

    public void Meteorite(bool useMana) {
        if(canExecute(METEORITE, useMana)){
            SpawnPrefabEvents(meteorite);
        }
    }
    public void SpawnPrefabEvents(GameObject go)
    {
        
        GameObject g = Instantiate(go);
        // The prefab must have AnimationEvents on its root; children reach this Planete through
        // that component, as AnimationEvents.Eclipse does.
        g.GetComponent<AnimationEvents>().planete_script = this;

    }
}
