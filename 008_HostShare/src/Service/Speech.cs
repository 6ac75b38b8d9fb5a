/*
 * Provides text-to-speech through a single shared Speech instance that wraps a SpeechSynthesizer.
 * The enabled flag lives in configuration, and reading IsReady creates the instance lazily. Speak
 * rebuilds the synthesizer on every call under the instance lock, then speaks asynchronously.
 * Repeated setup failures turn voice off and save that choice.
 */
using System;
using System.Speech.Synthesis;
using NLog;
using System.Runtime.CompilerServices;

namespace HostShare.Service
{
    /// <summary>
    /// One static instance is created lazily while voice is enabled. While it is off the static
    /// members do nothing.
    /// </summary>
    public class Speech : IDisposable
    {
        private SpeechSynthesizer _mSpeechWin = null;
        private readonly object _mLock = new object();
        private static Speech _mInstance = null;
        /// <summary>
        /// A static failure counter shared by all Speak calls; it only grows, and the eleventh
        /// failure disables voice.
        /// </summary>
        private static int _mErrCount = 0;

        /// <summary>
        /// 是否启用语音功能
        /// </summary>
        public static bool IsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ConfigurationManager.Voice;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The new value is saved immediately, so it survives restarts.
                ConfigurationManager.Voice = value;
                ConfigurationManager.Save();

                // Enabling creates the instance if it is missing; disabling only cancels queued
                // and current speech and keeps the instance, so re-enabling reuses it.
                if (value)
                {
                    if (_mInstance == null)
                        _mInstance = new Speech();
                }
                else if (_mInstance != null)
                    _mInstance._mSpeechWin.SpeakAsyncCancelAll();

            }
        }

        public static bool IsReady
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Ready needs an instance, its synthesizer and the saved enabled flag. The instance
                // is made on first use when the saved setting has voice on.
                if (_mInstance == null && IsEnabled)
                    _mInstance = new Speech();
                if (_mInstance == null || _mInstance._mSpeechWin == null)
                    return false;
                return IsEnabled;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Speech()
        {
            _mSpeechWin = new SpeechSynthesizer();
            try
            {
                _mSpeechWin.SelectVoiceByHints(VoiceGender.Female, VoiceAge.Adult, 0,
                    System.Globalization.CultureInfo.GetCultureInfo("zh-cn"));
            }
            finally
            {

            }

            _mSpeechWin.SetOutputToDefaultAudioDevice();    // 设置为windows默认声音输出

            _mSpeechWin.Rate = 1;  // 播报速度(-10至10)
            _mSpeechWin.Volume = 100; // 声音大小(0-100)
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Speak(string text)
        {
            if (!IsReady)
                return;

            lock (_mInstance._mLock)
            {
                // A call made while speech is playing is dropped, not queued: with "A" still
                // speaking, Speak("B") returns and "B" is never heard.
                if (_mInstance._mSpeechWin.State == SynthesizerState.Speaking || text == null)
                    return;

                try
                {
                    // The synthesizer is disposed and rebuilt with the same voice and output
                    // settings each time, so every utterance starts from a fresh object.
                    _mInstance._mSpeechWin.Dispose();
                    _mInstance._mSpeechWin = new SpeechSynthesizer();
                    try
                    {
                        _mInstance._mSpeechWin.SelectVoiceByHints(VoiceGender.Female, VoiceAge.Adult, 0,
                            System.Globalization.CultureInfo.GetCultureInfo("zh-cn"));
                    }
                    finally
                    {

                    }
                    _mInstance._mSpeechWin.SetOutputToDefaultAudioDevice();    // 设置为windows默认声音输出
                    _mInstance._mSpeechWin.Rate = 1;  // 播报速度(-10至10)
                    _mInstance._mSpeechWin.Volume = 100; // 声音大小(0-100)
                }
                catch (Exception ex)
                {
                    // Only setup failures are counted; after ten, the next one sets IsEnabled to
                    // false, which saves the setting and cancels speech.
                    _mErrCount++;
                    if (_mErrCount > 10)
                        IsEnabled = false;
                    LogManager.GetCurrentClassLogger().Error(ex);
                    return;
                }

                // SpeakAsync returns at once, so the lock is held only for setup and not for
                // playback.
                _mInstance._mSpeechWin.SpeakAsync(text);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CancelAll()
        {
            // IsReady may create the instance as a side effect when voice is enabled.
            if (!IsReady)
                return;
            _mInstance._mSpeechWin.SpeakAsyncCancelAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Takes the same lock as Speak, so disposal cannot interleave with a rebuild.
            lock (_mLock)
            {
                _mSpeechWin.Dispose();
            }
        }
    }


}
