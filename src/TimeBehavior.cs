/*
 * Drives the game clock shown on screen: each frame adds years in proportion to Time.timeScale and
 * shows the current multiplier. Stop saves the scale and pauses both time and music. Every other
 * control first calls CheckStop to restore the saved scale, and the speed controls then set
 * Time.timeScale to current_acceleration.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class TimeBehavior : MonoBehaviour
{
    int max_acceleration = 8;
    float min_acceleration = 0.5f;

    int normal_speed = 1000;

    public TextMeshProUGUI text_years;
    public TextMeshProUGUI text_time_scale;

    public Toggle button_accelerate;

    public AudioSource music;

    public int current_year;
    float last_speed;
    float current_acceleration;
    bool stopped;

    // Start is called before the first frame update
    void Start()
    {
        current_year = 0;
        current_acceleration = 1;
        stopped = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Years are counted per frame, not per second: 1000 per frame at normal speed, 500 at 0.5
        // and none while paused, so the rate also follows the frame rate.
        current_year += (int) (normal_speed*Time.timeScale);
        text_years.text = current_year.ToString() + " years";
        text_time_scale.text = "x" + current_acceleration.ToString();

        // Restarts the music whenever it has ended and the game is not paused.
        if(!stopped && !music.isPlaying){
            music.Play();
        }
    }

    public void Stop(){
        last_speed = Time.timeScale;
        Time.timeScale = 0;
        stopped = true;
        music.Pause();
    }

    public void Resume(){
        // Only restores the saved scale; current_acceleration is left as it was, and Update
        // restarts the music.
        CheckStop();
    }

    public void Accelerate(){
        CheckStop();

        // Cycles 1 to 2 to 4 and back to 2; a slowed 0.5 goes to 2 and 3 to 4. The toggle shows on
        // only at speed 2.
        if(current_acceleration <= 1){
            button_accelerate.isOn = true;
            current_acceleration = 2;
        }
        else if(current_acceleration < 4){
            button_accelerate.isOn = false;
            current_acceleration = 4;
        }
        else if(current_acceleration == 4){
            button_accelerate.isOn = true;
            current_acceleration = 2;   
        }
        ChangeTimeScale();
        
    }

     public void Accelerate1(){
        CheckStop();
        current_acceleration = 1;
        ChangeTimeScale();
    }

    public void Accelerate2(){
        CheckStop();
        current_acceleration = 2;
        ChangeTimeScale();
    }

    public void Accelerate4(){
        CheckStop();
        current_acceleration = 4;
        ChangeTimeScale();
    }

    public void Slow(){
        CheckStop();

        // Steps down one at a time, 4 to 3 to 2 to 1, then to 0.5, where further calls leave it
        // unchanged.
        if(current_acceleration > 1){
            current_acceleration -= 1;
        }
        else if(current_acceleration == 1){
            current_acceleration = min_acceleration;
        }
        ChangeTimeScale();
    }

    /// <summary>
    /// Restoring last_speed matters for Resume; the other callers overwrite it right afterwards
    /// with current_acceleration.
    /// </summary>
    void CheckStop(){
        if(stopped){
            Time.timeScale = last_speed;
            stopped = false;
        }
    }

    void ChangeTimeScale(){
        Time.timeScale = current_acceleration;
    }

    public void TogglePauseResume(){
        if(stopped){
            Resume();
        }
        else{
            Stop();
        }
    }

}
