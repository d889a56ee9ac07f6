using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's jobs, through the scenes as the example builds them, on the engine's stand-in.</summary>
public class GameTests
{
    /// <summary>
    /// Takes the first object in tree order that matches the name and has a T. First throws when
    /// there is none, which fails the test.
    /// </summary>
    static T Find<T>(string name = null) =>
        Engine.All().Where(g => name == null || g.name == name).Select(g => g.GetComponent<T>()).First(c => c != null);

    static GameObject Named(string name) => Engine.All().FirstOrDefault(g => g.name == name);

    /// <summary>
    /// An event in play is an instantiated power prefab: its name ends in "(Clone)" and it carries
    /// AnimationEvents.
    /// </summary>
    static bool IsEvent(GameObject g) => g.name.EndsWith("(Clone)") && g.GetComponent<AnimationEvents>() != null;

    /// <summary>
    /// The indicator order is temperature, atmosphere, precipitation, flora, fauna, population. The
    /// Balanced indices and the stage checks use the same order.
    /// </summary>
    static void Set(Planete p, params float[] v) =>
        (p.temperature, p.atmosphere, p.precipitation, p.plante, p.animaux, p.population) = (v[0], v[1], v[2], v[3], v[4], v[5]);

    static double Distance(Vector3 a, float x, float y) => System.Math.Sqrt((a.x - x) * (a.x - x) + (a.y - y) * (a.y - y));

    /// <summary>
    /// Gives all six at 50 except one. For example, Balanced(1, 15) is 50, 15, 50, 50, 50, 50.
    /// </summary>
    static float[] Balanced(int index = 0, float value = 50)
    {
        float[] v = Enumerable.Repeat(50f, 6).ToArray();
        v[index] = value;
        return v;
    }

    /// <summary>The game scene after its first frames, with random events held off.</summary>
    static Planete Play()
    {
        Game.Begin();
        // The click invokes the start handler and then runs one frame, and the scene load
        // requested by the handler is built at the start of that frame.
        Game.Click("Start");
        Find<Events>().events_can_happen = false;
        foreach (GameObject e in Engine.All().Where(IsEvent)) UnityEngine.Object.Destroy(e);
        // One more frame lets the queued destroys of any event copies take effect.
        Game.Wait(Game.Frame);
        return Find<Planete>();
    }

    [Fact]
    public void MenuStartsTheGameAndQuits()
    {
        Game.Begin();
        Assert.Equal(0, Engine.scene);
        Game.Click("Start");
        Assert.Equal(1, Engine.scene);
        Game.Begin();
        Game.Click("Quit");
        Assert.False(Engine.running);
    }

    [Fact]
    public void IndicatorsDriftByStageAndShowOnSliders()
    {
        foreach (int etat in new[] { 1, 5 })
        {
            Planete p = Play();
            p.etat = etat;
            // With atmosphere and fauna at 70, one second raises temperature by 0.5 at both
            // stages. Population rises and flora falls by 0.5 only at stage 5.
            Set(p, 50, 70, 50, 50, 70, 50);
            Game.Wait(1);
            Assert.Equal(50.5f, p.temperature, 0.05f);
            Assert.Equal(etat == 5 ? 50.5f : 50, p.population, 0.05f);
            Assert.Equal(etat == 5 ? 49.5f : 50, p.plante, 0.05f);
            Assert.Equal(p.temperature, Find<Slider>("Temperature").value);
            Assert.Equal(p.population, Find<Slider>("Population").value);
        }
    }

    [Fact]
    public void BalancedIndicatorsMoveToTheNextStage()
    {
        Planete p = Play();
        // The panels and buttons that reaching stage etat + 1 reveals, by index etat - 1.
        string[][] shown =
        {
            new[] { "PrecipitationPanel", "Pluie", "Secheresse" }, new[] { "FloraPanel", "Soleil" },
            new[] { "FaunaPanel", "Virus", "Reproduction" }, new[] { "PopulationPanel", "Meteorite" },
        };
        for (int etat = 1; etat < 5; etat++)
        {
            Assert.All(shown[etat - 1], name => Assert.False(Named(name).activeSelf));
            Set(p, Balanced());
            Game.Wait(Game.Frame);
            Assert.Equal(etat + 1, p.etat);
            // The mana maximum grows by 2 per stage, for example 12 on reaching stage 2.
            Assert.Equal(10 + 2 * etat, Find<Dieu>().manaMax);
            Assert.All(shown[etat - 1], name => Assert.True(Named(name).activeSelf));
        }
        // After stage 5 the pool holds all nine powers. Solar wind is spelled "Vent Solaire" here,
        // unlike its button name.
        Assert.Equal(new[] { "Volcan", "Eclipse", "Vent Solaire", "Pluie", "Secheresse", "Soleil", "Virus", "Reproduction", "Meteorite" }, p.powers);
    }

