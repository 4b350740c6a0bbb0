/*
 * Exercises local notification scheduling through the Android notification center. The constructor
 * builds a LocalNotificationsService over an Android processor, a settings handler, application
 * events and two schedulers, one holding two reminders and one returning null, initializes it,
 * then puts an 'old' notification in the pending list directly. Tests drive focus, quit and
 * settings through Engine and Application and read back the titles left pending. Because the
 * service cancels before it schedules, 'old' vanishing shows the service reacted, and 'old'
 * remaining shows it did not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Infra.Notification;
using Infra.Notification.Android;
using Infra.Observers;
using Unity.Notifications.Android;
using UnityEngine;
using Xpool.Notification;
using Xunit;

namespace Tests
{
    public class NotificationTests : HostTest
    {
        private readonly AndroidNotificationProcessor _processor = new AndroidNotificationProcessor();
        private readonly NotificationSettingsHandler _settings = new NotificationSettingsHandler();
        private readonly LocalNotificationsService _service;

        public NotificationTests()
        {
            var reminders = new LocalNotificationScheduler();
            // The later reminder is added first, so the sooner-then-later order expected below
            // shows the reminders are ordered by fire time, not by insertion.
            reminders.Add(new LocalNotificationMessage("later", ""), TimeSpan.FromHours(2), TimeSpan.Zero);
            reminders.Add(new LocalNotificationMessage("sooner", ""), TimeSpan.FromHours(1), TimeSpan.Zero);
            // NoReminders yields null, so scheduling must cope with a scheduler that has no list.
            _service = new LocalNotificationsService(_processor, new List<ILocalNotificationScheduler> { reminders, new NoReminders() },
                _settings, new ApplicationEvents());
            // Initialize hooks up the focus and quit handlers that the tests trigger.
            _service.Initialize(CancellationToken.None);
            // Placed after Initialize so it stays pending until the service next cancels.
            _processor.ScheduleNotifications(new[] { new ScheduledNotification(new LocalNotificationMessage("old", ""), DateTime.Now) });
        }

        private static IEnumerable<string> Pending => AndroidNotificationCenter.Pending.Values.Select(p => p.Notification.Title);

        [Fact]
        public void FocusLostOrQuittingHandsOverEveryReminderByTimeAndFocusRestoredCancels()
        {
            Engine.SendFocus(false);
            // Losing focus cancels 'old' and schedules both reminders, earliest first.
            Assert.Equal(new[] { "sooner", "later" }, Pending);
            Engine.SendFocus(true);
            // Regaining focus cancels everything pending.
            Assert.Empty(Pending);
            Application.Quit();
            // Quitting schedules the same two reminders again.
            Assert.Equal(new[] { "sooner", "later" }, Pending);
        }

        [Fact]
        public void SwitchedOffNotificationsOnlyCancel()
        {
            // With notifications off, focus loss still cancels, removing 'old', but schedules
            // nothing.
            _settings.SetNotificationsState(false);
            Engine.SendFocus(false);
            Assert.Empty(Pending);
        }

        [Fact]
        public void DisposeDetachesAllThreeHandlers()
        {
            _service.Dispose();
            Engine.SendFocus(false);
            Engine.SendFocus(true);
            Application.Quit();
            // 'old' surviving shows that focus lost, focus restored and quit all stopped reaching
            // the service after Dispose.
            Assert.Equal(new[] { "old" }, Pending);
        }

        [Fact]
        public void AndroidProcessorSendsOnItsChannelRepeatingOnlyWhenAskedAndTracesWhatIsReceived()
        {
            InitializeLogging();
            var time = DateTime.Now.AddHours(1);
            // Clears 'old' so only the two notifications below are pending.
            _processor.CancelNotifications();
            _processor.ScheduleNotifications(new[]
            {
                new ScheduledNotification(new LocalNotificationMessage("daily", "text"), time) { RepeatInterval = TimeSpan.FromDays(1) },
                new ScheduledNotification(new LocalNotificationMessage("once", "text"), time) { RepeatInterval = TimeSpan.Zero }
            });

            var sent = AndroidNotificationCenter.Pending.Values.ToArray();
            // Both go out on the same channel with the given text, fire time and small icon.
            Assert.All(sent, p => Assert.Equal(("com.telrania.xpool", "text", time, "icon_0"),
                (p.Channel, p.Notification.Text, p.Notification.FireTime, p.Notification.SmallIcon)));
            // A one-day interval is passed through, while a zero interval becomes no repeat at
            // all.
            Assert.Equal(new TimeSpan?[] { TimeSpan.FromDays(1), null }, sent.Select(p => p.Notification.RepeatInterval));
            // Delivering the first pending notification must leave a trace of its title in the
            // log.
            AndroidNotificationCenter.Deliver(AndroidNotificationCenter.Pending.Keys.First());
            Assert.Contains(".Title: daily", Logs);
        }

        /// <summary>
        /// Scheduler that yields null instead of a list.
        /// </summary>
        private class NoReminders : ILocalNotificationScheduler
        {
            public List<ScheduledNotification> GetNotifications() => null;
        }
    }
}
