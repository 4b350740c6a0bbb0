/*
 * Bridges Unity application callbacks to plain C# events. ApplicationEvents creates a hidden,
 * persistent GameObject carrying an AppEventsListener and forwards each of its events straight to
 * that listener. The listener raises events for Application.quitting, Escape key releases, and
 * focus or pause changes. It merges focus and pause into one focus state, so repeated reports fire
 * nothing.
 */
using System;
using UnityEngine;
using XLog;


namespace Infra.Observers
{ 
    internal sealed class AppEventsListener : MonoBehaviour
    { 
        public event Action FocusRestore;

        public event Action FocusLost;

        public event Action PlayerWantsToQuit;

        public event Action ApplicationQuitting;
        
        /// <summary>
        /// Starts true, so an initial focus-true report raises nothing.
        /// </summary>
        private bool _hasFocus = true;
        private static readonly XLog.Logger Log = LogManager.Default.GetLogger(nameof(AppEventsListener));

        private void Awake()
        {
            Application.quitting += OnApplicationQuitting;
        }

        void OnApplicationQuitting()
        {
            Log.Debug("OnApplicationQuitting");
            ApplicationQuitting?.Invoke();
        }
        
        private void SetFocus(bool value)
        {
            // Fires only on a real change: pause(true) then focus(false) raises FocusLost once, as
            // the second call finds _hasFocus already false.
            if (value != _hasFocus)
            {
                if (value)
                {
                    FocusRestore?.Invoke();
                }
                else
                {
                    FocusLost?.Invoke();
                }

                _hasFocus = value;
                Log.Trace($"focus {value}");
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            SetFocus(hasFocus);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // A pause counts as losing focus and a resume as regaining it.
            SetFocus(!pauseStatus);
        }

        private void Update()
        {
            // GetKeyUp is true only on the release frame, so one press raises one event.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                PlayerWantsToQuit?.Invoke();
            }
        }
    }

    public class ApplicationEvents
    {
        private readonly AppEventsListener _eventsListener;

        public ApplicationEvents()
        {
            _eventsListener = new GameObject(nameof(AppEventsListener))
                .AddComponent<AppEventsListener>();
            // Hidden from the hierarchy and kept across scene loads so the forwarded events keep
            // firing after scene changes.
            _eventsListener.gameObject.hideFlags = HideFlags.HideInHierarchy;
            UnityEngine.Object.DontDestroyOnLoad(_eventsListener.gameObject);
        }

        public event Action FocusRestore
        {
            add => _eventsListener.FocusRestore += value;
            remove => _eventsListener.FocusRestore -= value;
        }

        public event Action FocusLost
        {
            add => _eventsListener.FocusLost += value;
            remove => _eventsListener.FocusLost -= value;
        }

        public event Action PlayerWantsToQuit
        {
            add => _eventsListener.PlayerWantsToQuit += value;
            remove => _eventsListener.PlayerWantsToQuit -= value;
        }

        public event Action ApplicationQuitting
        {
            add => _eventsListener.ApplicationQuitting += value;
            remove => _eventsListener.ApplicationQuitting -= value;
        }
    }
}
