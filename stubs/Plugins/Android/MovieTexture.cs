// Stand-in for the phone's video decoder plugin (Java class com.tencent.vrmovie.MovieTexture),
// reached through AndroidJavaObject. A clip is only a clock: nothing is decoded. The state is brought
// up to Time.realtimeSinceStartup whenever a method is called; events go back by UnitySendMessage.
using System;
using UnityEngine;
using com.unity3d.player;

namespace com.tencent.vrmovie
{
    public class MovieTexture
    {
        // The int values of the app's MediaPlayerState.
        private const int NOT_READY = 0, READY = 1, PLAYING = 2, PAUSED = 3, STOPPED = 4, END = 5, ERROR = 6;
        private const float PrepareSeconds = 0.5f, BufferSeconds = 0.5f;

        private int mState = NOT_READY;
        private bool mPreparing;
        private float mReadyAt;
        private bool mBuffering;
        private bool mLooping;
        private int mDuration;
        private int mPosition;
        // While playing, the position is mBasePos plus the time since mBaseTime (later while buffering).
        private int mBasePos;
        private float mBaseTime;
        private int mError;
        private int mErrorExtra;

        private bool Prepared
        {
            get { return mState != NOT_READY && mState != ERROR; }
        }

        private void Advance()
        {
            float now = Time.realtimeSinceStartup;
            if (mPreparing && now >= mReadyAt)
            {
                mPreparing = false;
                mState = READY;
            }
            if (mState != PLAYING || now < mBaseTime)
            {
                return;
            }
            StopBuffering();
            mPosition = mBasePos + (int)((now - mBaseTime) * 1000.0);
            if (mPosition < mDuration)
            {
                return;
            }
            if (mLooping)
            {
                StartAt(mPosition % mDuration, now);
            }
            else
            {
                mPosition = mDuration;
                mState = END;
                UnityPlayer.UnitySendMessage("AppMain", "Video_Completion", "");
            }
        }

        private void StartAt(int position, float time)
        {
            mBasePos = mPosition = position;
            mBaseTime = time;
        }

        private void StopBuffering()
        {
            if (mBuffering)
            {
                mBuffering = false;
                UnityPlayer.UnitySendMessage("AppMain", "Video_buffering", "0");
            }
        }

        public bool Load(string name, int seek, int type)
        {
            Reset();
            mError = mErrorExtra = 0;
            if (string.IsNullOrEmpty(name))
            {
                mState = ERROR;
                mError = 1;
                mErrorExtra = -1004;
                return false;
            }
            int duration;
            mDuration = int.TryParse(Environment.GetEnvironmentVariable("MOVIE_DURATION_MS"), out duration) ? duration : 60000;
            mPosition = seek;
            mPreparing = true;
            mReadyAt = Time.realtimeSinceStartup + PrepareSeconds;
            return true;
        }

        public void UnLoad()
        {
            Reset();
            mDuration = 0;
        }

        public void Reset()
        {
            Advance();
            StopBuffering();
            mState = NOT_READY;
            mPreparing = false;
            mPosition = 0;
        }

        public void Destroy()
        {
            UnLoad();
        }

        public void Play(int seek)
        {
            Advance();
            if (mState == READY || mState == PAUSED || mState == STOPPED || mState == END)
            {
                mState = PLAYING;
                mBuffering = true;
                UnityPlayer.UnitySendMessage("AppMain", "Video_buffering", "1");
                StartAt(Math.Clamp(seek, 0, mDuration), Time.realtimeSinceStartup + BufferSeconds);
            }
        }

        public void RePlay()
        {
            Advance();
            if (mState == PAUSED)
            {
                mState = PLAYING;
                StartAt(mPosition, Time.realtimeSinceStartup);
            }
        }

        public void Pause()
        {
            Advance();
            if (mState == PLAYING)
            {
                StopBuffering();
                mState = PAUSED;
            }
        }

        public void SetSeekPosition(int ms)
        {
            Advance();
            int position = Math.Clamp(ms, 0, mDuration);
            if (mState == PLAYING)
            {
                // While buffering the clock start stays where it is.
                StartAt(position, Math.Max(Time.realtimeSinceStartup, mBaseTime));
            }
            else
            {
                mPosition = position;
            }
        }

        // Reads, each first bringing the state up to the clock. The size is the decoded frame's
        // once the clip is prepared.
        public int GetSeekPosition() { Advance(); return mPosition; }
        public int GetCurrentSeekPercent() { Advance(); return mDuration > 0 ? (int)(mPosition * 100L / mDuration) : 0; }
        public int GetDuration() { Advance(); return mDuration; }
        public int GetStatus() { Advance(); return mState; }
        public int GetVideoWidth() { Advance(); return Prepared ? 1280 : 0; }
        public int GetVideoHeight() { Advance(); return Prepared ? 720 : 0; }
        public bool IsUpdateFrame() { Advance(); return mState == PLAYING; }
        public int GetBufferPercent() { Advance(); return Prepared ? 100 : 0; }
        public int GetError() { Advance(); return mError; }
        public int GetErrorExtra() { Advance(); return mErrorExtra; }

        public void SetLooping(bool looping)
        {
            Advance();
            mLooping = looping;
        }

        // Texture, window, volume and activity: nothing to draw into or play through here.
        public void UpdateVideoTexture() { Advance(); }
        public void SetUnityTexture(int id) { Advance(); }
        public void SetWindowSize() { Advance(); }
        public void SetVolume(float volume) { Advance(); }
        public void SetUnityActivity(object activity) { Advance(); }

        /// <summary>
        /// Hands the launch intent's data, once, to the named method of the ModuleMgr object.
        /// </summary>
        public void ParseIntent(object activity, string method)
        {
            Advance();
            android.app.Activity act = (android.app.Activity)activity;
            if (!string.IsNullOrEmpty(act.intentData))
            {
                UnityPlayer.UnitySendMessage("ModuleMgr", method, act.intentData);
                act.intentData = null;
            }
        }
    }
}