    [Fact]
    public void CheckEtatNeedsEveryActiveIndicatorInTheBand()
    {
        for (int etat = 1; etat < 5; etat++)
            for (int i = 0; i < 6; i++)
                foreach (float value in new[] { 44.9f, 45, 55, 55.1f })
                {
                    Planete p = Play();
                    p.etat = etat;
                    Set(p, Balanced(i, value));
                    p.checkEtat();
                    // Only indicators up to index etat are checked, and the band 45..55 is
                    // inclusive. For example, at stage 2 a flora of 44.9 (index 3) does not hold
                    // the stage, so it moves to 3.
                    bool held = i <= etat && (value < 45 || value > 55);
                    Assert.Equal(held ? etat : etat + 1, p.etat);
                }
    }

    [Fact]
    public void CastingSpendsManaAndTheClipAppliesTheEffect()
    {
        Planete p = Play();
        Dieu dieu = Find<Dieu>();
        Game.Click("Volcan");
        // Casting Volcan takes 2 of the starting 10 mana.
        Assert.Equal(8, dieu.mana, 0.05f);
        Game.Wait(0.5f);
        Assert.True(Find<ParticleSystem>("Volcan(Clone)").isPlaying);
        // At 0.5 s the handler has run and the effect plays, and the atmosphere is still rising.
        // It settles at 27 by the time the copy is destroyed at 1.5 s.
        Assert.InRange(p.atmosphere, 21, 26);
        Game.Wait(1);
        Assert.Equal(27, p.atmosphere);
        Assert.Null(Named("Volcan(Clone)"));

        // Eclipse's handler sits on a child of the event object.
        dieu.mana = 2;
        float temperature = p.temperature;
        Game.Click("Eclipse");
        Assert.Equal(0, dieu.mana, 0.05f);
        Game.Wait(1.5f);
        // One Eclipse lowers the temperature by 6 to 7.5 over 1.5 s, and spends the last 2 mana.
        Assert.InRange(temperature - p.temperature, 6, 7.5f);
        Assert.Null(Named("Eclipse(Clone)"));

        // With 1.9 mana, Vent Solaire neither spawns an event nor spends anything.
        dieu.mana = 1.9f;
        Game.Click("VentSolaire");
        Assert.Null(Named("VentSolaire(Clone)"));
        Assert.Equal(1.9f, dieu.mana, 0.05f);
    }

    [Fact]
    public void ManaRegeneratesUpToItsMaximumOnTheBar()
    {
        Planete p = Play();
        Dieu dieu = Find<Dieu>();
        Slider bar = Find<Slider>("Mana");
        dieu.mana = 5;
        Game.Wait(1);
        // Regeneration adds about 0.3 to 0.4 per second and stops at the maximum, as the second
        // wait shows with 9.95 reaching exactly 10.
        Assert.InRange(dieu.mana, 5.3f, 5.4f);
        Assert.Equal(dieu.mana, bar.value);
        dieu.mana = 9.95f;
        Game.Wait(1);
        Assert.Equal(10, dieu.mana);

        Set(p, Balanced());
        Game.Wait(Game.Frame);
        Assert.Equal(12, bar.maxValue);
        // Reaching stage 2 raises the bar's maximum to 12 without refilling it.
        Assert.Equal(10, bar.value, 0.05f);
    }

    [Fact]
    public void ARandomEventFiresFreeFromThePoolAndTheNextWindowIsShorter()
    {
        Planete p = Play();
        Events events = Find<Events>();
        Game.Wait(1);
        Find<Dieu>().mana = 0;
        events.events_can_happen = true;
        // With the window nearly over, the next frame fires an event. Zero mana shows that random
        // events cost nothing.
        events.time_left = 0.5f;
        Game.Wait(Game.Frame);
        Assert.Single(Engine.All(), IsEvent);
        Assert.False(events.events_can_happen);
        // Running the window out again reopens events, and shrinks the maximum window by 3%: 20 ×
        // 0.97 = 19.4.
        events.time_left = 0.01f;
        Game.Wait(Game.Frame);
        Assert.Equal(20 * 0.97f, events.time_event_max, 0.001f);
        Assert.True(events.events_can_happen);

        // Every power that the stages add to the pool fires its event.
        events.events_can_happen = false;
        // Waiting 2 s lets the first event's copy reach its 1.5 s destroy, so the final count
        // holds only the nine fired below.
        Game.Wait(2);
        Set(p, Balanced());
        // Balanced indicators advance one stage per frame, so four frames take stage 1 to stage 5
        // and fill the pool.
        Game.Wait(4 * Game.Frame);
        List<string> pool = p.powers;
        foreach (string power in pool)
        {
            p.powers = new List<string> { power };
            events.TriggerEvent();
        }
        Assert.Equal(9, Engine.All().Count(IsEvent));
    }

