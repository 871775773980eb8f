/*
 * Forcefield device that fades its light and _TintColor alpha in or out when its circuit changes,
 * and enables its collider, renderer and light while powered. Toggle replaces Device.Toggle and
 * skips Trigger. It uses the circuit's new state to choose FadeIn with PowerUp, or FadeOut with
 * PowerDown. Contact damage works through collisions while the collider is enabled.
 */
using UnityEngine;
using System.Collections;

public class Forcefield : Device
{
    // Audio Sources - lots
    public Color fieldColor;
    public bool forcefieldDoesDamage;
    public AudioSource damageSource;
    public AudioSource onAudioSource;
    public AudioSource powerOffAudioSource;
    public AudioSource powerOnAudioSource;
    public float timeToFadeOver = 1.0f;
    public float contactDamageGiven = 10.0f;
    private float fadeInterval;

    private void Awake()
    {
        base.Awake();
        // The material's starting tint seeds fieldColor, and the fades animate its alpha.
        fieldColor = renderer.material.GetColor("_TintColor");
    }

    public override void Toggle()
    {
        if (!IsOn)
        {
            StartCoroutine(FadeOut());
            PowerDown();
        }
        else
        {
            StartCoroutine(FadeIn());
            StartCoroutine(PowerUp());
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!forcefieldDoesDamage)
        {
            return;
        }
        Stats plStats = other.collider.GetComponent<Stats>();
        if (plStats)
        {
            plStats.HealthMod(-contactDamageGiven, true);
            if (damageSource)
            {
                damageSource.Play();
            }
        }
    }

    IEnumerator FadeIn()
    {
        float startTime = Time.time;
        float currTime = 0.0f;
        float currentAlpha = fieldColor.a;
        float currentIntensity = light.intensity;

        // Components turn on before the fade, so the field is visible while it brightens.
        collider.enabled = renderer.enabled = light.enabled = IsOn;

        while (currTime <= 1.0f)
        {
            // Progress runs from 0 to 1. With timeToFadeOver 1 and alpha starting at 0, alpha is
            // 0.5 half a second in. Mathf.Lerp clamps t, so the last pass lands exactly on 1
            // before the loop exits.
            currTime = (Time.time - startTime) / timeToFadeOver;

            fieldColor.a = Mathf.Lerp(currentAlpha, 1.0f, currTime);
            light.intensity = Mathf.Lerp(currentIntensity, 1.0f, currTime);
            renderer.material.SetColor("_TintColor", fieldColor);

            yield return null;
        }
    }

    IEnumerator FadeOut()
    {
        float startTime = Time.time;
        float currTime = 0.0f;
        float currentAlpha = fieldColor.a;
        float currentIntensity = light.intensity;

        while (currTime <= 1.0f)
        {
            currTime = (Time.time - startTime) / timeToFadeOver;

            fieldColor.a = Mathf.Lerp(currentAlpha, 0.0f, currTime);
            light.intensity = Mathf.Lerp(currentIntensity, 0.0f, currTime);
            renderer.material.SetColor("_TintColor", fieldColor);

            yield return null;
        }

        // Components turn off only after the fade, so the field stays visible and solid while it
        // dims.
        collider.enabled = renderer.enabled = light.enabled = IsOn;
    }

    protected override void UpdateAppearance()
    {
        // Runs from PairNode, not from Toggle, and sets the field to the circuit's state at once
        // with no fade. The alpha stored here is where the next fade starts.
        collider.enabled = renderer.enabled = light.enabled = IsOn;

        float intensity = IsOn ? 1 : 0;
        light.intensity = intensity;
        fieldColor.a = intensity;
    }

    IEnumerator PowerUp()
    {
        if (powerOnAudioSource)
        {
            float powerOnLength = powerOnAudioSource.clip.length;
            powerOnAudioSource.Play();
            if (powerOnLength > 0.0f)
            {
                // The hum waits until the power-on clip ends; a clip of zero length skips the
                // wait.
                yield return new WaitForSeconds(powerOnLength);
            }
        }
        if (onAudioSource)
        {
            onAudioSource.Play();
        }
    }

    private void PowerDown()
    {
        if (onAudioSource)
        {
            onAudioSource.Stop();
        }
        if (powerOffAudioSource)
        {
            powerOffAudioSource.Play();
        }
    }
}
