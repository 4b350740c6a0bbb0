/*
 * Builds the game's parts when the host adds this component, and then drives its table system.
 * Awake sets up logging, then a notification service fed by one reminder and the app's events. It
 * also builds a controller tree rooted at RootController that holds that service as its observer,
 * the ECS World and the log sender. Update then runs only that one system each frame. World and
 * LogSenderFacade are set only in Awake.
 */
using System;
using System.Collections.Generic;
using Infra.Controllers.Core;
using Infra.Core.DeviceInfo;
using Infra.Logging;
using Infra.Logging.Sending;
using Infra.Notification;
using Infra.Notification.Android;
using Infra.Observers;
using Unity.Entities;
using UnityEngine;
using Xpool.Notification;
using XPool.Table.ECS.Systems;

namespace Xpool
{
  /// <summary>
  /// The game's start, added by the host to a GameObject: Awake builds the parts and sets them
  /// going, Update runs the table systems.
  /// </summary>
  public class GameStart : MonoBehaviour
  {
    private InteractableTableObjectSystem _interactableTableObjectSystem;

    public World World { get; private set; }

    public LogSenderFacade LogSenderFacade { get; private set; }

    private void Awake()
    {
      new LoggingInitializer(Resources.Load<LoggerConfiguration>(nameof(LoggerConfiguration))).Initialize(new LogGroups());

      var applicationEvents = new ApplicationEvents();
      // Off Android a stub processor is chosen, so the platform must be set before this component
      // is added.
      var notificationProcessor = Application.platform == RuntimePlatform.Android
        ? new AndroidNotificationProcessor()
        : (INotificationProcessor)new NotificationProcessorStub();
      var reminders = new LocalNotificationScheduler();
      // The first reminder comes a day after the scheduler is read, then one every day. The time
      // is stamped when GetNotifications runs, not here.
      reminders.Add(new LocalNotificationMessage("XPool", "Your table is waiting for you"), TimeSpan.FromDays(1),
        TimeSpan.FromDays(1));
      var notificationsService = new LocalNotificationsService(notificationProcessor,
        new List<ILocalNotificationScheduler> { reminders }, new NotificationSettingsHandler(), applicationEvents);
      // Create appends the factory as the last argument, which matches RootController's
      // constructor order: observers, events, factory.
      new ControllerFactory()
        .Create<RootController>(new List<IObserver> { notificationsService }, applicationEvents)
        .Start();

      World = new World();
      _interactableTableObjectSystem = World.CreateManager<InteractableTableObjectSystem>();
      LogSenderFacade = new LogSenderFacade(new FileLogSender(Application.persistentDataPath), new PlatformDeviceInfo());
    }

    private void Update()
    {
      _interactableTableObjectSystem.Update();
    }
  }
}