    [Fact]
    public void ThePlanetShowsTheWorstIndicatorAndFadesTheOldLook()
    {
        Planete p = Play();
        SpriteRenderer planet = Find<SpriteRenderer>("Planet");
        // The indicators at the start of play already show the freeze look.
        Assert.Equal("freeze", planet.sprite.name);
        (float[] values, string sprite)[] looks =
        {
            (new float[] { 85, 85, 50, 50, 50, 50 }, "fire"), (Balanced(1, 15), "dark"), (Balanced(0, 15), "freeze"),
            (new float[] { 50, 50, 85, 85, 50, 50 }, "herb"), (Balanced(2, 85), "water"), (Balanced(), "normal"),
        };
        foreach (var look in looks)
        {
            string before = planet.sprite.name;
            Set(p, look.values);
            Game.Wait(Game.Frame);
            Assert.Equal(look.sprite, planet.sprite.name);
            SpriteRenderer old = Engine.All().Last(g => g.name == "Planet(Clone)").GetComponent<SpriteRenderer>();
            // The old look stays on as a Planet copy. It has already faded to 0.9 alpha after one
            // frame.
            Assert.Equal((before, 0.9f), (old.sprite.name, old.color.a));
        }
        Game.Wait(1.2f);
        // Every fading copy is gone within 1.2 s.
        Assert.Null(Named("Planet(Clone)"));
    }

    [Fact]
    public void HoveringAPowerShowsItsTextAndLeavingClearsIt()
    {
        Play();
        TextMeshProUGUI info = Find<TextMeshProUGUI>("Info");
        Game.Hover("VentSolaire");
        Assert.True(info.gameObject.activeInHierarchy);
        Assert.StartsWith("Solar Wind", info.text);
        Game.Hover("VentSolaire", false);
        Assert.False(info.gameObject.activeInHierarchy);
        Assert.Equal("", info.text);
    }

    [Fact]
    public void TimeControlsCountYearsPauseAndChangeSpeed()
    {
        Play();
        TimeBehavior time = Find<TimeBehavior>();
        AudioSource music = Find<AudioSource>();
        int year = time.current_year;
        Game.Wait(1);
        // At x1 one real second adds 50000 years.
        Assert.Equal(year + 50000, time.current_year);
        Game.Click("Pause");
        year = time.current_year;
        Game.Wait(1);
        Assert.Equal((year, 0f, false), (time.current_year, Time.timeScale, music.isPlaying));
        Game.Click("Pause");
        Assert.Equal((1f, true), (Time.timeScale, music.isPlaying));
        // Accelerate cycles 1 to 2 (on), to 4 (off), then back to 2 (on). The fixed speeds leave
        // the toggle on.
        foreach (var (click, speed, on) in new[] { ("Accelerate", 2, true), ("Accelerate", 4, false), ("Accelerate", 2, true), ("x4", 4, true), ("x1", 1, true), ("x2", 2, true) })
        {
            Game.Click(click);
            Assert.Equal(("x" + speed, (float)speed, on), (Find<TextMeshProUGUI>("Speed").text, Time.timeScale, Find<Toggle>().isOn));
        }
    }

    [Fact]
    public void SlowStepsDownToHalfAndPauseRestoresTheSpeed()
    {
        Play();
        Game.Click("x4");
        // Slow steps 4 down to 3, 2, 1 and then 0.5, and stays at 0.5.
        foreach (string speed in new[] { "x3", "x2", "x1", "x0.5", "x0.5" })
        {
            Game.Click("Slow");
            Assert.Equal(speed, Find<TextMeshProUGUI>("Speed").text);
        }
        // Accelerate from a slowed speed goes up: 0.5 to 2, 3 to 4.
        foreach (var (clicks, speed) in new[] { (new string[0], 2f), (new[] { "x4", "Slow" }, 4f) })
        {
            foreach (string click in clicks) Game.Click(click);
            Game.Click("Accelerate");
            Assert.Equal(speed, Time.timeScale);
        }
        // Pausing and resuming restores the speed from before the pause. A speed button pressed
        // while paused resumes play at that speed, with music.
        Game.Click("x4");
        Game.Click("Pause");
        Game.Click("Pause");
        Assert.Equal(4, Time.timeScale);
        Game.Click("Pause");
        Game.Click("x2");
        Assert.Equal(2, Time.timeScale);
        Assert.True(Find<AudioSource>().isPlaying);
    }

