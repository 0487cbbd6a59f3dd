/*
 * Counts down the level's time limit. At Start it shows NewLevelStatistics.TimeRemaining. Once the
 * race begins, a coroutine checks the remaining time every 0.2 s and updates the display and
 * TimeRemaining only when the shown value changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerCountDown : MonoBehaviour {
    private int _targetTime;
    private int _timeOutput;
    private bool _gameStarted;
    private int _previousOutPut;
    private DynamicNumberVisualizer _numberSystem;
    private float _currentTime;
    private System.TimeSpan _timeSpan;

    private void Start () {
        _targetTime = NewLevelStatistics.Instance.TimeRemaining;
        _numberSystem = GetComponent<DynamicNumberVisualizer>();
        _timeSpan = System.TimeSpan.FromSeconds(_targetTime);
        // Shown as minutes times 100 plus seconds, so 125 s displays as 205.
        _numberSystem.VisualNumber = _timeSpan.Minutes*100+_timeSpan.Seconds;
        MailBox.Instance.GameRaceBegins += StartTimer;
    }

    private void StartTimer() {StartCoroutine(TimeCountingDown());}

    private IEnumerator TimeCountingDown()  {
        var startingTime = Time.timeSinceLevelLoad;
        _currentTime = 0f;
        while (true) {
            // Remaining time comes from the time elapsed since the race began, not from summed
            // waits, so the 0.2 s polling does not drift.
            _currentTime = _targetTime - (Time.timeSinceLevelLoad - startingTime);
            _timeSpan = System.TimeSpan.FromSeconds(_currentTime);
            _timeOutput = _timeSpan.Minutes*100+_timeSpan.Seconds;
            if (_timeOutput != _previousOutPut) {
                // TimeRemaining is truncated to whole seconds.
                NewLevelStatistics.Instance.TimeRemaining = (int)_currentTime;
                ChangeTime();
            }
            _previousOutPut = _timeOutput;
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void ChangeTime() {
        _numberSystem.VisualNumber = _timeOutput;
    }
}
