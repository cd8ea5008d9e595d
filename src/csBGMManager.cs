/*
 * Keeps one static background track key and a static enabled flag in front of AudioController.
 * PlayBGM switches tracks but records the new key even while disabled, so ResumePlay can start it
 * later. PauseTimer and CompusionStopBGM both stop the track, but only CompusionStopBGM clears the
 * key. Effects go straight to AudioController and ignore the enabled flag.
 */
using UnityEngine;
using System.Timers;

#region csBGMManager
public class csBGMManager 
{
    #region BGM
    private static string mCurrentPlaySound = string.Empty;
    private static bool mEnable = true;

    #region PlayBGM
    public static void PlayBGM(string _itemKey = "")
    {
        // Asking again for the track that is already playing does not restart it.
        if (mCurrentPlaySound == _itemKey)
        {
            if (AudioController.IsPlaying(mCurrentPlaySound) == true)
            {
                return;
            }
        }

        if (AudioController.IsPlaying(mCurrentPlaySound) == true)
        {
            AudioController.Stop(mCurrentPlaySound);
        }

        // The key is stored before the enabled check, so a track requested during a pause plays
        // once ResumePlay runs.
        mCurrentPlaySound = _itemKey;
        if (mEnable == false)
        {
            return;
        }

        AudioController.Play(mCurrentPlaySound);
    }

    #endregion

    /// <summary>
    /// _time is not used; the call only disables music and stops the current track.
    /// </summary>
    public static void PauseTimer(float _time = 0f)
    {
        mEnable = false;
        AudioController.Stop(mCurrentPlaySound);
    }

    public static void ResumePlay()
    {
        mEnable = true;
        if (mCurrentPlaySound != string.Empty)
        {
            AudioController.Play(mCurrentPlaySound);
        }
    }

    public static void CompusionStopBGM()
    {
        if (AudioController.IsPlaying(mCurrentPlaySound) == true)
        {
            AudioController.Stop(mCurrentPlaySound);
        }

        // Clearing the key stops ResumePlay from restarting this track.
        mCurrentPlaySound = string.Empty;
    }
    #endregion

    public static void PlayEffect(string _itemKey)
    {
        AudioController.Play(_itemKey);
    }

    #region StopEffect
    public static void StopEffect(string _itemkey)
    {
        AudioController.Stop(_itemkey);
    }
    #endregion

    public static string GetCurrentBgmKey()
    {
        return mCurrentPlaySound;
    }
}
#endregion