    [Fact]
    public void AnIndicatorOutOfRangeEndsTheGame()
    {
        Planete p = Play();
        Game.Click("x4");
        p.temperature = 100;
        // The first frame ends the game and asks for scene 2, and the next frame builds it. The
        // speed is reset to 1.
        Game.Wait(2 * Game.Frame);
        Assert.Equal((2, 1f), (Engine.scene, Time.timeScale));
    }

    [Fact]
    public void OnlyUnlockedIndicatorsLose()
    {
        for (int etat = 1; etat <= 5; etat++)
            for (int i = 0; i < 6; i++)
                foreach (float value in new[] { 0f, 100 })
                {
                    Planete p = Play();
                    p.etat = etat;
                    Set(p, Balanced(i, value));
                    Time.timeScale = 2;
                    p.checkLose();
                    // Only unlocked indicators (index up to etat) can lose. A value of 0 loses for
                    // any of them, but 100 loses only for temperature, atmosphere and
                    // precipitation. A loss shows as timeScale reset from 2 to 1.
                    bool lost = i <= etat && (value == 0 || i < 3);
                    Assert.Equal(lost ? 1 : 2, Time.timeScale);
                }
    }

    [Fact]
    public void ChangesToLockedIndicatorsAreDroppedAndStepsRoundUp()
    {
        Planete p = Play();
        p.etat = 2;
        Set(p, 50, 50, 20, 20, 20, 20);
        // At stage 2, flora is locked, so its change is dropped.
        p.increasePlante(5);
        // The size of a step rounds up: 20 + 2.5 ends near 23, and 50 - 2.5 ends at 47.
        p.increasePrecipitation(2.5f);
        p.increaseAtmosphere(-2.5f);
        Game.Wait(1);
        Assert.Equal(20, p.plante);
        Assert.Equal(23, p.precipitation, 0.1f);
        Assert.Equal(47, p.atmosphere);
    }

    [Fact]
    public void TheEndScenePlanetExplodesAndRetryReturnsToTheMenu()
    {
        Game.Begin();
        // Asking the engine directly builds the end scene at the start of the next frame, without
        // going through play.
        SceneManager.LoadScene(2);
        Game.Wait(1.1f);
        List<GameObject> blasts = Engine.All().Where(g => g.name == "Explosion(Clone)").ToList();
        // The clip's CreateExplosion at 1 s of game time leaves two explosion copies, each within
        // 0.5 of the planet's centre.
        Assert.Equal(2, blasts.Count);
        Assert.All(blasts, b => Assert.InRange(Distance(b.transform.position, 0, 0), 0, 0.5001));
        Game.Wait(1);
        Assert.Null(Named("Planet"));
        // By 2 s the planet is gone, and the last explosion has grown to scale 5.
        Assert.Equal(5, Engine.All().Last(g => g.name == "Explosion(Clone)").transform.localScale.x);
        Game.Click("Retry");
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void TheBackgroundScrollsWithGameTime()
    {
        Play();
        Game.Click("x2");
        Game.Wait(1);
        // The texture offset follows game time, so doubling the speed doubles the scroll.
        Assert.Equal(Time.time, Find<MeshRenderer>().sharedMaterial.GetTextureOffset("_MainTex").x);
    }

    [Fact]
    public void PlayAnnimationPlacesOneEffectInsideTheDiscForTwoSeconds()
    {
        Play();
        // Places one copy of the prefab within radius 2 of (3, 4), and destroys it after 2 s of
        // game time. The copy is still there at 1.9 s and gone by 2.1 s.
        Find<Spawn>().playAnnimation(new Vector2(3, 4), 2, Engine.Prefab("Spark"));
        Assert.InRange(Distance(Named("Spark(Clone)").transform.position, 3, 4), 0, 2.0001);
        Game.Wait(1.9f);
        Assert.NotNull(Named("Spark(Clone)"));
        Game.Wait(0.2f);
        Assert.Null(Named("Spark(Clone)"));
    }
}
