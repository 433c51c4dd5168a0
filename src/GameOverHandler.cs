/*
 * Runs the game-over screen. It shows the stored high score, opens the store page, and counts the
 * high-score label up with fireworks before running a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverHandler : MonoBehaviour {
	public static GameOverHandler Instance;
    public ParticleSystem fireworks;
    public Text highScore;

    private void Awake()
    {
        Instance = this;
    }

    public void UpdateUIHighScore()
    {
        highScore.text = PlayerPrefs.GetInt("HighScore").ToString();
    }

    public void Btn_Rate()
    {
        Application.OpenURL("market://details?id=com.en.furious.race.car");
    }

    public IEnumerator EffecHighScore(int from, int to, Action a)
    {
        int step;

        // Below 200 the label counts by 5; from 200 up the step is to/35, about 35 frames, so to
        // 700 gives step 20. The count can pass to, and the callback then sets the final text.
        if(to<200)
        {
            step = 5;
        }
        else
        {
            step = to / 35;
        }

        

        Debug.Log(step);
        fireworks.Play();
        while(from<to)
        {
            from += step;
            yield return new WaitForSeconds(0);
            highScore.text = from.ToString();
        }

        if (a != null)
            a();
    }

}
