/*
 * Checks how ApplicationEvents turns engine signals into its four events and how controllers pass
 * them on. The constructor subscribes a handler for each event that appends a word to _raised, so
 * tests can compare which events fired and in what order. The later tests build controllers
 * through ControllerFactory and check log lines and bubbled events instead.
 */
using System.Collections.Generic;
using Infra.Controllers.Core;
using Infra.Notification;
using Infra.Observers;
using UnityEngine;
using Xpool;
using Xpool.Notification;
using Xunit;

namespace Tests
{
    public class ObserverTests : HostTest
    {
        /// <summary>
        /// Shared by the handlers below and by the controllers and service the later tests create.
        /// </summary>
        private readonly ApplicationEvents _events;
        private readonly List<string> _raised = new List<string>();

        public ObserverTests()
        {
            _events = new ApplicationEvents();
            _events.FocusLost += () => _raised.Add("lost");
            _events.FocusRestore += () => _raised.Add("restore");
            _events.PlayerWantsToQuit += () => _raised.Add("wants to quit");
            _events.ApplicationQuitting += () => _raised.Add("quitting");
        }

        [Fact]
        public void ApplicationEventsRaiseFocusChangesEscapeAndQuitting()
        {
            Engine.SendFocus(false);
            Engine.SendFocus(true);
            // A frame without Escape raises nothing; the frame with Escape raises 'wants to quit'.
            Engine.Frame();
            Engine.Frame(KeyCode.Escape);
            // Quitting is raised last, after the Escape request.
            Application.Quit();
            Assert.Equal(new[] { "lost", "restore", "wants to quit", "quitting" }, _raised);
        }

        [Fact]
        public void FocusReportsThatChangeNothingRaiseNothingAndAPauseCountsAsLostFocus()
        {
            // Focus true while already focused changes nothing; the pause raises lost, the later
            // focus false changes nothing, and unpausing raises restore.
            Engine.SendFocus(true);
            Engine.SendPause(true);
            Engine.SendFocus(false);
            Engine.SendPause(false);
            Assert.Equal(new[] { "lost", "restore" }, _raised);
        }

        [Fact]
        public void AppObserverControllerRunsItsObserversWhileItRunsAndBubblesQuittingUp()
        {
            InitializeLogging();
            // A processor stub and an empty scheduler list keep this service away from the
            // notification center, so only its log lines are checked.
            var service = new LocalNotificationsService(new NotificationProcessorStub(), new List<ILocalNotificationScheduler>(),
                new NotificationSettingsHandler(), _events);
            // RootController receives the service as its observer together with the shared events.
            new ControllerFactory().Create<RootController>(new List<IObserver> { service }, _events).Start();

            Engine.SendFocus(false);
            Engine.Frame(KeyCode.Escape);
            Engine.SendFocus(true);
            // Focus loss reached the service through the running controller.
            Assert.Contains("Info [] LocalNotificationsService: Scheduled notifications: ApplicationEventsOnFocusLost", Logs);
            // Escape makes the AppObserverController log the quit event it bubbles up.
            Assert.Contains("Info [Controllers] AppObserverController: OnApplicationQutting 'AppObserverController'", Logs);
            // After quitting, the restored focus no longer reaches the service.
            Assert.DoesNotContain("FocusRestore", Logs);
        }

        [Fact]
        public void QuittingReachesTheParentAndNotItsOtherChildren()
        {
            // With events, this Recorder starts an AppObserverController and a child Recorder,
            // which gets null events and starts nothing.
            var parent = new ControllerFactory().Create<Recorder>(_events);
            parent.Start();
            Application.Quit();
            // The parent receives exactly one bubbled event and its Recorder child receives none.
            Assert.Equal((1, 0), (parent.Events.Count, parent.Child.Events.Count));
            Assert.IsType<ApplicationQuttingEvent>(parent.Events[0]);
        }

        /// <summary>
        /// Records the bubbling events it gets; with events it starts AppObserverController and a Recorder.
        /// </summary>
        public class Recorder : ControllerBase
        {
            public readonly List<object> Events = new List<object>();
            /// <summary>
            /// Set in OnStart; stays null for a Recorder built without events.
            /// </summary>
            public Recorder Child;
            private readonly ApplicationEvents _events;

            public Recorder(ApplicationEvents events, ControllerFactory controllerFactory) : base(controllerFactory)
            {
                _events = events;
            }

            protected override void OnStart()
            {
                // A child Recorder has null events and stops here, which keeps the tree two levels
                // deep.
                if (_events == null) return;
                StartChild<AppObserverController>(new List<IObserver>(), _events);
                // The array carries a single null for the events parameter.
                Child = StartChild<Recorder>(new object[] { null });
            }

            /// <summary>
            /// Every bubbled event is kept so tests can check how many arrived and of what type.
            /// </summary>
            protected override void OnBubblingEvent(object bubblingEvent) => Events.Add(bubblingEvent);
        }
    }
}
