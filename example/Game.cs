// The example's part of the engine: it builds the three scenes as the engine's editor would hold
// them (objects, the scripts on them, their public fields, the prefabs and the controls), runs the
// frames and turns the player's input into clicks and hovers. No game rule is here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>The real seconds of one frame.</summary>
    public const float Frame = 1 / 50f;

    /// <summary>
    /// Keyed by the power's button name. Each build of the Play scene overwrites the entries with
    /// actions bound to that build's Planete and InfoPowers. Entries are never removed, so Hover
    /// also checks that the control is in the running scene.
    /// </summary>
    static readonly Dictionary<string, (Action enter, Action leave)> hovers = new Dictionary<string, (Action, Action)>();

    /// <summary>Registers the scenes and builds the menu.</summary>
    public static void Begin()
    {
        // Makes number formatting and parsing use '.' whatever the machine's settings, so texts
        // such as the slider values in Screen read the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The keys are the build indices that SceneManager.LoadScene takes. The game scripts move
        // between scenes by these numbers.
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Play;
        Engine.scenes[2] = End;
        Engine.Begin(0);
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        // Without a parent the object stays a root of the scene. Buttons made by MakeButton are
        // always roots.
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    static Button MakeButton(string name, Action click)
    {
        Button button = Make(name).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static Slider MakeSlider(string name, GameObject panel)
    {
        Slider slider = Make(name, panel).AddComponent<Slider>();
        // The stub slider clamps its value to 0..maxValue, and maxValue defaults to 1. Raising it
        // to 100 lets the indicator values show unclipped.
        slider.maxValue = 100;
        return slider;
    }

    static void Clip(GameObject g, params (string function, float time)[] events)
    {
        AnimationClip clip = new AnimationClip();
        // The clip keeps its events sorted by time. The engine fires each one once, when the
        // object's played game time reaches it.
        foreach (var e in events) clip.AddEvent(new AnimationEvent { functionName = e.function, time = e.time });
        g.AddComponent<Animation>().clip = clip;
    }

    static GameObject Effect(GameObject g, bool playOnAwake = false)
    {
        // With playOnAwake false, the effect plays only when game code calls Play on it. With
        // true, every instantiated copy starts playing in its Awake.
        g.AddComponent<ParticleSystem>().playOnAwake = playOnAwake;
        return g;
    }

    /// <summary>A power's event: its clip calls the handler of that name, then DestroyEvent.</summary>
    static GameObject EventPrefab(string power)
    {
        // A prefab is held outside the scene, so it gets no Start or Update until a script
        // instantiates it.
        GameObject prefab = Engine.Prefab(power);
        // Volcan and Reproduction carry their particle effect on the event object itself.
        // Meteorite carries its effect on an Impact child.
        if (power == "Volcan" || power == "Reproduction") Effect(prefab);
        prefab.AddComponent<AnimationEvents>();
        if (power == "Meteorite") Effect(Make("Impact", prefab));
        // For Eclipse the handler's event sits on the Shadow child's own clip at 0.5 s, and the
        // root's clip only destroys at 1.5 s. Every other power has both events on one clip. For
        // example, a Volcan copy runs Volcan at 0.5 s of game time and DestroyEvent at 1.5 s.
        if (power == "Eclipse")
        {
            GameObject shadow = Make("Shadow", prefab);
            shadow.AddComponent<AnimationEvents>();
            Clip(shadow, (power, 0.5f));
            Clip(prefab, ("DestroyEvent", 1.5f));
        }
        else Clip(prefab, (power, 0.5f), ("DestroyEvent", 1.5f));
        return prefab;
    }

    static void Menu()
    {
        StartScene menu = Make("Menu").AddComponent<StartScene>();
        MakeButton("Start", menu.StartTheGame);
        MakeButton("Quit", menu.Quitter);
    }

    static void Play()
    {
        GameObject manager = Make("Manager");
        AudioSource music = Make("Music").AddComponent<AudioSource>();
        // The order fixes the indices used below: 0 normal, 1 fire, 2 freeze, 3 dark, 4 water, 5
        // herb.
        Sprite[] sprites = new[] { "normal", "fire", "freeze", "dark", "water", "herb" }.Select(n => new Sprite(n)).ToArray();
        GameObject planet = Make("Planet");
        planet.AddComponent<SpriteRenderer>().sprite = sprites[0];

        Planete planete = manager.AddComponent<Planete>();
        planete.volcan = EventPrefab("Volcan");
        planete.eclipse = EventPrefab("Eclipse");
        planete.vent_solaire = EventPrefab("VentSolaire");
        planete.pluie = EventPrefab("Pluie");
        planete.secheresse = EventPrefab("Secheresse");
        planete.soleil = EventPrefab("Soleil");
        planete.virus = EventPrefab("Virus");
        planete.reproduction = EventPrefab("Reproduction");
        planete.meteorite = EventPrefab("Meteorite");
        manager.AddComponent<Dieu>();
        manager.AddComponent<Events>().sonSource = music;
        manager.AddComponent<Spawn>();
        // This planete field gets the Planet object that carries the sprite, not the Planete
        // component.
        PlaneteState state = manager.AddComponent<PlaneteState>();
        state.planete = planet;
        state.planete_normal = sprites[0];
        state.planete_fire = sprites[1];
        state.planete_freeze = sprites[2];
        state.planete_dark = sprites[3];
        state.planete_water = sprites[4];
        state.planete_herb = sprites[5];

        InfoPowers info = manager.AddComponent<InfoPowers>();
        info.panelInfo = Make("InfoPanel");
        info.text = Make("Info", info.panelInfo).AddComponent<TextMeshProUGUI>();
        // The panel starts hidden, so its text shows only once a hover runs a setInfo method.
        info.panelInfo.SetActive(false);
        Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        // Each name must match a public method of Planete that takes one bool, and a public
        // setInfo method of InfoPowers. If either method is missing, GetMethod gives null and the
        // click or hover throws.
        foreach (string power in new[] { "Volcan", "Eclipse", "VentSolaire", "Pluie", "Secheresse", "Soleil", "Virus", "Reproduction", "Meteorite" })
        {
            // Bound by method name, as the editor binds a button's persistent listeners.
            buttons[power] = MakeButton(power, () => typeof(Planete).GetMethod(power).Invoke(planete, new object[] { true }));
            // Entering runs the power's own info method, for example setInfoVentSolaire. Leaving
            // always runs resetInfo.
            hovers[power] = (() => typeof(InfoPowers).GetMethod("setInfo" + power).Invoke(info, null), info.resetInfo);
        }

        UI ui = manager.AddComponent<UI>();
        // Each indicator slider sits under its own panel, so hiding the panel hides the slider.
        // The mana slider has no panel and is always shown.
        ui.slider_temperature = MakeSlider("Temperature", Make("TemperaturePanel"));
        ui.slider_atmosphere = MakeSlider("Atmosphere", Make("AtmospherePanel"));
        ui.slider_humidite = MakeSlider("Precipitation", Make("PrecipitationPanel"));
        ui.slider_plante = MakeSlider("Flora", Make("FloraPanel"));
        ui.slider_animaux = MakeSlider("Fauna", Make("FaunaPanel"));
        ui.slider_population = MakeSlider("Population", Make("PopulationPanel"));
        ui.slider_mana = MakeSlider("Mana", null);
        // Only these six power buttons are handed to UI. The other three are not given to it.
        ui.button_pluie = buttons["Pluie"];
        ui.button_secheresse = buttons["Secheresse"];
        ui.button_soleil = buttons["Soleil"];
        ui.button_virus = buttons["Virus"];
        ui.button_reproduction = buttons["Reproduction"];
        ui.button_meteorite = buttons["Meteorite"];

        TimeBehavior time = manager.AddComponent<TimeBehavior>();
        time.text_years = Make("Years").AddComponent<TextMeshProUGUI>();
        time.text_time_scale = Make("Speed").AddComponent<TextMeshProUGUI>();
        time.music = music;
        // The accelerate control is a Toggle, not a Button. Click flips it before its listeners
        // run.
        time.button_accelerate = Make("Accelerate").AddComponent<Toggle>();
        time.button_accelerate.onValueChanged.AddListener(time.Accelerate);
        MakeButton("Pause", time.TogglePauseResume);
        MakeButton("x1", time.Accelerate1);
        MakeButton("x2", time.Accelerate2);
        MakeButton("x4", time.Accelerate4);
        MakeButton("Slow", time.Slow);

        GameObject background = Make("Background");
        // ScrollBackground needs a material to scroll. The tests read its "_MainTex" offset back.
        background.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        background.AddComponent<ScrollBackground>();
    }

    static void End()
    {
        // The prefab plays on awake, so each explosion copy that the end scene instantiates plays
        // at once.
        GameObject explosion = Effect(Engine.Prefab("Explosion"), true);
        GameObject planet = Make("Planet");
        planet.AddComponent<SpriteRenderer>().sprite = new Sprite("normal");
        planet.AddComponent<CircleCollider2D>();
        planet.AddComponent<PlanetExplosion>().explosion = explosion;
        // At 2 s of game time the clip calls Explosion on every behaviour of the planet that has
        // that method.
        Clip(planet, ("Explosion", 2f));

        GameObject master = Make("GameMaster");
        master.AddComponent<Spawn>();
        GameMaster gameMaster = master.AddComponent<GameMaster>();
        gameMaster.planete = planet;
        gameMaster.prefab = explosion;
        // At 1 s the clip calls CreateExplosion on each behaviour of GameMaster's object that has
        // it.
        Clip(master, ("CreateExplosion", 1f));
        MakeButton("Retry", master.AddComponent<retryScript>().reloadGame);
    }

    /// <summary>The control of that name in the scene, or why there is none to use.</summary>
    static Component Control(string name, out string why)
    {
        // Only objects carrying a Button or a Toggle count, so a panel or text sharing the name is
        // never taken. With duplicate names, the first in tree order wins.
        GameObject g = Engine.All().FirstOrDefault(o => o.name == name && (o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null));
        // Gives, for example, "no Retry in scene 1" when the scene has no such control, or "Pluie
        // is hidden" when the control or one of its parents is inactive.
        why = g == null ? $"no {name} in scene {Engine.scene}" : g.activeInHierarchy ? null : $"{name} is hidden";
        // When an object carries both, the Button is preferred.
        return why != null ? null : g.GetComponent<Button>() ?? (Component)g.GetComponent<Toggle>();
    }

    /// <summary>Clicks the button or toggle of that name, then runs one frame; returns what stopped it, or null.</summary>
    public static string Click(string name)
    {
        Component control = Control(name, out string why);
        if (control is Toggle toggle)
        {
            // The stub's isOn calls nothing when set, so the click flips it and invokes the
            // listeners itself, as a real click would.
            toggle.isOn = !toggle.isOn;
            toggle.onValueChanged.Invoke();
        }
        else (control as Button)?.onClick.Invoke();
        // When the control is missing or hidden, nothing is invoked, no frame runs, and the reason
        // is returned.
        return why ?? Wait(Frame);
    }

    /// <summary>The pointer enters (or leaves) a power button, then one frame runs.</summary>
    public static string Hover(string name, bool enter = true)
    {
        // A visible control that is not a power button fires nothing here, but one frame still
        // runs.
        if (Control(name, out string why) != null && hovers.TryGetValue(name, out var hover)) (enter ? hover.enter : hover.leave)();
        return why ?? Wait(Frame);
    }

    /// <summary>Runs frames of a fixed length for that many real seconds.</summary>
    public static string Wait(float seconds)
    {
        // The frame count is rounded to the nearest even count on ties: 1 s gives 50 frames, 0.03
        // s gives round(1.5) = 2, and 0.01 s gives round(0.5) = 0. Each frame advances game time
        // by Frame times Time.timeScale. The loop stops early once Application.Quit clears
        // running.
        for (int i = 0; i < Math.Round(seconds / Frame) && Engine.running; i++) Engine.Step(Frame);
        return null;
    }

    /// <summary>The stand-in of the renderer: what the screen shows, in one short block.</summary>
    public static string Screen()
    {
        // Only objects active in the hierarchy are shown, so children of hidden panels are left
        // out.
        List<GameObject> shown = Engine.All().Where(g => g.activeInHierarchy).ToList();
        // Lists the shown objects that have a T, in tree order. A say that returns null drops that
        // object from the line.
        string Each<T>(string separator, Func<GameObject, T, string> say) where T : class =>
            string.Join(separator, shown.Where(g => g.GetComponent<T>() != null).Select(g => say(g, g.GetComponent<T>())).Where(s => s != null));
        // Music reads "on" when any shown AudioSource is playing.
        return $"scene {Engine.scene}, music {(Each<AudioSource>("", (g, a) => a.isPlaying ? "on" : null) == "" ? "off" : "on")}"
            + $"\n  texts: {Each<TextMeshProUGUI>(" | ", (g, t) => string.IsNullOrEmpty(t.text) ? null : t.text.Replace("\n", " "))}"
            + $"\n  sliders: {Each<Slider>(" | ", (g, s) => $"{g.name} {s.value:0.0}/{s.maxValue:0.0}")}"
            + $"\n  toggle: {Each<Toggle>(" ", (g, t) => $"{g.name} {(t.isOn ? "on" : "off")}")}"
            + $"\n  planet: {Each<SpriteRenderer>(" | ", (g, r) => $"{g.name} {r.sprite?.name} alpha {r.color.a:0.0}")}"
            + $"\n  buttons: {Each<Button>(" ", (g, b) => g.name)}"
            + $"\n  effects: {Each<ParticleSystem>(" ", (g, p) => p.isPlaying ? g.name : null)}";
    }
}
