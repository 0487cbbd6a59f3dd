/*
 * A super that slows the other characters. Start schedules GenerateClocks after one second.
 * GenerateClocks attaches a clock object to every character whose collider differs from
 * ImmunityToCharacter and records each name in _targets at the same index. Each later enable plays
 * the sound and, after ActivationDelay, turns on the clocks, sends a buff or debuff per target
 * through MailBox and lowers Time.timeScale, then disables itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrixieSuper : BasicSuper {
    public AudioClip TrixieSound;
    public GameObject ClockTimeObject;
    private bool _enabled;
    public List<TrixieSingleClock> Clocks = new List<TrixieSingleClock>();
    public Vector3 AtOffSet = new Vector3(0, 0.5f, 1f);
    public float SlowToAmmount;
    public float SlowForTime;

    public float SlowTimeScaleForLength = 0.7f;
    public float ActivationDelay = 1f;

    private List<string> _targets = new List<string>();

    private void Start() {
        // DisappearAfterTime is static, so the last TrixieSuper to start sets it for every clock.
        TrixieSingleClock.DisappearAfterTime = SlowForTime;
        _enabled = true;
        enabled = false;
        RunMethodMaster.Instance.RunFunctionAfterDelay(1f, GenerateClocks, true);
    }

    private void GenerateClocks() {
        // Clocks are generated only while the list is empty, so a second call adds nothing.
        if (Clocks.Count > 0) {
            return;
        }
        foreach (var characterValue in
            CharacterInformation.Instance.CharacterStatistics.Where(
                values => values.CharacterCollider != ImmunityToCharacter)) {
            _targets.Add(characterValue.CharacterName);
            Clocks.Add(BaseClasses.CreateObjectInherited(
                ClockTimeObject, characterValue.CharacterTransform).GetComponent<TrixieSingleClock>());
            Clocks[Clocks.Count - 1].transform.localPosition = AtOffSet;
        }
    }

    private void OnEnable() {
        if (!_enabled) {
            return;
        }
        AudioGameMaster.PlaySoundEffect(TrixieSound);
        RunMethodMaster.Instance.RunFunctionAfterDelay(ActivationDelay, EnableTheClocks, false);
    }

    private void EnableTheClocks() {
        for (int i = 0; i < Clocks.Count; i++) {
            Clocks[i].enabled = true;
            MailBox.Instance.InvokeCharacterBuffedOrDebuffed(_targets[i], SlowToAmmount, SlowForTime);
            // Slows the whole game to a fifth of normal speed until SetTimeToDefault puts it back
            // to 1 after SlowTimeScaleForLength, unless the game was paused meanwhile.
            Time.timeScale = 0.2f;
            // A reset is scheduled once per clock, so several resets fall due at about the same
            // moment.
            RunMethodMaster.Instance.RunFunctionAfterDelay(SlowTimeScaleForLength, SetTimeToDefault, true);
        }
        enabled = false;
    }

    private static void SetTimeToDefault() {
        if (Time.timeScale > 0f)
            Time.timeScale = 1f;
    }
}
