/*
 * Declares settings that attach a view, initialize, expose music and SFX volumes, and raise events
 * on apply and on each volume change.
 */
using System;
namespace Mars
{
    public interface IGameSettings
    {
        event Action Applied;

        event Action MusicVolumeChanged;

        event Action SFXVolumeChanged;

        void AttachView(IGameSettingsView view);

        void Initialize();

        float MusicVolume { get; }

        float SFXVolume { get; }
    }
}
