// Stand-in for the game's managers (FistVR), not the game's code: GM's statics and its per-frame
// calls into interactive objects, scene events and settings, the player rig, powerups and the
// sound manager's record of what was played.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FistVR
{
    public class GM : MonoBehaviour
    {
        public static FVRPlayerBody CurrentPlayerBody;
        public static FVRSceneSettings CurrentSceneSettings;
        public static FVRMovementManager CurrentMovementManager;

        // The game updates every active interactive object each frame, and each held one with its hand.
        void Update()
        {
            foreach (FVRInteractiveObject o in FindObjectsOfType<FVRInteractiveObject>())
            {
                o.FVRUpdate();
                if (o.IsHeld) o.UpdateInteraction(o.m_hand);
            }
        }
    }

    public class FVRSceneSettings : MonoBehaviour
    {
        public delegate void ShotFired(FVRFireArm firearm);
        public delegate void SosiggunFired(SosigWeapon weapon);
        public delegate void PlayerTookDamage(float percentOfLife);
        public event ShotFired ShotFiredEvent;
        public event SosiggunFired SosiggunFiredEvent;
        public event PlayerTookDamage PlayerTookDamageEvent;
        public bool DoesDamageGetRegistered;
        public readonly List<PowerupType> PowerupsUsed = new List<PowerupType>();

        public void OnShotFired(FVRFireArm firearm) { ShotFiredEvent?.Invoke(firearm); }
        public void OnSosiggunFired(SosigWeapon weapon) { SosiggunFiredEvent?.Invoke(weapon); }
        public void OnPlayerTookDamage(float percentOfLife) { PlayerTookDamageEvent?.Invoke(percentOfLife); }
        public void OnPowerupUse(PowerupType type) { PowerupsUsed.Add(type); }
    }

    public enum PowerupType { Health, Regen, Speed }
    public enum PowerUpIntensity { High, Medium, Low }
    public enum PowerUpDuration { Full, Short, Long }

    public class FVRPlayerBody : MonoBehaviour
    {
        public Transform Head, LeftHand, RightHand;
        public float Health = 100f;
        public int TimesKilled;
        public readonly List<PowerupType> ActivePowers = new List<PowerupType>();

        /// <summary>
        /// Only counts the kill and leaves Health as it is, unlike the game, where this kills the
        /// player.
        /// </summary>
        public void KillPlayer(bool killedSelf) { TimesKilled++; }

        /// <summary>
        /// Records only the type and ignores intensity, duration and the other arguments, unlike
        /// the game, which applies the power.
        /// </summary>
        public void ActivatePower(PowerupType type, PowerUpIntensity intensity, PowerUpDuration duration, bool isPuke, bool isInverted, float durationOverride)
        {
            ActivePowers.Add(type);
        }
    }

    public class FVRMovementManager : MonoBehaviour
    {
        public Transform LeftHand, RightHand;
    }

    [Serializable]
    public class AudioEvent { }

    public enum FVRPooledAudioType { Generic, ImpactSoft, NPCVoice }

    /// <summary>
    /// Nothing is heard in this stub: each call only adds its event to Played, unlike the game's
    /// sound manager, which plays it.
    /// </summary>
    public static class SM
    {
        public static readonly List<AudioEvent> Played = new List<AudioEvent>();
        public static void PlayCoreSound(FVRPooledAudioType type, AudioEvent audioEvent, Vector3 position) { Played.Add(audioEvent); }
        public static void PlayGenericSound(AudioEvent audioEvent, Vector3 position) { Played.Add(audioEvent); }

        public static void PlayCoreSoundDelayedOverrides(FVRPooledAudioType type, AudioEvent audioEvent, Vector3 position, Vector2 volume, Vector2 pitch, float delay)
        {
            Played.Add(audioEvent);
        }
    }
}
